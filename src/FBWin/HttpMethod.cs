namespace FBWin
{
    /// <summary>
    /// Method of a graph query made through FB.API.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}
