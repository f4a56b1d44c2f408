using UnityEngine;

/// <summary>
/// One row of the leaderboard: rank, highest level, XP (sum of level scores) and the player's
/// Facebook name and avatar.
/// </summary>
public class LeaderboardPlayer
{
    public int rank;
    public int maxLevel;
    public int XP;
    public Sprite FBSprite;
    public string FBName;

    /// <summary>
    /// FBID is not kept.
    /// </summary>
    public LeaderboardPlayer(int rank, int maxLevel, int XP, string FBID, Sprite FBSprite, string FBName)
    {
        this.rank = rank;
        this.maxLevel = maxLevel;
        this.XP = XP;
        this.FBSprite = FBSprite;
        this.FBName = FBName;
    }
}
