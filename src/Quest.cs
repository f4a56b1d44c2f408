/*
 * Keeps one quest's text, target and progress counts, ball type, reward and flags as public
 * fields, filled by the constructor and read out again as a dictionary of ten string keys for
 * saving.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One quest of myUser.MyQuests. Serializable because the old binary save (savedData.gd) holds a
/// List of these.
/// </summary>
[Serializable]
public class Quest
{
    public string questText;
    public int questCount;
    public int completedCount;
    public string ballType;
    public bool banned;
    public string reward;
    public int rewardCount;
    public int boosterType;
    public bool isActive;
    public bool completed;

    /// <summary>
    /// Takes all ten values by position; questCount and completedCount share a type and sit side by
    /// side, as do isActive and completed, so swapping either pair still compiles.
    /// </summary>
    public Quest(string questText, int questCount, int completedCount, string ballType, bool banned,
                 string reward, int rewardCount, int boosterType, bool isActive, bool completed)
    {
        this.questText = questText;
        this.questCount = questCount;
        this.completedCount = completedCount;
        this.ballType = ballType;
        this.banned = banned;
        this.reward = reward;
        this.rewardCount = rewardCount;
        this.boosterType = boosterType;
        this.isActive = isActive;
        this.completed = completed;
    }

    /// <summary>
    /// The keys match the ones SaveLoadData.GetQuestsFromJSON reads back.
    /// </summary>
    public Dictionary<string, object> ConvertQuestToDict()
    {
        // Each key is the field name with a capital first letter; ints and bools go in boxed as
        // object, so a reader has to convert them back to their types.
        return new Dictionary<string, object>()
        {
            { "QuestText", questText },
            { "QuestCount", questCount },
            { "CompletedCount", completedCount },
            { "BallType", ballType },
            { "Banned", banned },
            { "Reward", reward },
            { "RewardCount", rewardCount },
            { "BoosterType", boosterType },
            { "IsActive", isActive },
            { "Completed", completed }
        };
    }
}
