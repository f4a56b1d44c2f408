using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Facebook friend (or a score row built like one): id, name, avatar and level and arena scores.
/// </summary>
public class FBUser
{
    public string FBID;
    public string FBName;
    public Sprite ProfilePictureSprite;
    public bool isImageLoaded;
    public Dictionary<int, int> LevelsScores;
    public Dictionary<int, int> ArenaScores;
    public int ArenaTotalScore;

    /// <summary>
    /// pictureURL and accepted are not kept. isImageLoaded tells whether an avatar was given.
    /// </summary>
    public FBUser(string FBID, string FBName, string pictureURL, bool accepted, Sprite ProfilePictureSprite,
                  Dictionary<int, int> LevelsScores, Dictionary<int, int> ArenaScores, int ArenaTotalScore = 0)
    {
        this.FBID = FBID;
        this.FBName = FBName;
        this.ProfilePictureSprite = ProfilePictureSprite;
        this.isImageLoaded = ProfilePictureSprite != null;
        this.LevelsScores = LevelsScores;
        this.ArenaScores = ArenaScores;
        this.ArenaTotalScore = ArenaTotalScore;
    }
}
