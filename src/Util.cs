/// <summary>
/// Which build the game runs in (Unity's platform defines), and a linear remap.
/// </summary>
public static class Util
{
    public static bool IsEditor()
    {
#if UNITY_EDITOR
        return true;
#else
        return false;
#endif
    }

    public static bool IsWebGL()
    {
#if UNITY_WEBGL
        return true;
#else
        return false;
#endif
    }

    /// <summary>
    /// The Facebook-hosted builds: the web build on Facebook and the Gameroom build.
    /// </summary>
    public static bool IsFacebook()
    {
#if UNITY_WEBGL || UNITY_FACEBOOK
        return true;
#else
        return false;
#endif
    }

    public static bool IsUWP()
    {
#if UNITY_WSA
        return true;
#else
        return false;
#endif
    }

    public static bool IsAndroid()
    {
#if UNITY_ANDROID
        return true;
#else
        return false;
#endif
    }

    /// <summary>
    /// The Android build is the Google Play one (GameSettings.storeLink); there is no Amazon build.
    /// </summary>
    public static bool IsAmazon()
    {
        return false;
    }

    /// <summary>
    /// Maps value from the range from1..to1 onto from2..to2, e.g. 3 lives of 0..5 onto 0..1 gives
    /// 0.6.
    /// </summary>
    public static float ReMapValue(float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
