/*
 * Holds the player's whole profile and progress as static fields of one class, along with the
 * rules that change them. These cover lives and arena lives capped at five with timed infinity
 * periods, gold, boosters and super balls with analytics events, level scores and stars, gates
 * opened by key messages, friend rankings and bans, a rating prompt, an early-days model score, a
 * piggy bank and a pumpkin event. Other code reads and writes the fields directly, and many
 * methods finish by calling SaveLoadData.Instance.SaveUserDataInstance so the change persists.
 * Collections such as LevelsScores, LevelPurpleStar, ListOfReceivedMessages, GatesPassed, Boosters
 * and SuperBalls have no initializer here and must be filled before their methods run. Dates are
 * mostly kept as DateTime.ToString text and parsed back with the current culture.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cylevex.MiniJSON;

public static class myUser
{
    public static string GoogleServiceID;
    public static Sprite FBProfileImage;
    /// <summary>
    /// Raw life count. GetLives returns it as stored, while GetUserLives reports 5 during an
    /// infinity period whatever this holds.
    /// </summary>
    private static int Lives;
    /// <summary>
    /// Arena counterpart of Lives, read through GetArenaLives or GetUserArenaLives in the same way.
    /// </summary>
    private static int ArenaLives;

    public static int Gold;
    public static int PurpleStars;
    /// <summary>
    /// Indexed by booster number, as passed to AddUserBooster and RemoveUserBooster.
    /// </summary>
    public static int[] Boosters;
    public static int[] SuperBalls;

    public static string LastSaveTime;
    /// <summary>
    /// Stamped with the current time whenever lives reach five, and when a removal starts from
    /// five.
    /// </summary>
    public static string Last5LivesTime;
    public static string Last5ArenaLivesTime;
    /// <summary>
    /// Set by SetInfinityLivesTimeLeft to one hour ahead and read by GetInfinityLivesTimeLeft. It
    /// is unrelated to InfinityLivesPlayTimeEnd.
    /// </summary>
    private static string InfinityLivesTime;

    public static int DailyPrizeCounter;
    public static string DailyPrizeLastDate;
    /// <summary>
    /// When this equals DateTime.MinValue.ToString(), RateApp never asks again. Otherwise it holds
    /// the time of the last postponement.
    /// </summary>
    public static string RateItLastDate;

    // SETTINGS
    public static bool MusicSettings;
    public static bool SoundSettings;

    /// <summary>
    /// Keyed by 1-based level number, since lookups use MetaData.allLevels[key - 1]. Its Count is
    /// used throughout as the number of levels passed: gates, piggy bank, rate prompt and model
    /// counters.
    /// </summary>
    public static Dictionary<int, int> LevelsScores;
    // KEY - nummberOfLevel VALUE - lastScoreOnLevel
    public static Dictionary<int, int> LevelChanged;
    // KEY - levelNum VALUE - levelPoints
    public static List<int> LevelPurpleStar;
    public static int LastLevelFailCounter;
    public static int LastArenaLevelFailCounter;
    public static int LevelFailCounter;


    /// <summary>
    /// Changes should go through AddMessageToList, AddRangeMessageOfMessage or
    /// RemoveMessageFromList so that one analytics event fires per message.
    /// </summary>
    public static List<Message> ListOfReceivedMessages;

    public static Dictionary<int, bool> TutorialWatched;  // KEY - level, VALUE - is tutorial watched

    public static int GoldPurchased;
    public static int DaysPlayedRowCounter;
    public static string DaysPlayedRowLastDate;

    public static string GateStartDate;
    /// <summary>
    /// Entry i belongs to the gate at GameSettings.gateOnLevels[i]. True means that gate is open.
    /// </summary>
    public static List<bool> GatesPassed;

    public static SuperSale userSuperSale;
    public static SuperSale userSpecialOffer;
    /// <summary>
    /// While this is later than now, GetUserLives reports 5 and adding or removing lives does
    /// nothing. InfinityLivesPlayON resets it to DateTime.MinValue once it has passed.
    /// </summary>
    public static DateTime InfinityLivesPlayTimeEnd;
    /// <summary>
    /// Arena counterpart of InfinityLivesPlayTimeEnd, checked by InfinityArenaLivesPlayON.
    /// </summary>
    public static DateTime InfinityArenaLivesPlayTimeEnd;

    public static bool IsNewUser = false;
    public static int IDDB = 0;
    public static string FBID = string.Empty;
    public static string FBName = string.Empty;
    public static string DeviceID = string.Empty;
    public static int numberOfFailsInSession = 0;

    public static int InitialOfferShowCounter = 0;
    public static int InstalledVersion = 0;
    public static bool InitialFirstTimeUnder6 = false;

    public static bool AreLevelsFromDBLoaded = false;
    public static Dictionary<int, int> LevelsScoresFromDB = new Dictionary<int, int>();
    /// <summary>
    /// Maps a friend id to the text of the time the ban started. IsFriendBannedSendLives treats the
    /// ban as lasting 86400 seconds (24 hours).
    /// </summary>
    public static Dictionary<string, string> bannedFriendsSendLives = new Dictionary<string, string>();
    /// <summary>
    /// Same shape as bannedFriendsSendLives, but IsFriendBannedInvite lets these bans last 3600
    /// seconds. Changes here are not saved by this class.
    /// </summary>
    public static Dictionary<string, string> bannedFriendsinvite = new Dictionary<string, string>();

    public const int numberOfActiveQuests = 3;

    public static string DateCreated = "-1";
    public static string DateNowFromServer = "-1";

    public static List<FBUser> ListFBUFrindsUsingApp = new List<FBUser>();
    public static List<FBUser> ListInitableFBUFrinds = new List<FBUser>();
    public static List<LeaderboardPlayer> ListLeaderboardPlayers = new List<LeaderboardPlayer>();
    public static int RankOnLeaderboardList = 1;
    public static bool RankIsChanged = false;
    public static DateTime superSaleCheckTimer = DateTime.MinValue;

    public static Dictionary<string, object> userGiftCylevex = new Dictionary<string, object>();

    public static string applicationVersion = string.Empty;
    public static string storeApplicationVersion = string.Empty;
    public static string GoogleEmail = string.Empty;
    /// <summary>
    /// Shape of the JSON object stored under the PlayerPrefs key DAYSPLAYEDDATA, holding the last
    /// counted day and the number of new days seen since.
    /// </summary>
    private class DaysPlayedData
    {
        public DateTime lastData;
        public int daysPlayed;
    }

    // ********* CUSTOM ADDED REWARD *********** //
    public static int CustomRewardAmountToGive = 0;
    public static string CustomRewardPriceType = "gold"; // coin or gold

    #region XXX - AdsRnd - ADS MEDIATION RND FLAG
    public static float AdsRndFactor = .50f;  // BETWEEN 0 and 1


    #endregion

    /// <summary>
    /// Its Count is what SysLvlGetDaysCount returns and what SysLvlHasUserScore compares with the
    /// number of passed levels.
    /// </summary>
    public static Dictionary<int, float> levelFailPassHistoryByLvl = new Dictionary<int, float>();
    /// <summary>
    /// SysLvlUpdateUserScore averages the values into finalFailPassScore.
    /// </summary>
    public static Dictionary<int, float> failPassScoreByLvl = new Dictionary<int, float>();
    public static float finalFailPassScore = 0f;
    public static int testDaysToAdd = 0;
    /// <summary>
    /// This class sets only the values 0 and 2, through SetBeginnerInfinityLifesStateFirstTime.
    /// </summary>
    public static int BeginnerInfinityLifesState = 0;
    public static int twoHoursFlagFromDBWebService = 0;
    public static List<Quest> MyQuests = new List<Quest>();
    public static int QuestsVersion = 1;
    public static Dictionary<int, string> questsOnHold = new Dictionary<int, string>();
    public static TreasureChests TreasureChests = default(TreasureChests);
    public static Arena arena = new Arena();
    public static QuateLio.DailyPrize dailyPrize = default(QuateLio.DailyPrize);
    public static WheelOfFortune wheelOfFortune = WheelOfFortune.GetDefaultWheelOfFortune();
    public static bool fEffect = false;
    public static TimeSpan gateUnlockDuration = default(TimeSpan);
    public static CustomRewindRewards rewindRewards = new CustomRewindRewards();
    public static bool privacyPolicyAccepted = false;
    public static string countryLocation = "none";
    public static int levelsVersion = 1;
    public static int newLevelsVersion = 1;

    /// <summary>
    /// SetInstalledVersion reads applicationVersion, so that must be set first. An empty version
    /// string fails to parse inside GetAppVersion and stores 0.
    /// </summary>
    public static void SetNewUser()
    {
        IsNewUser = true;
        SetInstalledVersion();
    }

    // ***************************** DAYS PLAYED *********************************
    public static int GetDaysPlayed()
    {
        // Counts distinct calendar days on which this was called, not consecutive ones. Example:
        // the first call stores 0 and returns 0, a call the next day returns 1, another that day
        // still returns 1, and a call three days later returns 2.
        DaysPlayedData datePlayedData = GetDaysPlayedData();
        if (datePlayedData == null)
        {
            DaysPlayedData datePlayedDataNew = new DaysPlayedData()
            {
                lastData = DateTime.Now,
                daysPlayed = 0
            };
            SetDaysPlayedData(datePlayedDataNew);
            return 0;
        }
        // Only the Date parts are compared, so repeat calls on one day add nothing, and a clock
        // set backwards never lowers the count.
        if (DateTime.Now.Date > datePlayedData.lastData.Date)
        {
            datePlayedData.lastData = DateTime.Now;
            datePlayedData.daysPlayed++;
            SetDaysPlayedData(datePlayedData);
            return datePlayedData.daysPlayed;
        }
        return datePlayedData.daysPlayed;
    }

    private static DaysPlayedData GetDaysPlayedData()
    {
        string daysPlayedData = GetDaysPlayedDataPrefs();
        if (string.IsNullOrEmpty(daysPlayedData))
            return null;

        var dictDaysPlayedData = (Dictionary<string, object>)Json.Deserialize(daysPlayedData);
        // A date saved in another culture's format counts as long ago, so it is stored again.
        DateTime lastData;
        if (!DateTime.TryParse(dictDaysPlayedData["lastData"].ToString(), out lastData))
            lastData = DateTime.MinValue;
        // daysPlayed is written as a JSON number and read back through ToString and
        // Convert.ToInt32, whichever numeric type the parser produced.
        return new DaysPlayedData
        {
            lastData = lastData,
            daysPlayed = Convert.ToInt32(dictDaysPlayedData["daysPlayed"].ToString())
        };
    }

    private static void SetDaysPlayedData(DaysPlayedData datePlayedData)
    {
        // lastData is written with DateTime.ToString in the current culture, which is why the read
        // side has to cope with TryParse failing.
        var dictToJSON = new Dictionary<string, object> {
            { "lastData", datePlayedData.lastData.ToString() },
            { "daysPlayed", datePlayedData.daysPlayed }
        };
        string daysPlayedData = Json.Serialize(dictToJSON); //Convert DataSettings object to a JSON string

        SetDaysPlayedDataPrefs(daysPlayedData);
    }

    public static string GetDaysPlayedDataPrefs()
    {
        // PlayerPrefs.GetString gives an empty string for a missing key, and this method passes
        // that on as string.Empty. GetDaysPlayedData then returns null and GetDaysPlayed starts a
        // fresh record.
        string daysPlayedData = PlayerPrefs.GetString("DAYSPLAYEDDATA");
        if (!string.IsNullOrEmpty(daysPlayedData))
            return daysPlayedData;
        else
            return string.Empty;
    }

    public static void SetDaysPlayedDataPrefs(string data)
    {
        PlayerPrefs.SetString("DAYSPLAYEDDATA", data);
    }

    // ***************************** DAILY PRIZE ********************************* -23.06.2016
    public static QuateLio.DailyPrize GetDailyPrize()
    {
        // Always 0 here. It is passed to the QuateLio.DailyPrize constructor as its first
        // argument.
        int daysPlayedMarker = 0;

        // SUPER BALL - LIFES - BOOSTERS
        var l1Reward = new List<QuateLio.Reward>();
        // Each Reward pairs item names with amounts by position. The last entry of this list gives
        // one Booster1 and one Booster5 together.
        l1Reward.Add(new QuateLio.Reward(new List<string> { "SuperBall2"        }, new List<int> { 1 }));
        l1Reward.Add(new QuateLio.Reward(new List<string> { "InfinityLives"     }, new List<int> { 900 }));
        l1Reward.Add(new QuateLio.Reward(new List<string> { "Booster4" }, new List<int> { 1 }));
        l1Reward.Add(new QuateLio.Reward(new List<string> { "InfinityLives"     }, new List<int> { 1800 }));
        l1Reward.Add(new QuateLio.Reward(new List<string> { "Booster1", "Booster5" }, new List<int> { 1, 1 }));

        // GOLD l2
        var l2Reward = new List<QuateLio.Reward>();
        // All five entries of this list are identical: one Gold each.
        l2Reward.Add(new QuateLio.Reward(new List<string> { "Gold"  }, new List<int> { 1 }));
        l2Reward.Add(new QuateLio.Reward(new List<string> { "Gold"  }, new List<int> { 1 }));
        l2Reward.Add(new QuateLio.Reward(new List<string> { "Gold"  }, new List<int> { 1 }));
        l2Reward.Add(new QuateLio.Reward(new List<string> { "Gold"  }, new List<int> { 1 }));
        l2Reward.Add(new QuateLio.Reward(new List<string> { "Gold"  }, new List<int> { 1 }));

        return new QuateLio.DailyPrize(daysPlayedMarker, l1Reward, l2Reward);
    }
    // ********************************* LEVELS VERISON 23.08.2018 BOOTSTRAPER *************************************** //
    public static void GetLevelsVersionFromPlayerPrefs()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, and that is raised to 1 so versions
        // always start at 1.
        levelsVersion = PlayerPrefs.GetInt("levelsVersion");
        if (levelsVersion == 0)
            levelsVersion = 1;

        // Makes the pending version equal to the stored one, so IsNewLevelVersion stays false
        // until something raises newLevelsVersion.
        newLevelsVersion = levelsVersion;
    }

    /// <summary>
    /// Commits the pending version: after this call levelsVersion equals newLevelsVersion, it is
    /// written to PlayerPrefs, and IsNewLevelVersion returns false.
    /// </summary>
    public static void SetLevelsVersionToPlayerPrefs()
    {
        if (newLevelsVersion == 0)
            newLevelsVersion = 1;

        levelsVersion = newLevelsVersion;

        PlayerPrefs.SetInt("levelsVersion", levelsVersion);
    }

    public static bool IsNewLevelVersion()
    {
        // Only a strictly higher pending version counts as new. A lower one is ignored.
        if (newLevelsVersion > levelsVersion)
            return true;
        else
            return false;
    }

    public static IEnumerator GetNewLevelsVersionFromBundles()
    {
        // GameObject.Find looks up an active object named LevelsLoader in the loaded scenes, and
        // it must carry a LoadLevels component. Yielding on StartLoading makes a caller that runs
        // this as a coroutine wait until loading ends.
        GameObject go = GameObject.Find("LevelsLoader");
        LoadLevels ll = (LoadLevels)go.GetComponent(typeof(LoadLevels));
        yield return ll.StartLoading();
    }
    public static IEnumerator GetNewLevelVersionFromBundles()
    {
        // Same pattern as GetNewLevelsVersionFromBundles, but with the object named LevelLoader
        // and its LoadLevel component.
        GameObject go = GameObject.Find("LevelLoader");
        LoadLevel l1 = (LoadLevel)go.GetComponent(typeof(LoadLevel));
        yield return l1.StartLoading();
    }

    // ****************************** BEGINNER INIFINITY LIFES 10.03.2017 ********************************************
    public static void SetBeginnerInfinityLifesStateFirstTime()
    {
        // State 0 is chosen only for a user with no passed levels who is not already at 2. Every
        // other user is set to 2, and this method never moves anyone back from 2.
        if (LevelsScores.Count == 0 && BeginnerInfinityLifesState != 2)
        {
            SetBeginnerInfinityLifesState(0);
        }
        else
        {
            SetBeginnerInfinityLifesState(2);
        }
    }

    public static void SetBeginnerInfinityLifesState(int state)
    {
        BeginnerInfinityLifesState = state;
    }
    // ****************************** PURPLE-STARS 20.10.2016  ********************************************
    public static void AddLevelPurpleStar(int levelNum)
    {
        // The check makes the purple star award happen once per level. Map.purpleStarAnimLevel
        // tells the map which level to animate.
        if (!LevelPurpleStar.Contains(levelNum))
        {
            LevelPurpleStar.Add(levelNum);

            Map.purpleStarAnimLevel = levelNum;
            AddUserPurpleStar(1);
        }
    }

    public static bool IsChallengeLevel(int levelType)
    {
        // Takes a level type value, not a level number. Only ONLY_RECOVERING_MARBLES counts as a
        // challenge.
        if (levelType == (int)MetaData.LEVEL_TYPE.ONLY_RECOVERING_MARBLES)
            return true;
        else
            return false;
    }

    public static bool IsLevelChallengePassed(int levelNum)
    {
        if (LevelPurpleStar.Contains(levelNum))
            return true;
        else
            return false;
    }
    public static bool IsChallengeLevelAndIsPassed(int levelNum)
    {
        // levelNum is 1-based while MetaData.allLevels is 0-based. Because && short-circuits,
        // allLevels is read only when the level is already in LevelPurpleStar.
        if (LevelPurpleStar.Contains(levelNum) && MetaData.allLevels[levelNum-1].levelType == (int)MetaData.LEVEL_TYPE.ONLY_RECOVERING_MARBLES)
            return true;
        else
            return false;
    }
    public static bool IsChallengeLevelAndNotPassed(int levelNum)
    {
        // Here allLevels is read only when the level is not in LevelPurpleStar. The level number
        // must be a valid 1-based index.
        if (!LevelPurpleStar.Contains(levelNum) && MetaData.allLevels[levelNum - 1].levelType == (int)MetaData.LEVEL_TYPE.ONLY_RECOVERING_MARBLES)
            return true;
        else
            return false;
    }

    // ********************************************** OTHERS ******************************************************
    // ADDS LEVEL AND HIS SCORE
    public static void AddUserLevelChange(int lvl, int lvlScore)
    {
        // Insert or overwrite: the last score passed for a level wins, whether or not it is
        // higher.
        if (LevelChanged.ContainsKey(lvl))
        {
            LevelChanged[lvl] = lvlScore;
        }
        else
        {
            LevelChanged.Add(lvl, lvlScore);
        }
    }

    // COUNTS STARS GAINED ON THE MAP
    public static int CalculateStars()
    {
        // Each level gives up to three stars, one for each of scoreStars[0..2] that its stored
        // score strictly exceeds. Example: with thresholds 1000, 2000 and 3000, a score of 2000
        // earns 1 star, because equal does not count.
        int numOfStarsForUser = 0;

        foreach (KeyValuePair<int, int> entry in LevelsScores)
        {
            for (int i = 0; i < 3; i++)
            {
                if (entry.Value > MetaData.allLevels[entry.Key - 1].scoreStars[i])
                {
                    numOfStarsForUser = numOfStarsForUser + 1;
                }
            }
        }
        return numOfStarsForUser;
    }

    /// <summary>
    /// Same star rule as CalculateStars for one level and a given score, without reading
    /// LevelsScores.
    /// </summary>
    public static int CalculateStarsForLevel(int level, int score)
    {
        int numOfStarsForUser = 0;

        for (int i = 0; i < 3; i++)
        {
            if (score > MetaData.allLevels[level - 1].scoreStars[i])
            {
                numOfStarsForUser = numOfStarsForUser + 1;
            }
        }

        return numOfStarsForUser;
    }

    // *********************************** BOOSTERS AND GOLD ************************************

    public static void AddUserBooster(int boosterNum, int amount, SingletoneAnalytics.EnumEventBoosterGet whereBooster)
    {
        myUser.Boosters[boosterNum] += amount;
        // The true flag records a gain, with the source taken from whereBooster.
        SingletoneAnalytics.Instance.EventBoosters(SingletoneAnalytics.EnumEventBoosterType.Booster, boosterNum, whereBooster, true, amount);
    }
    public static void RemoveUserBooster(int boosterNum, int amount)
    {
        myUser.Boosters[boosterNum] -= amount;
        // Every removal is reported with EnumEventBoosterGet.Level as its source and false for a
        // loss.
        SingletoneAnalytics.Instance.EventBoosters(SingletoneAnalytics.EnumEventBoosterType.Booster, boosterNum, SingletoneAnalytics.EnumEventBoosterGet.Level, false, amount);
    }
    public static void AddUserSuperBall(int superBallNum, int amount, SingletoneAnalytics.EnumEventBoosterGet whereBooster)
    {
        myUser.SuperBalls[superBallNum] += amount;
        SingletoneAnalytics.Instance.EventBoosters(SingletoneAnalytics.EnumEventBoosterType.SuperBall, superBallNum, whereBooster, true, amount);
    }
    public static void RemoveUserSuperBaill(int superBallNum, int amount)
    {
        myUser.SuperBalls[superBallNum] -= amount;
        // Super ball removals are reported the same way as booster removals: source Level, flag
        // false.
        SingletoneAnalytics.Instance.EventBoosters(SingletoneAnalytics.EnumEventBoosterType.SuperBall, superBallNum, SingletoneAnalytics.EnumEventBoosterGet.Level, false, amount);
    }
    public static int GetUserLives()
    {
        // InfinityLivesPlayON also clears an expired end time, so this getter can change
        // InfinityLivesPlayTimeEnd.
        if (InfinityLivesPlayON())
        {
            return 5;
        }
        else
        {
            return Lives;
        }
    }
    public static int GetUserArenaLives()
    {
        if (InfinityArenaLivesPlayON())
        {
            return 5;
        }
        else
        {
            return ArenaLives;
        }
    }
    // ********************************************* LIVES **************************************************
    public static int GetLives()
    {
        return Lives;
    }
    public static int GetArenaLives()
    {
        return ArenaLives;
    }
    public static void SetUserLives(int numOflives)
    {
        Lives = numOflives;
    }
    public static void SetUserArenaLives(int numOflives)
    {
        ArenaLives = numOflives;
    }
    public static int GetInfinityLivesTimeLeft()
    {
        // Returns now minus the stored InfinityLivesTime in whole seconds, so the value is
        // negative while the stored time is still ahead. Example: set at 10:00:00 (stored
        // 11:00:00) and read at 10:15:00, it gives -2700. Parsing DateTime.Now.ToString() drops
        // sub-second precision so both sides match.
        TimeSpan ts = DateTime.Parse(DateTime.Now.ToString()).Subtract(DateTime.Parse(InfinityLivesTime));
        double elapsedSeconds = ts.TotalSeconds;
        int seconds = Convert.ToInt32(elapsedSeconds);

        return seconds;
    }
    public static void SetInfinityLivesTimeLeft()
    {
        // Stores the time one hour (3600 seconds) from now as text.
        InfinityLivesTime = DateTime.Now.AddSeconds(3600).ToString();
    }

    public static void AddUserLives(SingletoneAnalytics.EnumEventLifeGet levesWhere, int livesNum)
    {
        // During infinity lives nothing changes and no analytics event is sent.
        if (InfinityLivesPlayON())
            return;

        int tempLives = Lives;
        tempLives += livesNum;

        // Caps the count at five. Example: 3 lives plus 4 gives 5.
        if (tempLives > 5)
            Lives = 5;
        else
            Lives = tempLives;

        // Restamped whenever the result is five, even if lives were already full before the call.
        if (Lives == 5)
            Last5LivesTime = DateTime.Now.ToString();

        // Logs the requested amount, not the amount actually added after the cap.
        SingletoneAnalytics.Instance.EventLives(levesWhere, livesNum);
    }
    public static void AddUserArenaLives(SingletoneAnalytics.EnumEventLifeGet levesWhere, int livesNum)
    {
        // Mirrors AddUserLives for arena lives, with the same cap of five and the same timestamp
        // rule for Last5ArenaLivesTime.
        if (InfinityArenaLivesPlayON())
            return;

        int tempLives = ArenaLives;
        tempLives += livesNum;

        if (tempLives > 5)
            ArenaLives = 5;
        else
            ArenaLives = tempLives;

        if (ArenaLives == 5)
            Last5ArenaLivesTime = DateTime.Now.ToString();

        SingletoneAnalytics.Instance.EventLives(levesWhere, livesNum);
    }

    public static void RemoveUserLives(int livesNum, string action)
    {
        if (InfinityLivesPlayON()) // CHECK IF INFINITY LIVES IS PLAYING
            return;

        // The stamp is taken before subtracting, so the refill clock starts when lives leave five.
        // A zero-amount call made at four lives also restamps it.
        if (Lives == 5 || (Lives == 4 && livesNum == 0))
            Last5LivesTime = DateTime.Now.ToString();

        int tempLives = Lives;
        tempLives -= livesNum;

        // Clamps at zero. Example: 1 life minus 3 gives 0.
        if (tempLives < 0)
            Lives = 0;
        else
            Lives = tempLives;

        // Reaching zero raises the more-lives popup flag of the arena scene when
        // SceneArena.inArenaFlag is set, otherwise that of the map. A call with livesNum 0 at zero
        // lives raises it as well.
        if (Lives == 0)
        {
            if (SceneArena.inArenaFlag)
                SceneArena.showingMoreLivesPopup = true;
            else
                Map.showingMoreLivesPopup = true;
        }
        // Saving happens only when lives were actually requested off. A zero-amount call just
        // updates the timestamp and popup flag.
        if (livesNum != 0)
        {
            SaveLoadData.Instance.SaveUserDataInstance(action, false);
        }
    }

    public static void RemoveUserArenaLives(int livesNum, string action)
    {
        // Mirrors RemoveUserLives for arena lives, using Last5ArenaLivesTime, the same popup flags
        // and the same save rule.
        if (InfinityArenaLivesPlayON()) // CHECK IF INFINITY LIVES IS PLAYING
            return;

        if (ArenaLives == 5 || (ArenaLives == 4 && livesNum == 0))
            Last5ArenaLivesTime = DateTime.Now.ToString();

        int tempLives = ArenaLives;
        tempLives -= livesNum;

        if (tempLives < 0)
            ArenaLives = 0;
        else
            ArenaLives = tempLives;

        if (ArenaLives == 0)
        {
            if (SceneArena.inArenaFlag)
                SceneArena.showingMoreLivesPopup = true;
            else
                Map.showingMoreLivesPopup = true;
        }
        if (livesNum != 0)
        {
            SaveLoadData.Instance.SaveUserDataInstance(action, false);
        }
    }

    //  GOLD calculation
    public static void AddUserGold(int goldAmount, string packageType, SingletoneAnalytics.EnumEventGoldWhereSpent where)
    {
        // Updates only the balance and analytics. Unlike RemoveUserGold, it refreshes no gold
        // label.
        myUser.Gold += goldAmount;
        SingletoneAnalytics.Instance.EventGold(packageType, where, true, goldAmount);
    }

    public static void RemoveUserGold(int goldAmount, string packageType, SingletoneAnalytics.EnumEventGoldWhereSpent where)
    {
        // After subtracting, any exception from the quest check is swallowed so the rest still
        // runs. The gold label is then refreshed only in SceneMap or SceneArena, whose instances
        // must exist.
        myUser.Gold -= goldAmount;

        // QUESTS - NEW
        try { Quests.Instance.CheckQuests("gold", goldAmount); } catch { }
        
        // HP - GOLD UPDATE
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneMap")
            Map._instance.goldsTxt.text = myUser.Gold.ToString();
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneArena")
            SceneArena._instance.goldsTxt.text = myUser.Gold.ToString();

        // Three separate analytics reports follow for the same spend, each given the amount.
        SingletoneAnalytics.Instance.AFWGoldSpend(packageType, where, goldAmount);
        SingletoneAnalytics.Instance.FbEventGoldSpent(packageType, where, goldAmount);
        SingletoneAnalytics.Instance.LogUAEventSpend50Gold(goldAmount);
        // ZA POPUP - INITIAL OFFER
        SetCoinFirstTimeUnder6();
    }

    public static void AddUserPurpleStar(int purpleStarsAmount)
    {
        myUser.PurpleStars += purpleStarsAmount;
    }
    public static void RemoveUserPurpleStars(int purpleAmount)
    {
        myUser.PurpleStars -= purpleAmount;
    }

    // ************************************** XP FOR MAP & RANKING ************************************
    public static int GetXPForUser()
    {
        // XP is the sum of the stored scores over all passed levels. Example: scores 1200 and 800
        // give 2000.
        int xpGained = 0;
        foreach (KeyValuePair<int, int> entry in LevelsScores)
        {
            xpGained = xpGained + entry.Value;
        }
        return xpGained;
    }

    // Sorting list of friends by score for specifict levelNumber
    public static List<FBUser> SortedListOfFrendsForLevel(int levelNumber)
    {
        // Picks arena or map scores by SceneArena.inArenaFlag. The empty list created first is
        // replaced by the helper's result.
        List<FBUser> friendListForLevel = new List<FBUser>();
        if (SceneArena.inArenaFlag)
            friendListForLevel = GetArenaFriends(levelNumber);
        else
            friendListForLevel = GetMapFriends(levelNumber);

        return friendListForLevel;
    }
    /// <summary>
    /// Builds an ascending list by insertion: each friend goes after every listed friend whose
    /// score is less than or equal to theirs, so ties keep the order of ListFBUFrindsUsingApp.
    /// Friends without a score for the level are left out. Example: scores 500, 300, 500 give 300,
    /// first 500, second 500.
    /// </summary>
    private static List<FBUser> GetMapFriends(int levelNumber)
    {
        List<FBUser> friendListForLevel = new List<FBUser>();
        foreach (FBUser friend in ListFBUFrindsUsingApp)
        {
            if (friend.LevelsScores.ContainsKey(levelNumber))
            {
                int indexToInsert = 0;
                for (int i = 0; i < friendListForLevel.Count; i++)
                {
                    if (friend.LevelsScores[levelNumber] >= friendListForLevel[i].LevelsScores[levelNumber])
                    {
                        indexToInsert = i + 1;
                    }
                    else
                    {
                        break;
                    }
                }
                friendListForLevel.Insert(indexToInsert, friend);
            }
        }
        return friendListForLevel;
    }
    /// <summary>
    /// Same insertion sort as GetMapFriends, but on ArenaScores for the given arena level.
    /// </summary>
    private static List<FBUser> GetArenaFriends(int levelNumber)
    {
        List<FBUser> friendListForLevel = new List<FBUser>();
        foreach (FBUser friend in ListFBUFrindsUsingApp)
        {
            if (friend.ArenaScores.ContainsKey(levelNumber))
            {
                int indexToInsert = 0;
                for (int i = 0; i < friendListForLevel.Count; i++)
                {
                    if (friend.ArenaScores[levelNumber] >= friendListForLevel[i].ArenaScores[levelNumber])
                    {
                        indexToInsert = i + 1;
                    }
                    else
                    {
                        break;
                    }
                }
                friendListForLevel.Insert(indexToInsert, friend);
            }
        }
        return friendListForLevel;
    }
    // ************************************ GET / SET MESSAGES STATE ***********************************
    public static void AddMessageToList(Message msg)
    {
        ListOfReceivedMessages.Add(msg);
        // Each message sends one analytics event, with true marking it as received.
        SingletoneAnalytics.Instance.EventMessages(msg.messageType, true, 1);
    }
    public static void AddRangeMessageOfMessage(List<Message> msgRange)
    {
        ListOfReceivedMessages.AddRange(msgRange);
        // One analytics event per message in the range, matching what AddMessageToList does for a
        // single message.
        for (int i = 0; i < msgRange.Count; i++)
        {
            SingletoneAnalytics.Instance.EventMessages(msgRange[i].messageType, true, 1);
        }
    }
    public static void RemoveMessageFromList(Message msg)
    {
        ListOfReceivedMessages.Remove(msg);
        // The removal event uses false, so received and removed messages can be counted apart.
        SingletoneAnalytics.Instance.EventMessages(msg.messageType, false, 1);
    }

    // ************************************** MORE LIVES (KEYS) & RATE *************************************
    public static bool CheckForLifeMessages()
    {
        foreach (Message m in ListOfReceivedMessages)
        {
            // Matches by case-sensitive substring, so any message type containing daily or life
            // counts.
            if (m.messageType.Contains("daily") || m.messageType.Contains("life"))
            {
                return true;
            }
        }
        return false;
    }

    public static bool RateApp()
    {
        DateTime now = DateTime.Now;
        DateTime dtMin = DateTime.MinValue;

        // The DateTime.MinValue text written by KillRateApp turns the prompt off for good. The
        // comparison works only while both sides use the same ToString format.
        if (RateItLastDate == dtMin.ToString())
            return false;

        DateTime rateItLastDate = Convert.ToDateTime(RateItLastDate);
        TimeSpan t = now - rateItLastDate;
        // Whole days since the last postponement, truncated. Example: 1.9 days gives 1.
        int diff = (int)t.TotalDays;

        // Fewer than 8 passed levels never prompts. 8 to 14 levels need at least 2 days since the
        // last postponement, and 15 or more need at least 1 day.
        if (LevelsScores.Count < 8)
        {
            return false;
        }
        else if (LevelsScores.Count >= 8 && LevelsScores.Count < 15)
        {
            if (diff >= 2)
                return true;
            else
                return false;
        }
        else if (LevelsScores.Count >= 15)
        {
            if (diff >= 1)
                return true;
            else
                return false;
        }
        return false;
    }

    public static void PostponedRateApp()
    {
        // Restarts the waiting period that RateApp measures from now.
        RateItLastDate = DateTime.Now.ToString();
        SaveLoadData.Instance.SaveUserDataInstance("RateLater", false);
        SingletoneAnalytics.Instance.EventRate("RateLater");
    }

    public static void KillRateApp(bool isRated)
    {
        string rated;
        if (isRated)
        {
            rated = "RateRated";
        }
        else
        {
            rated = "RateNever";
        }

        // Writes the DateTime.MinValue text that RateApp treats as never ask again, whether the
        // user rated or declined.
        var dt = DateTime.MinValue;
        RateItLastDate = dt.ToString();
        SaveLoadData.Instance.SaveUserDataInstance(rated, false);
        SingletoneAnalytics.Instance.EventRate(rated);
    }

    #region MESSAGES KEYS
    public static void UnlockGate(int indexOfGate = -1)
    {
        if (ListOfReceivedMessages != null)
        {
            // Key messages are collected first and removed in a second loop because removing from
            // ListOfReceivedMessages while enumerating it would throw InvalidOperationException.
            List<Message> gateKeyMessages = new List<Message>();
            foreach (Message message in ListOfReceivedMessages)
            {
                if (message.messageType == "gateKey" || message.messageType == "keyRequest" || message.messageType == "gateKeyAccepted")
                {
                    gateKeyMessages.Add(message);
                }
            }
            foreach (Message message in gateKeyMessages)
            {
                myUser.RemoveMessageFromList(message);
            }
        }
        // The web service call runs even when ListOfReceivedMessages is null.
        SingletoneDBWebService.Instance.DeactiveAllGateKeyMsgs();
        // With the default -1, the gate chosen is the one whose level equals the current number of
        // passed levels.
        if (indexOfGate == -1)
            myUser.GatesPassed[GameSettings.gateOnLevels.IndexOf(myUser.LevelsScores.Count)] = true;
        else
            myUser.GatesPassed[indexOfGate] = true;

        DateTime dt = DateTime.MinValue;
        // Resets GateStartDate to the DateTime.MinValue text. Map._instance must exist for the
        // last step.
        GateStartDate = dt.ToString();
        Map._instance.HideGateOnCurrentGateButton(myUser.LevelsScores.Count);
    }

    /// <summary>
    /// Counts only messages of type gateKeyAccepted, and three or more open the gate. A null
    /// message list gives false.
    /// </summary>
    public static bool IsGateUnlockedByKeys()
    {
        if (ListOfReceivedMessages != null)
        {
            int numOfgateKeys = 0;
            foreach (Message message in ListOfReceivedMessages)
            {
                if (message.messageType == "gateKeyAccepted")
                {
                    numOfgateKeys++;
                }
            }
            if (numOfgateKeys >= 3)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    public static bool IsSomeGateActivated()
    {
        // Only the first closed gate in index order decides the result. It returns true when that
        // gate is blocking and false when every gate is open.
        for (int i = 0; i < GatesPassed.Count; i++)
        {
            if (GatesPassed[i] == false)
            {
                // A user already past a closed gate's level has that gate opened, saved and logged
                // right away. This returns false even if later gates are closed. Example: gate at
                // 20 with 25 levels passed opens; with exactly 20 passed it returns true.
                if (LevelsScores.Count > GameSettings.gateOnLevels[i])
                {
                    UnlockGate(i);
                    SaveLoadData.Instance.SaveUserDataInstance("GateUnlockSync", false);
                    SingletoneAnalytics.Instance.EventGate(i, SingletoneAnalytics.EnumEventGateUnlock.Sync);
                    return false;
                }
                return true;
            }
        }
        return false;
    }

    public static bool IsGateInThisPart(int mapPart)
    {
        // Runs IsSomeGateActivated first, which can open and save a gate as a side effect.
        if (!IsSomeGateActivated())
            return false;

        for (int i = 0; i < GatesPassed.Count; i++)
        {
            // mapPart is 1-based. The result is true when any closed gate sits at the level value
            // GameSettings.mapLevelParts gives for that part.
            if (GatesPassed[i] == false && GameSettings.mapLevelParts[mapPart-1] == GameSettings.gateOnLevels[i])
            {
                return true;
            }
        }
        return false;
    }

    public static bool IsLeaderboardLoaded()
    {
        if (myUser.ListLeaderboardPlayers.Count != 0)
        {
            return true;
        }
        return false;
    }
    public static int GetMaxXpOfPlayers()
    {
        if (myUser.ListLeaderboardPlayers.Count != 0)
        {
            // Treats the first leaderboard entry as the highest XP. When the list is empty it
            // returns 1 rather than 0.
            return ListLeaderboardPlayers[0].XP;
        }
        return 1;
    }
    public static int CurrentRankInPercentage()
    {
        if (myUser.ListLeaderboardPlayers.Count != 0)
        {
            // Example: user XP 300 against a top XP of 1000 gives 30, so this returns 70. The
            // float division runs before rounding to two decimals and converting to int.
            int percentage = Convert.ToInt32(Math.Round(Convert.ToDouble((float)GetXPForUser() / (float)ListLeaderboardPlayers[0].XP * 100), 2));
            return 100 - percentage;
        }
        return 1;
    }

    //Force update
    public static void ShowUpdatePopup()
    {
        // Only in ScenePlay, and only when the store version code is strictly higher than the
        // running one. An update popup already open is not opened again.
        if (SceneManager.GetActiveScene().name == "ScenePlay" && GetAppVersion(applicationVersion) < GetAppVersion(storeApplicationVersion))
        {
            if (!SingletonePopupMain.Instance.IsPopupOpened(SingletonePopupMain.PopupType.Update))
                SingletonePopupMain.Instance.ShowUpdatePopup();
        }
    }

    public static int GetAppVersion(string appVersion)
    {
        int version = 0;
        try
        {
            // Reads "major.minor.patch" as major * 1000 + minor * 100 + patch, so "1.2.39" gives 1239
            // and "1.3.0" gives 1300 (minor below 10, patch below 100). Text that cannot be parsed
            // gives 0.
            string[] parts = appVersion.Split('.');
            version = Convert.ToInt32(parts[0]) * 1000 + Convert.ToInt32(parts[1]) * 100 + Convert.ToInt32(parts[2]);
        }
        catch
        {
            return version;
        }

        return version;
    }

    public static void SetInstalledVersion()
    {
        // InitialOfferPopupCondition, InitialOfferIsCandidateForTest and IsPayingUserForTest all
        // compare this code against 1239.
        InstalledVersion = GetAppVersion(applicationVersion);
        CylevexDebug.Log("SetInstalledVersion  - " + InstalledVersion);
    }
    public static bool IsFriendBannedSendLives(string fbFriendID)
    {
        if (bannedFriendsSendLives.ContainsKey(fbFriendID))
        {
            try
            {
                // The ban lasts 86400 seconds. An expired entry is removed, which also saves, and
                // reports not banned. A stored time that fails to parse reports not banned too,
                // but the entry is kept.
                TimeSpan ts = DateTime.Now.Subtract(Convert.ToDateTime(bannedFriendsSendLives[fbFriendID]));
                double elapsedSeconds = ts.TotalSeconds;
                if (elapsedSeconds > 86400)
                {
                    BannedSendLivesRemove(fbFriendID);
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        return false;
    }
    public static void BannedSendLivesRemove(string fbFriendID)
    {
        if (bannedFriendsSendLives.ContainsKey(fbFriendID))
        {
            bannedFriendsSendLives.Remove(fbFriendID);
            // Saves with an empty action and true as the second argument, the same call
            // BannedSendLivesAdd makes.
            SaveLoadData.Instance.SaveUserDataInstance(string.Empty, true);
        }
    }
    public static void BannedSendLivesAdd(string fbFriendID)
    {
        // A friend who is already banned keeps the original start time, so adding again does not
        // extend the ban.
        if (!bannedFriendsSendLives.ContainsKey(fbFriendID))
        {
            bannedFriendsSendLives.Add(fbFriendID, DateTime.Now.ToString());
            SaveLoadData.Instance.SaveUserDataInstance(string.Empty, true);
        }
    }

    public static bool IsHaveAnyFriendToSendLives()
    {
        try
        {
            // Returns true at the first friend who is not banned, so later expired bans stay
            // unchecked. Checking can remove and save expired bans. An empty friend list or any
            // exception gives false.
            for (int i = 0; i < ListFBUFrindsUsingApp.Count; i++)
            {
                if (!IsFriendBannedSendLives(ListFBUFrindsUsingApp[i].FBID))
                {
                    return true;
                }
            }
            return false;
        }
        catch
        {
            return false;
        }
    }
    public static string FBFriendGetID(string fbID)
    {
        string id = string.Empty;
        // Keeps the text before the first _id_ marker. Example: 123_id_abc gives 123. Because the
        // test is > 0, a string that starts with the marker is returned whole.
        if (fbID.IndexOf("_id_") > 0)
        {
            int index = fbID.IndexOf("_id_");
            id = fbID.Substring(0, index);
        }
        else
        {
            id = fbID;
        }
        return id;
    }
    public static bool IsFriendBannedInvite(string fbFriendID)
    {
        if (bannedFriendsinvite.ContainsKey(fbFriendID))
        {
            try
            {
                // The same expiry rule as send-lives bans, but after 3600 seconds, and removing an
                // expired entry does not save.
                TimeSpan ts = DateTime.Now.Subtract(Convert.ToDateTime(bannedFriendsinvite[fbFriendID]));
                double elapsedSeconds = ts.TotalSeconds;
                if (elapsedSeconds > 3600)
                {
                    BannedInviteRemove(fbFriendID);
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        return false;
    }
    public static void BannedInviteRemove(string fbFriendID)
    {
        if (bannedFriendsinvite.ContainsKey(fbFriendID))
        {
            bannedFriendsinvite.Remove(fbFriendID);
        }
    }
    public static void BannedInviteAdd(string fbFriendID)
    {
        if (!bannedFriendsinvite.ContainsKey(fbFriendID))
        {
            // As with send-lives bans, adding again keeps the first start time. This list is not
            // saved by this method.
            bannedFriendsinvite.Add(fbFriendID, DateTime.Now.ToString());
        }
    }
    public static string FriendPassedOnLevel(int level)
    {
        // Chooses between the arena and map searches by SceneArena.inArenaFlag.
        if (SceneArena.inArenaFlag)
            return FriendPassedOnArena(level);
        else
            return FriendPassedOnMap(level);
    }
    private static string FriendPassedOnMap(int level)
    {
        string friendId = string.Empty;
        // OrderBy is stable, so friends with equal passed-level counts keep their list order. The
        // loop keeps the last match, which is the last such friend in list order. Example: with 10
        // levels passed and friends A then B at 9 levels, it returns B.
        var friendsOrder = ListFBUFrindsUsingApp.OrderBy(si => si.LevelsScores.Count).ToList();
        for (int i = 0; i < friendsOrder.Count; i++)
        {
            // Looks for a friend exactly one passed level behind the user. It returns an empty
            // string when there is none.
            if (friendsOrder[i].LevelsScores.Count == myUser.LevelsScores.Count - 1)
            {
                friendId = friendsOrder[i].FBID;
            }
        }
        return friendId;
    }
    private static string FriendPassedOnArena(int level)
    {
        string friendId = string.Empty;
        // Same search as FriendPassedOnMap, using arena score counts against arena.arenaScores.
        var friendsOrder = ListFBUFrindsUsingApp.OrderBy(si => si.ArenaScores.Count).ToList();
        for (int i = 0; i < friendsOrder.Count; i++)
        {
            if (friendsOrder[i].ArenaScores.Count == arena.arenaScores.Count - 1)
            {
                friendId = friendsOrder[i].FBID;
            }
        }
        return friendId;
    }

    public static string FriendBeatenInLevel(int level)
    {
        List<FBUser> friendsOnLevel = new List<FBUser>();
        bool passed = false;
        string friendId = null;
        for (int i = 0; i < myUser.ListFBUFrindsUsingApp.Count; i++)
        {
            // Keeps friends who have passed at least level + 1 levels, and their scores are then
            // read under key level + 1.
            if (myUser.ListFBUFrindsUsingApp[i].LevelsScores.Count >= level + 1)
            {
                passed = true;
                friendsOnLevel.Add(myUser.ListFBUFrindsUsingApp[i]);
            }
        }
        if (passed)
        {
            // Sorted by that score ascending, the loop keeps the highest-scoring friend who is
            // still below the user. Example: user 500 and friends at 200, 400 and 600 give the
            // friend at 400. No match returns null, not an empty string.
            var friendsOrder = friendsOnLevel.OrderBy(si => si.LevelsScores[level + 1]).ToList();
            for (int i = 0; i < friendsOrder.Count; i++)
            {
                if (friendsOrder[i].LevelsScores[level + 1] < myUser.LevelsScores[level + 1])
                {
                    friendId = friendsOrder[i].FBID;
                }
            }
        }
        return friendId;
    }

    public static string IsFriendPassedInMap()
    {
        string friendsPassedLevel = string.Empty;
        // Requires a Facebook login, a current level above zero and loaded friends. Otherwise the
        // result is an empty string.
        if (SingletoneFacebook.fbInstance.IsFbLoggedIn() && MetaData.currentLevel > 0 && SingletoneFacebook.fbInstance.cylevexFriendsLoaded)
        {
            friendsPassedLevel = myUser.FriendPassedOnLevel(MetaData.currentLevel);
        }
        return friendsPassedLevel;
    }

    public static void SysLvlCalculateForToday(bool isLevelPass, int lvlNum)
    {
    }

    public static void SysLvlCalculateScores()
    {
    }
    private static float SysLvlGeneralScoreForDay(float dayScore, int dayPassed)
    {
        // Raising to the power 1 leaves the value unchanged, so this divides by dayPassed + 1.
        // Example: 10 on day 2 gives about 3.33.
        return dayScore / Mathf.Pow(dayPassed + 1, 1);
    }
    private static void SysLvlUpdateUserScore()
    {
        float lvlCount = 0;

        // finalFailPassScore becomes the mean of the values and is left unchanged when the
        // dictionary is empty.
        if (failPassScoreByLvl.Count > 0)
        {
            foreach (KeyValuePair<int, float> kvp in failPassScoreByLvl)
            {
                lvlCount += kvp.Value;
            }
            finalFailPassScore = lvlCount / failPassScoreByLvl.Count;
        }
    }

    public static int SysLvlGetDaysCount()
    {
        return levelFailPassHistoryByLvl.Count;
    }
    public static bool SysLvlHasUserScore(int levelPlayed)
    {
        // Three checks in order. The level must be beyond the passed count, the history count must
        // equal the passed count, and the history must not be empty. Example: 5 passed, 5 entries
        // and level 6 give true.
        if (myUser.LevelsScores.Count >= levelPlayed)
        {
            return false;
        }
        if (myUser.LevelsScores.Count != myUser.levelFailPassHistoryByLvl.Count)
        {
            return false;
        }

        if (levelFailPassHistoryByLvl.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static float SysLvlScoreForDay(int dayPlayed)
    {
        float score = 0;
        // Day 0 and days after 60 give 0. Every other day is a fifth-degree polynomial in the day
        // number, with coefficients GameSettings.sysLvlStartScoreP1 to P6 from the highest power
        // down.
        if (dayPlayed == 0)
            return score;

        if (dayPlayed > 60)
            return 0;

        return (GameSettings.sysLvlStartScoreP1 * dayPlayed * dayPlayed * dayPlayed * dayPlayed * dayPlayed) +
        (GameSettings.sysLvlStartScoreP2 * dayPlayed * dayPlayed * dayPlayed * dayPlayed) +
        (GameSettings.sysLvlStartScoreP3 * dayPlayed * dayPlayed * dayPlayed) +
        (GameSettings.sysLvlStartScoreP4 * dayPlayed * dayPlayed) +
        (GameSettings.sysLvlStartScoreP5 * dayPlayed) +
        GameSettings.sysLvlStartScoreP6;
    }

    public static float SysLvlDeviationForDay(int dayPlayed)
    {
        // Three times the day score, or -0.1 when that score is exactly zero, which covers day 0
        // and days after 60.
        float day = SysLvlScoreForDay(dayPlayed);
        if (day == 0)
            return -0.1f;
        return day * 3;
    }
    #region InfinityLives
    public static void SetInfinityLivesPlay(int time)
    {
        // The time is in seconds and stacks. Example: 10 minutes left plus 1800 leaves 40 minutes.
        // When no period is running it counts from now. Each call saves.
        if (InfinityLivesPlayON())
            InfinityLivesPlayTimeEnd = InfinityLivesPlayTimeEnd.AddSeconds(time);
        else
            InfinityLivesPlayTimeEnd = DateTime.Now.AddSeconds(time);

        SaveLoadData.Instance.SaveUserDataInstance("LifeAddedOnStart", false);
    }

    public static void SetInfinityArenaLivesPlay(int time)
    {
        // Same stacking rule for arena lives, saved with the same action text.
        if (InfinityArenaLivesPlayON())
            InfinityArenaLivesPlayTimeEnd = InfinityArenaLivesPlayTimeEnd.AddSeconds(time);
        else
            InfinityArenaLivesPlayTimeEnd = DateTime.Now.AddSeconds(time);

        SaveLoadData.Instance.SaveUserDataInstance("LifeAddedOnStart", false);
    }

    public static DateTime GetInfinityLivesPlayTimeEnd()
    {
        return InfinityLivesPlayTimeEnd;
    }
    public static DateTime GetInfinityArenaLivesPlayTimeEnd()
    {
        return InfinityArenaLivesPlayTimeEnd;
    }
    public static bool InfinityLivesPlayON()
    {
        if (GetInfinityLivesPlayTimeEnd() > DateTime.Now)
        {
            return true;
        }
        else
        {
            // Has a side effect: an expired end time is reset to DateTime.MinValue whenever this
            // is checked.
            InfinityLivesPlayTimeEnd = DateTime.MinValue;
            return false;
        }
    }
    public static bool InfinityArenaLivesPlayON()
    {
        if (GetInfinityArenaLivesPlayTimeEnd() > DateTime.Now)
        {
            return true;
        }
        else
        {
            InfinityArenaLivesPlayTimeEnd = DateTime.MinValue;
            return false;
        }
    }
    public static string InfinityLivesTimeLeft()
    {
        TimeSpan ts = GetInfinityLivesPlayTimeEnd().Subtract(DateTime.Now);
        double es = ts.TotalSeconds;
        // Formats the remaining span as a time of day built from its ticks, using hours only when
        // more than one hour remains.
        if (es > 3600)
        {
            return new DateTime(ts.Ticks).ToString("hh:mm:ss");
        }
        else
        {
            return new DateTime(ts.Ticks).ToString("mm:ss");
        }
    }
    public static string InfinityArenaLivesTimeLeft()
    {
        // Same formatting for the arena infinity period.
        TimeSpan ts = GetInfinityArenaLivesPlayTimeEnd().Subtract(DateTime.Now);
        double es = ts.TotalSeconds;
        if (es > 3600)
        {
            return new DateTime(ts.Ticks).ToString("hh:mm:ss");
        }
        else
        {
            return new DateTime(ts.Ticks).ToString("mm:ss");
        }
    }
    #endregion

    #region Save to Database Model
    public static int ballsToCreate;
    public static int ballsInGame;
    public static float timeLeft;
    public static int hasPayed;
    /// <summary>
    /// Its Date field holds the text of the last model update. A value that parses to
    /// DateTime.MinValue makes UpdateModelData return early without recording anything.
    /// </summary>
    public static ModelUserData userModel;
    public static string daysPlayedData;

    public static int rewindsInLevel;
    public static int rewindsInSession;
    public static int starsCollected;

    public static void UpdateModelData(string logAction)
    {
        bool isModelChange = false;
        DateTime newDateTime = DateTime.Now;
        // The previous update time is read before Date is overwritten, so the day comparison below
        // uses the old value.
        DateTime lastSaveTime = Convert.ToDateTime(userModel.Date);

        // A new user has Date stamped with now first, which gets past the early return below.
        if (IsNewUser)
        {
            userModel.Date = newDateTime.ToString();
            CylevexDebug.Log("MODEL - novi user");
        }
        else
        {
            CylevexDebug.Log("MODEL - stari user");
        }

        if (Convert.ToDateTime(userModel.Date) == DateTime.MinValue)
        {
            CylevexDebug.Log("MODEL - ima snimnjen model");
            return;
        }

        userModel.Date = newDateTime.ToString();

        CylevexDebug.Log("MODEL - nema snimnjen model");
        CylevexDebug.Log("MODEL - razlika now i lastSaveTime " + newDateTime.Date + " - " + lastSaveTime.Date + " - " + ((newDateTime.Date - lastSaveTime.Date).TotalDays));
        // Only the calendar dates are compared. Example: an update at 23:59 followed by one at
        // 00:01 counts as a new day and raises DaysPlayed.
        if ((newDateTime.Date - lastSaveTime.Date).TotalDays > 0)
        {
            userModel.DaysPlayed++;
            isModelChange = true;
            CylevexDebug.Log("MODEL - povecaj broj dana igranja");
        }
        else
        {
            CylevexDebug.Log("MODEL - NE POVECAVAJ DANE IGRANJA");
        }

        // Day 1 counts fails and sessions by incrementing. BR_PASS1 is instead set to the current
        // number of passed levels. Actions are matched by prefix.
        if (userModel.DaysPlayed == 1)
        {
            if (logAction.StartsWith("LevelFail"))
            {
                userModel.BR_FAIL1++;
                isModelChange = true;
            }
            else if (logAction.StartsWith("LevelPassed"))
            {
                userModel.BR_PASS1 = LevelsScores.Count;
                isModelChange = true;
            }
            else if (logAction.StartsWith("LoadingSaveDB"))
            {
                userModel.BR_SES1++;
                isModelChange = true;
            }
        }
        // Days 1 and 2 also count rewinds, refills, booster uses and super ball uses.
        if (userModel.DaysPlayed < 3)
        {
            if (logAction.StartsWith("RewindLevel"))
            {
                userModel.BR_REW++;
                isModelChange = true;
            }
            else if (logAction.StartsWith("RefillLives"))
            {
                userModel.BR_REF++;
                isModelChange = true;
            }
            else if (logAction.StartsWith("BoosterUsed"))
            {
                userModel.BR_BOOST++;
                isModelChange = true;
            }
            else if (logAction.StartsWith("SuperBallUsed"))
            {
                userModel.BR_SUPER_BALL++;
                isModelChange = true;
            }
        }
        if (userModel.DaysPlayed == 2)
        {
            if (logAction.StartsWith("LevelFail"))
            {
                userModel.BR_FAIL2++;
                isModelChange = true;
            }
            else if (logAction.StartsWith("LevelPassed"))
            {
                userModel.BR_PASS2 = LevelsScores.Count;
                isModelChange = true;
            }
            else if (logAction.StartsWith("LoadingSaveDB"))
            {
                userModel.BR_SES2++;
                isModelChange = true;
            }
            // On day 2, any change, including the day increment, recomputes ModelRes and sends the
            // model to the server.
            if (isModelChange)
            {
                userModel.ModelRes = GetModelResult();
                SingletoneDBWebService.Instance.SaveModelDataByFBID();
            }
        }
        // On day 3, a change, usually the day increment, sends the model once more. From day 4
        // nothing is counted or sent.
        if (userModel.DaysPlayed == 3 && isModelChange)
        {
            SingletoneDBWebService.Instance.SaveModelDataByFBID();
        }
    }

    public static float GetModelResult()
    {
        float tempSum = 0;
        // A weighted sum of the counters. Only BR_REW and BR_REF have positive weights, and every
        // other counter lowers the sum.
        tempSum = 2.33815f -
                    0.02375f * myUser.userModel.BR_FAIL1 -
                    0.116571f * myUser.userModel.BR_FAIL2 -
                    0.024225f * myUser.userModel.BR_PASS1 -
                    0.046388f * myUser.userModel.BR_PASS2 -
                    0.34076f * myUser.userModel.BR_SES1 -
                    0.414904f * myUser.userModel.BR_SES2 +
                    0.075653f * myUser.userModel.BR_REW +
                    0.374263f * myUser.userModel.BR_REF -
                    0.014914f * myUser.userModel.BR_BOOST -
                    0.129742f * myUser.userModel.BR_SUPER_BALL;
        // The logistic function maps the sum into the range 0 to 1. Example: all counters at zero
        // give 1 / (1 + e^-2.33815), about 0.912.
        return 1 / (1 + (float)Math.Pow(Math.E, -tempSum));
    }
    #endregion

    // ****************************** INITIAL OFFER - CUSTOM PACKAGE 11.5.2017 ***********

    public static Dictionary<string, int> GetInitialOfferPackageItems()
    {
        Dictionary<string, int> offersDict = new Dictionary<string, int>();

        // Parses name:amount pairs separated by ;, for example Gold:10;Booster1:2; into gold 10
        // and booster1 2. Empty or malformed pairs are skipped.
        string[] offersArray = GameSettings.initialOfferPackage.Split(';');

        for (int i = 0; i < offersArray.Length; i++)
        {
            string[] offer = offersArray[i].Split(':');

            if (offer.Length == 2 && !string.IsNullOrEmpty(offer[0]) && !string.IsNullOrEmpty(offer[1]))
            {
                // Keys are lowercased, so Gold and gold collide and Add throws on the second. An
                // amount that is not numeric makes Convert.ToInt32 throw.
                offersDict.Add(offer[0].ToLower(), Convert.ToInt32(offer[1]));
            }
        }
        return offersDict;
    }

    public static bool InitialOfferPopupCondition()
    {
        // Every condition must hold. The initialOfferFailNum > 0 test comes first, so the modulo
        // never divides by zero. Example: with 3, fail counts 0, 3 and 6 pass. The offer shows at
        // most 8 times.
        if (GameSettings.initialOfferFailNum > 0 && InitialFirstTimeUnder6 && GoldPurchased == 0 && Gold < 6 &&
            LastLevelFailCounter % GameSettings.initialOfferFailNum == 0 &&
            InitialOfferShowCounter < 8 && InstalledVersion >= 1239)  // PUSTI PA KAD IMA POP
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool InitialOfferIsCandidateForTest()
    {
        CylevexDebug.Log("InitialOfferIsCandidateForTest " + InitialFirstTimeUnder6 + " - " + GoldPurchased + " - " + InstalledVersion);
        // The same eligibility as the popup without the gold, fail-count and show-count
        // conditions.
        if (InitialFirstTimeUnder6 && GoldPurchased == 0 && InstalledVersion >= 1239) // PUSTI PA KAD IMA POP
            return true;
        else
            return false;
    }

    public static void IncreaseInitialOfferCounter()
    {
        // Saves right away, so the show count survives a restart.
        InitialOfferShowCounter++;
        SaveLoadData.Instance.SaveUserDataInstance("showInitialOffer", true);
    }

    public static void SetCoinFirstTimeUnder6()
    {
        CylevexDebug.Log("SetCoinFirstTimeUnder6 " + !InitialFirstTimeUnder6 + " - " + Gold);
        // A one-way flag: it is set the first time gold is below 6 and never cleared here.
        // RemoveUserGold calls this after every spend.
        if (!InitialFirstTimeUnder6 && Gold < 6)
            InitialFirstTimeUnder6 = true;
    }
    
    public static bool IsPayingUserForTest()
    {
        // Counts as paying when any gold was purchased and the installed version code is at least
        // 1239.
        if (GoldPurchased > 0 && InstalledVersion >= 1239) // PUSTI PA KAD IMA POP
            return true;
        return false;
    }

    // ***************************** SuperSaleDB ***------**** ************
    public static void ResetSuperSale()
    {
        // Rebuilds the SuperSale, copying most current values. It passes 0 as the sixth argument
        // and null, false, null, 0 and a default date in the trailing positions.
        myUser.userSuperSale = new SuperSale(myUser.userSuperSale.superSaleType, myUser.userSuperSale.productBoosters,
            myUser.userSuperSale.productSuperBalls, myUser.userSuperSale.productGolds,
            myUser.userSuperSale.productRefillLives, 0, myUser.userSuperSale.timeOfUpdate, myUser.userSuperSale.priceOfPackage,
            myUser.userSuperSale.productInfinityLifes, myUser.userSuperSale.numberOfFails, null, false, null, 0, default(DateTime));
    }

    // ****************************************** PIGGY BANK ***********************************

    public static int PiggyProgress { get; set; }
    /// <summary>
    /// Moved between Unavailable, Ready, Progressing and Complete by UpdatePiggyState and
    /// PiggyBankSetState.
    /// </summary>
    public static PiggyState PiggyState { get; set; }

    public static void PiggyBankSetState(PiggyState stateToSet, bool doSave)
    {

        // Entering Progressing records the number of passed levels in PiggyLevelActivated.
        // Entering Ready sends the activation event on every call with that state, including the
        // final save call in UpdatePiggyState.
        if (stateToSet == PiggyState.Progressing)
            PiggyLevelActivated = LevelsScores.Count;

        if (stateToSet == PiggyState.Ready)
            SingletoneAnalytics.Instance.EvPiggyBankActivated();

        PiggyState = stateToSet;

        // UpdatePiggyState passes false for each transition and then saves once at the end.
        if (doSave)
            SaveLoadData.Instance.SaveUserDataInstance("PiggyBankStatusChange", true);
    }

    public static DateTime PiggyTimer { get; set; }
    public static int PiggyLevelActivated { get; set; }

    public static float PiggyProgressPercentage
    {
        get
        {
            // A fraction, not a percentage. Example: 30 of a limit of 60 gives 0.5. The cast to
            // float keeps integer division out.
            return (float)PiggyProgress / GameSettings.piggyFullLimit;
        }
    }

    public static bool IsPiggyFull
    {
        get
        {
            return PiggyProgress >= GameSettings.piggyFullLimit;
        }
    }

    public static bool IsPiggyEmpty
    {
        get
        {
            return PiggyProgress == 0;
        }
    }

    public static void FillPiggy(bool hard, int oldstars, int newstars)
    {
        bool tempFillComplete = false;

        // Fullness is recorded before adding, so the filled event fires only when this call
        // changes whether the bank is full.
        if (IsPiggyFull)
            tempFillComplete = true;

        if (PiggyState == PiggyState.Progressing || PiggyState == PiggyState.Ready)
        {
            // Coins are added only while Progressing or Ready, capped at the limit. Example: limit
            // 100, progress 90 and 20 new coins give 100.
            PiggyProgress = System.Math.Min(GameSettings.piggyFullLimit, PiggyProgress + StarsToCoins(hard, oldstars, newstars));
        }

        if (tempFillComplete != IsPiggyFull)
            SingletoneAnalytics.Instance.EvPiggyBankFilled(LevelsScores.Count);

        // Run after filling, so a bank that just became full moves to Complete in the same call.
        UpdatePiggyState();
    }

    public static void UpdatePiggyState()
    {
        bool stateChange = false;

        // PRVO PROVERAVA DA LI JE PRESAO MINIMALAN LEVEL
        if (GameSettings.piggyEnabled && PiggyState == PiggyState.Unavailable && LevelsScores.Count >= GameSettings.piggyUnlockLevel)
        {
            // A ZATIM DALI JE NA CEKANJU
            if (DateTime.Now.Subtract(PiggyTimer).TotalSeconds > GameSettings.piggyUnavailableTimer)
            {
                // Progress restarts from zero whenever the bank becomes Ready.
                PiggyProgress = 0;
                PiggyBankSetState(PiggyState.Ready, false);
                stateChange = true;
            }
        }

        if (PiggyState == PiggyState.Progressing || PiggyState == PiggyState.Ready)
        {
            // A full bank that is Progressing or Ready becomes Complete, and PiggyTimer restarts
            // to measure piggyAvailableTimer.
            if (IsPiggyFull)
            {
                PiggyBankSetState(PiggyState.Complete, false);
                PiggyTimer = DateTime.Now;

                stateChange = true;
            }
        }

        if (PiggyState == PiggyState.Complete)
        {
            // After piggyAvailableTimer seconds in Complete, the bank empties and becomes
            // Unavailable. The timer restarts so the wait before Ready is counted from now.
            if (DateTime.Now.Subtract(PiggyTimer).TotalSeconds > GameSettings.piggyAvailableTimer)
            {
                PiggyTimer = DateTime.Now;
                PiggyProgress = 0;
                PiggyBankSetState(PiggyState.Unavailable, false);
                stateChange = true;
            }
        }

        if (stateChange)
        {
            // Saves once, with the resulting state, if any step above made a change.
            PiggyBankSetState(PiggyState, true);
        }
    }

    private static int StarsToCoins(bool hard, int oldstars, int newstars)
    {
        // Only improvements pay. A repeat or a lower star count gives 0.
        if (newstars <= oldstars)
            return 0;

        // The tables are indexed by star count, and the payout is the difference between the new
        // and old entries. Example: if the normal table held 0, 5, 10, 20, going from 1 to 3 stars
        // gives 20 - 5 = 15.
        if (hard)
            return GameSettings.piggybankAmountsHard[newstars] - GameSettings.piggybankAmountsHard[oldstars];

        return GameSettings.piggybankAmountsNormal[newstars] - GameSettings.piggybankAmountsNormal[oldstars];
    }

    // ******************************* MARBLEWEEN ***************************** 

    public static int PumpkinCounter { get; set; }
    public static PumpkinState PumpkinState
    {
        get
        {
            // With ascending thresholds, x counts the chest values the counter has reached.
            // Example: values 10, 30, 60 and counter 35 give 2.
            int x = 0;
            for (int i = 0; i < GameSettings.marbleweenChestValues.Length; i++)
            {
                if (PumpkinCounter >= GameSettings.marbleweenChestValues[i])
                {
                    x = i + 1;
                }
            }

            // y counts the gate positions reached by the number of arena levels scored.
            int y = 0;
            int levels = arena.arenaScores.Count;
            for (int i = 0; i < GameSettings.marbleweenGatePositions.Length; i++)
            {
                if (levels >= GameSettings.marbleweenGatePositions[i])
                {
                    y = i + 1;
                }
            }

            // The lower of the two stages wins. Example: x = 2 with y = 1 gives state 1.
            return (PumpkinState)System.Math.Min(x, y);
        }
    }

    public static bool PumpkinAdWatched;
    public static DateTime PumpkinTimerStart;

    public static float PumpkinProgress
    {
        get
        {
            PumpkinState state = PumpkinState;
            if (state == PumpkinState.Complete)
            {
                return 1f;
            }
            // Progress within the current stage runs from the previous chest value to the next
            // one. Example: values 10, 30, 60, state 2 and counter 35 give (35 - 30) / (60 - 30),
            // about 0.17. When the gate stage holds the state below the counter's stage, the value
            // exceeds 1.
            int start = state == default(PumpkinState) ? 0 : GameSettings.marbleweenChestValues[(int)state - 1];
            return ((float)PumpkinCounter - start) / (GameSettings.marbleweenChestValues[(int)state] - start);
        }
    }

    public static bool IsPumpkinTimerActive
    {
        get
        {
            // True while the timer start lies in the past. UnlockPumpkinChest sets it to
            // DateTime.MaxValue, which makes this false.
            return DateTime.Now.Subtract(PumpkinTimerStart).TotalMinutes > 0;
        }
    }

    public static TimeSpan PumpkinTimeLeft
    {
        get
        {
            PumpkinState state = PumpkinState;
            if (state == PumpkinState.Complete)
            {
                return TimeSpan.Zero;
            }
            // Timer start plus the current stage's duration in minutes, minus now. It becomes
            // negative once that duration has passed.
            return PumpkinTimerStart.Subtract(DateTime.Now).Add(TimeSpan.FromMinutes(GameSettings.marbleweenGateDurationsInMinutes[(int)state]));
        }
    }

    public static void AddPumpkins(int oldstars, int newstars)
    {
        // The tables are indexed by star count. The counter changes by the difference of the new
        // and old entries, which is zero when the counts match.
        PumpkinCounter += GameSettings.marbleweenStarValues[newstars] - GameSettings.marbleweenStarValues[oldstars];
    }

    public static void UpdatePumpkinState()
    {
        PumpkinState state = PumpkinState;
        // Returning on Complete means the duration table is never indexed with the Complete state.
        if (state == PumpkinState.Complete)
        {
            return;
        }

        // Once the current stage's duration in minutes has passed since the timer start, the chest
        // is opened. With a DateTime.MaxValue start the elapsed time is negative, so nothing
        // happens.
        if (DateTime.Now.Subtract(PumpkinTimerStart).TotalMinutes > GameSettings.marbleweenGateDurationsInMinutes[(int)state])
        {
            UnlockPumpkinChest();
        }
    }

    public static void UnlockPumpkinChest()
    {
        // Stopping the timer first keeps UpdatePumpkinState from opening the chest again.
        PumpkinTimerStart = DateTime.MaxValue;
        // PumpkinState is read with the old counter, so the counter jumps to the next chest value.
        // Example: values 10, 30, 60 at state 1 set it to 30.
        PumpkinCounter = GameSettings.marbleweenChestValues[(int)PumpkinState];
    }
}
