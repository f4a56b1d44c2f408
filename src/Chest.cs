using System;
using System.Collections;
using System.Collections.Generic;
using Cylevex.MiniJSON;

/// <summary>
/// One chest of a chests event: the rewards it gives (reward names such as "Booster1" or
/// "InfinityLives" with their amounts), the level where it sits and whether it was opened.
/// </summary>
public class Chest
{
    public List<string> rewards;
    public List<int> rewardAmounts;
    public int level;
    public bool opened;

    public Chest()
    {
        rewards = new List<string>();
        rewardAmounts = new List<int>();
        level = 0;
        opened = false;
    }

    public Chest(List<string> rewards, List<int> rewardAmounts, int level, bool opened)
    {
        this.rewards = rewards;
        this.rewardAmounts = rewardAmounts;
        this.level = level;
        this.opened = opened;
    }

    /// <summary>
    /// The JSON object of toDictionary; SaveLoadData joins these into the "Chests" text of the
    /// map's chests.
    /// </summary>
    public string toString()
    {
        return Json.Serialize(toDictionary());
    }

    /// <summary>
    /// The keys ToChest reads back.
    /// </summary>
    public Dictionary<string, object> toDictionary()
    {
        return new Dictionary<string, object>()
        {
            { "Rewards", rewards },
            { "RewardAmounts", rewardAmounts },
            { "Level", level },
            { "Opened", opened }
        };
    }

    /// <summary>
    /// A new chest from a parsed toDictionary; missing lists give an empty chest.
    /// </summary>
    public Chest ToChest(Dictionary<string, object> dic)
    {
        List<string> chestRewards = new List<string>();
        List<int> chestAmounts = new List<int>();
        object value;
        if (dic.TryGetValue("Rewards", out value) && value != null)
        {
            foreach (object item in (IList)value)
                chestRewards.Add(Convert.ToString(item));
        }
        if (dic.TryGetValue("RewardAmounts", out value) && value != null)
        {
            foreach (object item in (IList)value)
                chestAmounts.Add(Convert.ToInt32(item));
        }
        int chestLevel = dic.TryGetValue("Level", out value) ? Convert.ToInt32(value) : 0;
        bool chestOpened = dic.TryGetValue("Opened", out value) && Convert.ToBoolean(value);
        return new Chest(chestRewards, chestAmounts, chestLevel, chestOpened);
    }
}
