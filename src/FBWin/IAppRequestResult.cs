/*
 * Holds an app request result: the request id and the recipient ids.
 */
using System.Collections.Generic;

namespace FBWin
{
    public class IAppRequestResult : IResult
    {
        private string RequestID;
        private IEnumerable<string> To;
    }
}
