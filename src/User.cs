/*
 * Holds the whole saved player state as 52 public fields. They are filled either by the positional
 * constructor or, for a fresh player, by ReturnDefaultUser. The constructor only assigns, so every
 * array and collection passed in is shared with the caller rather than copied. ReturnDefaultUser
 * feeds it values from GameSettings, new empty collections and one "never" date string, and clones
 * the settings arrays so player changes do not write back into them.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One copy of the player's saved data (device, server or default), copied to and from the static
/// myUser by SaveLoadData. Dates are kept as DateTime.ToString() text, as the save stores them.
/// </summary>
public class User
{
    /// <summary>
    /// A default player has "0" in both IDs, so an unset ID shows as "0", not null or empty.
    /// </summary>
    public string FBID;
    public string GoogleServiceID;

    /// <summary>
    /// Separate pools for map and arena play; a default player starts both at
    /// GameSettings.defaultPlayerLives.
    /// </summary>
    public int Lives;
    public int ArenaLives;
    public int Gold;
    public int PurpleStars;
    /// <summary>
    /// ReturnDefaultUser gives each new player clones of GameSettings.defaultBoosters and
    /// defaultSuperBalls, so changing a player's counts never alters the settings arrays.
    /// </summary>
    public int[] Boosters;
    public int[] SuperBalls;

    /// <summary>
    /// DateTime.ToString() writes in the current culture's format, so these strings read back
    /// correctly only under a matching culture. A default player holds DateTime.MinValue here, e.g.
    /// 1/1/0001 12:00:00 AM under en-US.
    /// </summary>
    public string LastSaveTime;
    public string Last5LivesTime;
    public string Last5ArenaLivesTime;

    /// <summary>
    /// UnlockGatePopup takes LevelsScores.Count as the number of cleared levels and looks it up in
    /// GameSettings.gateOnLevels to pick the gate it reports, so the count of entries, not the
    /// scores, decides which gate that is.
    /// </summary>
    public Dictionary<int, int> LevelsScores;
    public Dictionary<int, int> LevelChanged;
    public List<int> LevelPurpleStar;
    public int DailyPrizeCounter;
    public string DailyPrizeLastDate;
    public string RateItLastDate;
    /// <summary>
    /// UnlockGatePopup counts the entries whose messageType is "gateKeyAccepted" and shows that
    /// number over three; every such message counts, duplicates included.
    /// </summary>
    public List<Message> ListOfReceivedMessages;
    public bool[] SoundMusicSettings; // [0] sound, [1] music
    public Dictionary<int, bool> TutorialWatched;
    public int GoldPurchased;

    public int DaysPlayedRowCounter;
    public string DaysPlayedRowLastDate;
    /// <summary>
    /// A default player gets its own list copied from GameSettings.defaultGatesPassed, so marking a
    /// gate passed leaves the settings list as it was.
    /// </summary>
    public string GateStartDate;
    public List<bool> GatesPassed;

    public int LastLevelFailCounter;
    public int LastArenaLevelFailCounter;
    public int LevelFailCounter;

    public Dictionary<string, string> BannedFreindsSendLives;
    public Dictionary<int, float> LevelFailPassHistory;

    public string InfinityLivesPlayTimeEnd;
    public string InfinityArenaLivesPlayTimeEnd;

    public List<Quest> MyQuests;
    public int QuestsVersion;
    public ModelUserData ModelData;
    public int BeginnerInfinityLifesState;
    /// <summary>
    /// TreasureChests is a struct, so assigning it copies its fields, but the copy still shares the
    /// same chests list.
    /// </summary>
    public TreasureChests TreasureChests;

    public int InitialOfferShowCounter;
    public int InstalledVersion;
    public bool InitialFirstTimeUnder6;
    public Dictionary<int, string> questsOnHold;
    public Arena arena;
    public bool privacyPolicyAccepted;
    public WheelOfFortune wheelOfFortune;
    public int starsCollected;

    public int piggyProgress;
    public PiggyState piggyState;
    /// <summary>
    /// Unlike the string dates above, the piggy and pumpkin times are DateTime values; a default
    /// player has MinValue here and MaxValue in pumpkinTimerStart.
    /// </summary>
    public DateTime piggyTimer;
    public int piggyLevelActivated;

    public int pumpkinCounter;
    public DateTime pumpkinTimerStart;
    public bool pumpkinAdWatched;

    /// <summary>
    /// Leaves every field at its type default: null strings, arrays and collections, zero numbers,
    /// false flags and DateTime.MinValue dates.
    /// </summary>
    public User()
    {
    }

    /// <summary>
    /// Parameters are positional and many share a type, so swapping two ints or two strings still
    /// compiles; each argument has to sit in the order of the field list.
    /// </summary>
    public User(string FBID, string GoogleServiceID,
                int Lives, int ArenaLives, int Gold, int PurpleStars, int[] Boosters, int[] SuperBalls,
                string LastSaveTime, string Last5LivesTime, string Last5ArenaLivesTime,
                Dictionary<int, int> LevelsScores, Dictionary<int, int> LevelChanged, List<int> LevelPurpleStar,
                int DailyPrizeCounter, string DailyPrizeLastDate, string RateItLastDate, List<Message> ListOfReceivedMessages,
                bool[] SoundMusicSettings, Dictionary<int, bool> TutorialWatched, int GoldPurchased,
                int DaysPlayedRowCounter, string DaysPlayedRowLastDate, string GateStartDate, List<bool> GatesPassed,
                int LastLevelFailCounter, int LastArenaLevelFailCounter, int LevelFailCounter,
                Dictionary<string, string> BannedFreindsSendLives, Dictionary<int, float> LevelFailPassHistory,
                string InfinityLivesPlayTimeEnd, string InfinityArenaLivesPlayTimeEnd,
                List<Quest> MyQuests, int QuestsVersion, ModelUserData ModelData, int BeginnerInfinityLifesState, TreasureChests TreasureChests,
                int InitialOfferShowCounter, int InstalledVersion, bool InitialFirstTimeUnder6,
                Dictionary<int, string> questsOnHold, Arena arena, bool privacyPolicyAccepted, WheelOfFortune wheelOfFortune, int starsCollected,
                int piggyProgress, PiggyState piggyState, DateTime piggyTimer, int piggyLevelActivated,
                int pumpkinCounter, DateTime pumpkinTimerStart, bool pumpkinAdWatched)
    {
        // Each value is assigned as given, so arrays and collections stay shared with whoever
        // passed them.
        this.FBID = FBID;
        this.GoogleServiceID = GoogleServiceID;
        this.Lives = Lives;
        this.ArenaLives = ArenaLives;
        this.Gold = Gold;
        this.PurpleStars = PurpleStars;
        this.Boosters = Boosters;
        this.SuperBalls = SuperBalls;
        this.LastSaveTime = LastSaveTime;
        this.Last5LivesTime = Last5LivesTime;
        this.Last5ArenaLivesTime = Last5ArenaLivesTime;
        this.LevelsScores = LevelsScores;
        this.LevelChanged = LevelChanged;
        this.LevelPurpleStar = LevelPurpleStar;
        this.DailyPrizeCounter = DailyPrizeCounter;
        this.DailyPrizeLastDate = DailyPrizeLastDate;
        this.RateItLastDate = RateItLastDate;
        this.ListOfReceivedMessages = ListOfReceivedMessages;
        this.SoundMusicSettings = SoundMusicSettings;
        this.TutorialWatched = TutorialWatched;
        this.GoldPurchased = GoldPurchased;
        this.DaysPlayedRowCounter = DaysPlayedRowCounter;
        this.DaysPlayedRowLastDate = DaysPlayedRowLastDate;
        this.GateStartDate = GateStartDate;
        this.GatesPassed = GatesPassed;
        this.LastLevelFailCounter = LastLevelFailCounter;
        this.LastArenaLevelFailCounter = LastArenaLevelFailCounter;
        this.LevelFailCounter = LevelFailCounter;
        this.BannedFreindsSendLives = BannedFreindsSendLives;
        this.LevelFailPassHistory = LevelFailPassHistory;
        this.InfinityLivesPlayTimeEnd = InfinityLivesPlayTimeEnd;
        this.InfinityArenaLivesPlayTimeEnd = InfinityArenaLivesPlayTimeEnd;
        this.MyQuests = MyQuests;
        this.QuestsVersion = QuestsVersion;
        this.ModelData = ModelData;
        this.BeginnerInfinityLifesState = BeginnerInfinityLifesState;
        this.TreasureChests = TreasureChests;
        this.InitialOfferShowCounter = InitialOfferShowCounter;
        this.InstalledVersion = InstalledVersion;
        this.InitialFirstTimeUnder6 = InitialFirstTimeUnder6;
        this.questsOnHold = questsOnHold;
        this.arena = arena;
        this.privacyPolicyAccepted = privacyPolicyAccepted;
        this.wheelOfFortune = wheelOfFortune;
        this.starsCollected = starsCollected;
        this.piggyProgress = piggyProgress;
        this.piggyState = piggyState;
        this.piggyTimer = piggyTimer;
        this.piggyLevelActivated = piggyLevelActivated;
        this.pumpkinCounter = pumpkinCounter;
        this.pumpkinTimerStart = pumpkinTimerStart;
        this.pumpkinAdWatched = pumpkinAdWatched;
    }

    /// <summary>
    /// A new player, with the same values SaveLoadData uses for keys missing from a save. Its
    /// LastSaveTime is DateTime.MinValue, so any saved copy counts as newer when the two are
    /// compared at load.
    /// </summary>
    public static User ReturnDefaultUser()
    {
        // One "never" text serves every unset date, so all of them equal DateTime.MinValue when
        // parsed back under the same culture.
        string never = DateTime.MinValue.ToString();
        // The rate-it date is set rateItDaysPostponed days before now, e.g. three days back when
        // that setting is 3. DaysPlayedRowCounter starts at 1, and sound and music both start on.
        return new User("0", "0",
            GameSettings.defaultPlayerLives, GameSettings.defaultPlayerLives, GameSettings.defaultPlayerGold, GameSettings.defaultPlayerPurpleStar,
            (int[])GameSettings.defaultBoosters.Clone(), (int[])GameSettings.defaultSuperBalls.Clone(),
            never, never, never,
            new Dictionary<int, int>(), new Dictionary<int, int>(), new List<int>(),
            GameSettings.dailyPrizeCounterDefault, never, DateTime.Now.AddDays(-GameSettings.rateItDaysPostponed).ToString(), new List<Message>(),
            new bool[] { true, true }, new Dictionary<int, bool>(), 0,
            1, never, never, new List<bool>(GameSettings.defaultGatesPassed),
            GameSettings.defaultLastLevelFailCounter, 0, 0,
            new Dictionary<string, string>(), new Dictionary<int, float>(),
            never, never,
            Quests.Instance.setDefaultQuests(), GameSettings.questDefaultVersioin, new ModelUserData(0), 0, Treasures.GetDefaultTreasureChests(),
            0, 0, false,
            new Dictionary<int, string>(), new Arena(), false, WheelOfFortune.GetDefaultWheelOfFortune(), 0,
            0, PiggyState.Unavailable, DateTime.MinValue, 0,
            0, DateTime.MaxValue, false);
    }
}
