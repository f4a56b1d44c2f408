namespace QuateLio
{
    /// <summary>
    /// What the wheel of fortune offers now (WheelOfFortune.GetWheelState).
    /// </summary>
    public enum WheelState
    {
        Locked,
        Unavailable,
        FreeSpin,
        SpinAvailable,
        AdAvailable
    }
}
