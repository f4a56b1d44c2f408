namespace QuateLio
{
    /// <summary>
    /// The wheel of fortune's extra spin for a video; saved as its number.
    /// </summary>
    public enum AdState
    {
        Unavailable,
        Available,
        Watched
    }
}
