namespace FBWin
{
    /// <summary>
    /// The kind of dialog FBController is waiting on, so it knows which FB.FromController* gets the answer.
    /// </summary>
    public enum CallbackType
    {
        Login,
        AppRequest,
        ShareLink
    }
}
