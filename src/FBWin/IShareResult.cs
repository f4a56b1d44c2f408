/*
 * Holds a share result: a post id, on top of the shared result fields.
 */
namespace FBWin
{
    public class IShareResult : IResult
    {
        private string PostId;
    }
}
