/*
 * Declares plain shared data types: a Chapter record with its level range, star count and lock and
 * focus flags, and enums for font, destroy cause, ad placement and ad network.
 */
using UnityEngine;

public struct Chapter
{
    public bool locked;
    public int chapterNumber;
    public int lvlCapBottom;
    public int lvlCapTop;
    public string chapterDescription;
    public int starsCount;
    public bool isFocused;
}

public enum FontInGame
{
    Main
}


public enum DestroyCause
{
    NONE,
    REGULAR
}


public enum AdPlacement
{
	wheelOfFortune, rewindVideo, refillVideo, shopCoin, halloween
}

public enum AdService
{
    UNITY, VUNGLE, ADMOB
}
