/*
 * Holds an app link result: extras, ref, target URL and URL, on top of the shared result fields.
 */
using System;
using System.Collections.Generic;

namespace FBWin
{
    public class IAppLinkResult : IResult
    {
        public IDictionary<String, Object> Extras;
        public String Ref;
        public String TargetUrl;
        public String Url;
    }
}
