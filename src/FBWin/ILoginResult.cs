/*
 * Holds a login result: the access token, on top of the shared result fields.
 */
namespace FBWin
{
    public class ILoginResult : IResult
    {
        private AccessToken AccessToken;
    }
}
