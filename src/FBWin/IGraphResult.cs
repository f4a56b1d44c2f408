/*
 * Holds a Graph API result: a list of results and a texture.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FBWin
{
    public class IGraphResult : IResult
    {
        private IList<object> ResultList;
        private Texture2D Texture;
    }
}
