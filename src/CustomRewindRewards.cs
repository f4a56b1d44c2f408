/*
 * Holds the thresholds and reward list for a time-limited rewind reward offer and checks them
 * against the user's live counters. The offer applies only before endDate and once every rewind
 * and fail counter meets its threshold. AddReward then grants each entry of the user's stored
 * reward list by its type name.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class CustomRewindRewards
{
    #region Fields (6)

    public CustomReward rewards;
    public DateTime endDate;
    public int failsOnLastLevel;
    public int failsInSession;
    public int rewindsOnLevel;
    public int rewindsInSession;
    #endregion Fields

    #region Constructors (2)
    public CustomRewindRewards(DateTime endDate, int failsOnLastLevel, int failsInSession, int rewindsOnLevel, int rewindsInSession, CustomReward rewards)
    {
        this.endDate = endDate;
        this.failsOnLastLevel = failsOnLastLevel;
        this.failsInSession = failsInSession;
        this.rewindsOnLevel = rewindsOnLevel;
        this.rewindsInSession = rewindsInSession;
        this.rewards = rewards;
    }

    /// <summary>
    /// These defaults give an inactive offer: endDate at the minimum is never in the future, and
    /// zero thresholds would pass any counters.
    /// </summary>
    public CustomRewindRewards()
    {
        endDate = DateTime.MinValue;
        failsOnLastLevel = 0;
        failsInSession = 0;
        rewindsOnLevel = 0;
        rewindsInSession = 0;
        rewards = new CustomReward();
    }

    #endregion Constructors

    /// <summary>
    /// All conditions must hold at once, so a default instance fails only the time check. Any
    /// exception raised inside yields false.
    /// </summary>
    public bool CheckRewindRewardConditions()
    {
        try
        {
            //Inside time span
            if (AreRewindRewardsActive())
            {
                //Second session criteria
                if ((myUser.rewindsInSession >= rewindsInSession) && (myUser.rewindsInLevel >= rewindsOnLevel))
                {
                    // The fail count comes from the arena counter while the arena flag is set and
                    // from the regular level counter otherwise.
                    if (((myUser.LastLevelFailCounter >= failsOnLastLevel) && (SceneArena.inArenaFlag == false)) || ((myUser.LastArenaLevelFailCounter >= failsOnLastLevel) && (SceneArena.inArenaFlag == true)))
                    {
                        if (myUser.numberOfFailsInSession >= failsInSession)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        catch
        {
            return false;
        }

        return false;
    }

    public bool AreRewindRewardsActive()
    {
        if (DateTime.Now < endDate)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks the user's stored rewindRewards lists rather than this instance's own, pairing type[i]
    /// with amount[i]. Type names that match no branch are ignored.
    /// </summary>
    public void AddReward()
    {
        for (int i = 0; i < myUser.rewindRewards.rewards.type.Count; i++)
        {
            string type = myUser.rewindRewards.rewards.type[i];
            int amount = myUser.rewindRewards.rewards.amount[i];


            if (type.Equals("Gold"))
            {
                myUser.AddUserGold(amount, "TreasureChest", SingletoneAnalytics.EnumEventGoldWhereSpent.TreasureChests);
            }
            else if (type.Contains("Booster"))
            {
                // The trailing digit picks the booster, stored zero-based: "Booster3" adds to
                // index 2. A non-digit last character makes Convert throw, and nothing here
                // catches it.
                char lastCharcurrentBooster = type[type.Length - 1];
                int typeBooster = Convert.ToInt32(lastCharcurrentBooster.ToString());
                myUser.AddUserBooster(typeBooster - 1, amount, SingletoneAnalytics.EnumEventBoosterGet.TreasureChests);
                CylevexDebug.Log("Boosters Type " + typeBooster + " Added: " + amount);
            }
            else if (type.Contains("SuperBall"))
            {
                char lastCharcurrentBooster = type[type.Length - 1];
                int typeBooster = Convert.ToInt32(lastCharcurrentBooster.ToString());
                myUser.AddUserSuperBall(typeBooster - 1, amount, SingletoneAnalytics.EnumEventBoosterGet.TreasureChests);
                CylevexDebug.Log("SuperBall Type " + typeBooster + " Added: " + amount);
            }
            else if (type.Contains("Refill"))
            {
                // Each unit becomes its own life-pack message; the time string plus j keeps the
                // ids distinct within one call.
                for (int j = 0; j < amount; j++)
                {
                    String messageToken = System.DateTime.Now.ToString();

                    Message message = new Message("pack_life", "Refill pack" + messageToken + j, string.Empty, Language.Get("number_of_lives"));
                    myUser.AddMessageToList(message);
                }
            }
            else if (type.Equals("Lives"))
            {
                CylevexDebug.Log("test lives");
                DateTime now = DateTime.Now;
                for (int j = 0; j < amount; j++)
                {
                    // Each id combines a time offset by the reward index i with the unit index j.
                    string messageToken = now.AddSeconds(i).ToString();
                    Message message = new Message("daily_life", "CylevexCylevex" + messageToken + j, string.Empty, Language.Get("free_life_received"));
                    myUser.AddMessageToList(message);
                }
            }
            else if (type.Equals("InfinityLives"))
            {
                // The amount is multiplied by 60 before it is passed on, so 2 becomes 120.
                myUser.SetInfinityLivesPlay(amount * 60);
            }
        }
    }

    /// <summary>
    /// Parallel lists: amount[i] belongs to type[i], so both must have the same length.
    /// </summary>
    public class CustomReward
    {
        public List<string> type;
        public List<int> amount;

        //Constructors
        public CustomReward(List<string> type, List<int> amount)
        {
            this.type = type;
            this.amount = amount;
        }

        public CustomReward()
        {
            type = new List<string>();
            amount = new List<int>();
        }
    }
}
