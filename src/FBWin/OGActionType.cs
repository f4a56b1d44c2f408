namespace FBWin
{
    /// <summary>
    /// Action of an app request about an object (a life, a key); FB.AppRequest writes it as action_type.
    /// </summary>
    public enum OGActionType
    {
        SEND,
        ASKFOR,
        TURN
    }
}
