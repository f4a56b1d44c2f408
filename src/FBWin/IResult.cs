/*
 * Base for every reply, with a cancel flag, error text, raw response and parsed dictionary;
 * FromControllerLogin treats a non-null Error as failure.
 */
using System;
using System.Collections.Generic;

namespace FBWin
{
    public class IResult
    {
        public bool Cancelled;
        public String Error;
        public String RawResult;
        public IDictionary<String, Object> ResultDictionary;
    }
}
