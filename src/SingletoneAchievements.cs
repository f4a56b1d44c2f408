/*
 * Tracks game progress toward Google Play Games achievements and reports it through Unity's Social
 * API. Game code calls the Trigger methods, which use AddToQueue to put achievement ids into three
 * queues: reveal, regular unlock and single-step increment. Nothing is sent at that point. After a
 * successful sign-in, a coroutine drains the queues every three seconds, and a report goes out
 * only if the local player is authenticated and the achievement's revealed state allows it. A
 * successful unlock or increment passes the id to the CheckRevealing methods, which queue the next
 * achievement in that chain for reveal, so each chain opens one tier at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SingletoneAchievements : MonoBehaviour
{

    /// <summary>
    /// The numeric argument is read back as steps and the flag as incremental; for example,
    /// achievementMarbleMedium.steps caps the level count in TriggerCompleteLevelAchievement.
    /// </summary>
    public static readonly AchievementData achievementMarbleBeginner = new AchievementData(GPGSIds.achievement_beginner, 1, false);
	public static readonly AchievementData achievementMarbleMedium = new AchievementData(GPGSIds.achievement_intermediate, 10, true);
	public static readonly AchievementData achievementMarbleKing = new AchievementData(GPGSIds.achievement_expert, 50, true);

    public static readonly AchievementData achievementBabyBlaster = new AchievementData(GPGSIds.achievement_sunday, 1, false);
    public static readonly AchievementData achievementCommonBlaster = new AchievementData(GPGSIds.achievement_mondays, 50, true);
    public static readonly AchievementData achievementMasterBlaster = new AchievementData(GPGSIds.achievement_tuesday, 250, true);

    public static readonly AchievementData achievementBattler = new AchievementData(GPGSIds.achievement_game_changer, 1, false);
    public static readonly AchievementData achievementModerateBattler = new AchievementData(GPGSIds.achievement_game_winner, 50, true);
    public static readonly AchievementData achievementSkilledBattler = new AchievementData(GPGSIds.achievement_stripping_strategist, 250, true);

    public static readonly AchievementData achievementDominatorWannabe = new AchievementData(GPGSIds.achievement_dominatorish, 1, false);
    public static readonly AchievementData achievementCentralDominator = new AchievementData(GPGSIds.achievement_central_domination, 1, false);
    public static readonly AchievementData achievementDominator = new AchievementData(GPGSIds.achievement_dominator, 1, false); 

    public static readonly AchievementData achievementHealer = new AchievementData(GPGSIds.achievement_healer, 10, true);
    public static readonly AchievementData achievementWokaHunter = new AchievementData(GPGSIds.achievement_woka_hunter, 1, false);
    public static readonly AchievementData achievementCelebrity = new AchievementData(GPGSIds.achievement_celebrity, 1, false);

    public static readonly AchievementData achievementBabyGardener = new AchievementData(GPGSIds.achievement_baby_gardener, 10, true);
    public static readonly AchievementData achievementAverageGardener = new AchievementData(GPGSIds.achievement_average_gardener, 50, true);
    public static readonly AchievementData achievementTheGardener = new AchievementData(GPGSIds.achievement_the_gardener, 100, true);

    public static readonly AchievementData achievementLoftyOneStar = new AchievementData(GPGSIds.achievement_lofty_one_star_woka, 1, false);
    public static readonly AchievementData achievementLoftyTwoStar = new AchievementData(GPGSIds.achievement_lofty_two_star_woka, 1, false);
    public static readonly AchievementData achievementLoftyThreeStar = new AchievementData(GPGSIds.achievement_lofty_three_star_woka, 1, false);


    /// <summary>
    /// onLoadAchievementsCallback walks this array to give every listed id an entry in
    /// _achievementDict, and getAchievementData searches it by id, so an achievement left out here
    /// is found by neither.
    /// </summary>
    private readonly AchievementData[] _achievementsAll = new AchievementData[]
    {    
        achievementMarbleBeginner,
        achievementMarbleMedium,
		achievementMarbleKing,

        achievementBabyBlaster,
		achievementCommonBlaster,
		achievementMasterBlaster,

		achievementBattler,
        achievementModerateBattler,
		achievementSkilledBattler,

		achievementDominatorWannabe,
        achievementCentralDominator,
		achievementDominator,
        
        achievementHealer,
		achievementWokaHunter,
		achievementCelebrity,

		achievementBabyGardener,
		achievementAverageGardener,
		achievementTheGardener,

		achievementLoftyOneStar,
        achievementLoftyTwoStar,
        achievementLoftyThreeStar,
    };


    /// <summary>
    /// Each entry is one report: an incremental id queued five times sends five one-step
    /// increments. These lists are created on first use by either the Add methods or the coroutine,
    /// and duplicates are kept.
    /// </summary>
    List<string> queueRevealAch;
    List<string> queueRegularAch;
    List<string> queueIncrementalAch;
    

    /// <summary>
    /// Set once a sign-in attempt has ended, whether it succeeded, failed or was skipped.
    /// GameServiceLoginCallback ignores calls while it is set, and ShowAchievementUI shows a
    /// loading popup while it is clear.
    /// </summary>
    bool isLoginFinished;
    /// <summary>
    /// Set only after a successful sign-in or achievement load; IsSocialLocalPlayerAuth refuses
    /// every report until it is true.
    /// </summary>
    bool isUserLogginFinished;
    /// <summary>
    /// Filled by onLoadAchievementsCallback and read only by getAchievement.
    /// </summary>
    private Dictionary<string, IAchievement> _achievementDict = new Dictionary<string, IAchievement>();

    private static SingletoneAchievements _gsInstance;

    /// <summary>
    /// If Awake has not yet registered an instance, the scene is searched and the found object is
    /// kept across scene loads.
    /// </summary>
    public static SingletoneAchievements gsInstance
    {
        get
        {
            if (_gsInstance == null)
            {
                _gsInstance = FindObjectOfType<SingletoneAchievements>();
                DontDestroyOnLoad(_gsInstance.gameObject);
            };
            return _gsInstance;
        }
    }

    private static Action<bool> yp;

    /// <summary>
    /// The first instance keeps itself and survives scene loads; any later copy destroys its whole
    /// GameObject, so only one queue set exists.
    /// </summary>
    void Awake()
    {
        if (_gsInstance == null)
        {
            _gsInstance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != _gsInstance)
                Destroy(this.gameObject);
        }
    }

    public bool IsGoogleLoginFinished() {
		return this.isLoginFinished;
	}

    /// <summary>
    /// Runs for the life of the object once started. Within one pass, reveals go out first, then
    /// unlocks, then increments. Each queue is cleared after its pass whether or not its reports
    /// were sent, so an entry skipped because the player is not signed in or the achievement is
    /// hidden is not retried.
    /// </summary>
    private IEnumerator CheckingQueueAchievements()
    {
        if (queueRevealAch == null)
        {
            queueRevealAch = new List<string>();
        }

        if (queueRegularAch == null)
        {
            queueRegularAch = new List<string>();
        }

        if (queueIncrementalAch == null)
        {
            queueIncrementalAch = new List<string>();
        }

        while (true)
        {
            if (queueRevealAch.Count > 0)
            {
                for (int i = 0; i < queueRevealAch.Count; i++)
                {
                    RevealAchievement(queueRevealAch[i]);
                }
                queueRevealAch.Clear();
            }


            if (queueRegularAch.Count > 0)
            {
                for (int i = 0; i < queueRegularAch.Count; i++)
                {
                    UnlockRegularAchievement(queueRegularAch[i]);
                }
                queueRegularAch.Clear();
            }

            if (queueIncrementalAch.Count > 0)
            {
                for (int i = 0; i < queueIncrementalAch.Count; i++)
                {
                    // One step per queued entry, matching the one entry per step made in
                    // AddToQueue.
                    UnlockIncrementingAchievement(queueIncrementalAch[i], 1);
                }
                queueIncrementalAch.Clear();

            }

            yield return new WaitForSeconds(3f);
        }
    }

    void AddRevealAchToQueue(string ach)
    {
        if (queueRevealAch == null)
        {
            queueRevealAch = new List<string>();
        }

        queueRevealAch.Add(ach);
    }

    void AddRegularToQueue(string ach)
    {
        if (queueRegularAch == null)
        {
            queueRegularAch = new List<string>();
        }

        queueRegularAch.Add(ach);
    }

    void AddIncrementalToQueue(string ach)
    {
        if (queueIncrementalAch == null)
        {
            queueIncrementalAch = new List<string>();
        }

        queueIncrementalAch.Add(ach);
    }

    /// <summary>
    /// A single-step achievement goes to the regular queue while it is locked; an incremental one
    /// gets one entry per step made.
    /// </summary>
    void AddToQueue(AchievementData ach, int steps)
    {
        if (!ach.incremental)
        {
            // The lock state is read from the platform when the entry is queued, so an achievement
            // already unlocked is not sent again.
            if (!CheckIsAchievementUnlocked(ach.id))
            {
                AddRegularToQueue(ach.id);
            }
            return;
        }

        // A zero or negative step count queues nothing, so a caller may pass a difference that has
        // already been reached.
        for (int i = 0; i < steps; i++)
        {
            AddIncrementalToQueue(ach.id);
        }
    }

	/// <summary>
	/// Must run before any report, because Social.Active has to be the Play Games platform for the
	/// cast in GameServiceLoginCallback. A stored ID of "-1", written after a failed sign-in, skips
	/// the login and marks it finished.
	/// </summary>
	public void StartInitSocialService() {
		//Game Service SDK;
		
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
             .RequestEmail()
             .Build();
    
        PlayGamesPlatform.InitializeInstance(config);
        // Activate the Google Play Games platform
		PlayGamesPlatform.Activate();

        if (myUser.GoogleServiceID == "-1") {
            isLoginFinished = true;
            return;
        }

		LoginGameSocialPlatform();

        
		
	}

	public void LoginGameSocialPlatform () {
		// Cleared first so that the callback's early-return guard lets this attempt through.
		isLoginFinished = false;
        Social.localUser.Authenticate(GameServiceLoginCallback);
	}

	void  GameServiceLoginCallback (bool success) {

        // A callback that arrives after an attempt has already ended is ignored.
        if (isLoginFinished) {
            return;
        }

		if (success == true) {
            ((PlayGamesPlatform)Social.Active).SetGravityForPopups (Gravity.TOP);

            // This enables IsSocialLocalPlayerAuth before the queues start draining. The two
            // Trigger calls then re-queue progress from saved data that the platform may not have
            // counted yet.
            this.isUserLogginFinished = true;
            StartCoroutine(CheckingQueueAchievements());

            TriggerCompleteLevelAchievement();
            TriggerXPAch();
			
            SetGoogleServiceID ("1");

		} else {
            SetGoogleServiceID ("-1");
        }
        isLoginFinished = true;
	}

	/// <summary>
	/// On sign-in, loads the platform's achievement list into _achievementDict through
	/// onLoadAchievementsCallback and stores the player's ID; a sign-out changes nothing.
	/// </summary>
	void OnSignedInStateChanged(bool isSingIn)
    {
        if(isSingIn)
        {
            Social.LoadAchievements(onLoadAchievementsCallback);

            this.isLoginFinished = true;
            SetGoogleServiceID ("1");
        }
        else
        {
            
        }
    }

	/// <summary>
	/// Platform entries are added first, skipping ids that are already present. Blank
	/// Social.CreateAchievement objects then fill in every listed id the platform did not return,
	/// so getAchievement finds an object for each id in _achievementsAll.
	/// </summary>
	void onLoadAchievementsCallback(IAchievement[] listOfAchievements)
    {
        foreach (IAchievement ach in listOfAchievements)
        {
            if (!_achievementDict.ContainsKey(ach.id))
                this._achievementDict.Add(ach.id, ach);
        }

        for (int i = 0; i < _achievementsAll.Length; i++)
        {
            AchievementData achData = _achievementsAll[i];
            if (!_achievementDict.ContainsKey(achData.id))
            {
                IAchievement achi = Social.CreateAchievement();
                achi.id = achData.id;
                _achievementDict.Add(achi.id, achi);
            }
        }

        this.isUserLogginFinished = true;
        StartCoroutine(CheckingQueueAchievements());

        TriggerCompleteLevelAchievement();
        TriggerXPAch();
    }
    /// <summary>
    /// "-1" replaces only a stored "0", so a failed sign-in never overwrites a stored player id.
    /// "1" stores the local user's id and starts the email lookup. The user data is saved whatever
    /// the argument.
    /// </summary>
    private void SetGoogleServiceID(string googleID)
    {
        if (googleID == "-1")
        {
            if (myUser.GoogleServiceID == "0")
            {
                myUser.GoogleServiceID = "-1";
            }
        }
        else
        {
            if (googleID == "1")
            {
                myUser.GoogleServiceID = Social.localUser.id;
                this.GetUserGoogleMail();
            }
        }
        SaveLoadData.Instance.SaveUserDataInstance("GoogleID", true);
    }  

    public void GetUserGoogleMail() {
        // Fetched only when online, authenticated and no email is stored yet.
        if (Loading.CheckInternetConnectivity() && Social.localUser.authenticated && myUser.GoogleEmail == string.Empty) {
			StartCoroutine(GetUserEmail());
		}
	}

	/// <summary>
	/// Polls the local user every three seconds until it returns a non-empty email, then stores it
	/// and sends it through the web service.
	/// </summary>
	IEnumerator GetUserEmail() {
		yield return null;
		string userEmail = string.Empty;
		while (userEmail == "" || userEmail == string.Empty) {
			yield return new WaitForSeconds(3f);
			userEmail = ((PlayGamesLocalUser)Social.localUser).Email;
		}
		myUser.GoogleEmail = userEmail;
		SingletoneDBWebService.Instance.UpdateGoogleEmail();
		CylevexDebug.Log("Local user's email is " + userEmail);
	}

    /// <summary>
    /// Each chain check ignores ids outside its own chain, so this can be called with any
    /// achievement id.
    /// </summary>
    void CheckRevealvingAllAch(string ach)
    {
        CheckRevealingBoosterAch(ach);
        CheckRevealingLevelAch(ach);
        CheckRevealingMegaWokaAch(ach);
        CheckRevealingFlowerAch(ach);
    }

    public void TriggerCompleteLevelAchievement() {
        // Runs after each won level and at sign-in, so it adds the levels won that the platform
        // has not counted yet.
        int levels = myUser.LevelsScores.Count;
        if (levels > 0)
        {
            AddToQueue(achievementMarbleBeginner, 1);
        }
        // Example: with 7 levels won and 4 steps already on the platform, Min(7, steps) - 4 gives
        // 3, so three increments are queued. Once the platform count reaches the capped level
        // count, the difference is zero or negative and nothing is queued.
        AddToQueue(achievementMarbleMedium, Mathf.Min(levels, achievementMarbleMedium.steps) - GetAchievementCurrentSteps(achievementMarbleMedium.id));
        AddToQueue(achievementMarbleKing, Mathf.Min(levels, achievementMarbleKing.steps) - GetAchievementCurrentSteps(achievementMarbleKing.id));
    }

    void CheckRevealingLevelAch(string ach)
    {
        // Unlocking the first tier reveals the second at once. The third tier is revealed only
        // when a reported increment leaves the second tier unlocked, and that check runs after
        // every increment.
        if (ach == GPGSIds.achievement_beginner)
        {
            AddRevealAchToQueue(GPGSIds.achievement_intermediate);
        }
        else
        {
            if (ach == GPGSIds.achievement_intermediate)
            {
                if (CheckIsAchievementUnlocked(ach))
                {
                    AddRevealAchToQueue(GPGSIds.achievement_expert);
                }
            }
        }
    }

    public void TriggerUseBoosterAch()
    {
        // Every booster use adds one step to each incremental tier. The single-step first tier is
        // queued only while it is locked.
        AddToQueue(achievementBabyBlaster, 1);
        AddToQueue(achievementCommonBlaster, 1);
        AddToQueue(achievementMasterBlaster, 1);
    }

    void CheckRevealingBoosterAch(string ach)
    {
        if (ach == GPGSIds.achievement_sunday)
        {
            AddRevealAchToQueue(GPGSIds.achievement_mondays);
        }
        else
        {
            if (ach == GPGSIds.achievement_mondays)
            {
                if (CheckIsAchievementUnlocked(ach))
                {
                    AddRevealAchToQueue(GPGSIds.achievement_tuesday);
                }
            }
        }
    }

    public void TriggerCreateMegaWokaPowerUpAch() {  
        AddToQueue(achievementBattler, 1);
        AddToQueue(achievementModerateBattler, 1);
        AddToQueue(achievementSkilledBattler, 1);
    }

    void CheckRevealingMegaWokaAch(string ach)
    {
        if (ach == GPGSIds.achievement_game_changer)
        {
            AddRevealAchToQueue(GPGSIds.achievement_game_winner);
        }
        else
        {
            if (ach == GPGSIds.achievement_game_winner)
            {
                if (CheckIsAchievementUnlocked(ach))
                {
                    AddRevealAchToQueue(GPGSIds.achievement_stripping_strategist);
                }
            }
        }
    }

    public void TriggerXPAch() {
        if (myUser.GetXPForUser() > 0)
        {
            AddToQueue(achievementWokaHunter, 1);
        }
    }

    /// <summary>
    /// value is passed through as the number of steps, so sending three lives queues three
    /// increments.
    /// </summary>
    public void TriggerSendLivesAch(int value) {
		AddToQueue(achievementHealer, value);
	}

	public void TriggerInviteFriendsAch() {
		AddToQueue(achievementCelebrity, 1);
	}

	public void TriggerFirstPlaceFriendsAch() {
		AddToQueue(achievementDominatorWannabe, 1);
		AddToQueue(achievementCentralDominator, 1);
		AddToQueue(achievementDominator, 1);
	}

    public void TriggerFlowerAch()
    {
        AddToQueue(achievementBabyGardener, 1);
        AddToQueue(achievementAverageGardener, 1);
        AddToQueue(achievementTheGardener, 1);
    }

    void CheckRevealingFlowerAch(string ach)
    {
        // Because this first tier is incremental, the second tier is revealed only once the first
        // is actually unlocked, not after every step.
        if(ach == GPGSIds.achievement_baby_gardener)
        {
            if(CheckIsAchievementUnlocked(ach))
            {
                AddRevealAchToQueue(GPGSIds.achievement_average_gardener);
            }
        }
        else
        {
            if (ach == GPGSIds.achievement_average_gardener)
            {
                if (CheckIsAchievementUnlocked(ach))
                {
                    AddRevealAchToQueue(GPGSIds.achievement_the_gardener);
                }
            }
        }
    }

    public void  TriggerStarsAch (int  value ) {
		// value is the count of stars shown on the map: one, two and three stars each unlock
		// their lofty achievement.
		if (value >= 1) {
			// Example: value 2 queues the one-star and two-star achievements; each is queued only
			// while it is still locked.
			AddToQueue(achievementLoftyOneStar, 1);
		}
		if (value >= 2) {
			AddToQueue(achievementLoftyTwoStar, 1);
		}
		if (value >= 3) {
			AddToQueue(achievementLoftyThreeStar, 1);
		}
	}

	bool IsSocialLocalPlayerAuth () {
        // "0" and "-1" both count as not signed in, even if the Social API itself reports an
        // authenticated user.
        if (!isUserLogginFinished || myUser.GoogleServiceID == "-1" || myUser.GoogleServiceID == "0") {
            return false;
        }
		return Social.localUser.authenticated;
	}

	bool CheckIsAchievementReveal(string ach) {
        return PlayGamesPlatform.Instance.GetAchievement(ach).IsRevealed;
    }

	/// <summary>
	/// A failing lookup counts as locked, so AddToQueue still queues the achievement.
	/// </summary>
	bool CheckIsAchievementUnlocked(string ach)
    {
        try
        {
            return PlayGamesPlatform.Instance.GetAchievement(ach).IsUnlocked;
        }
        catch
        {
            return false;
        }
    }

	/// <summary>
	/// A hidden achievement is skipped; it can only be unlocked after the reveal chain has revealed
	/// it. Progress 100 marks it complete, and success then opens the next tier of its chain.
	/// </summary>
	void UnlockRegularAchievement (string  ach) {
		if (!IsSocialLocalPlayerAuth()) {
			return;
		}

        if (!CheckIsAchievementReveal(ach))
        {
            return;
        }

        Social.ReportProgress (ach, 100.0f, (bool success) => {
			if (success) {
                CheckRevealvingAllAch(ach);
            } else {
				
			}
			
		});
	}

	void UnlockIncrementingAchievement (string ach, int value) {
		if (!IsSocialLocalPlayerAuth()) {
			return;
		}

        if (!CheckIsAchievementReveal(ach))
        {
            return;
        }

        // Adds value steps to the platform's count, and success runs the same chain checks as an
        // unlock.
        PlayGamesPlatform.Instance.IncrementAchievement (ach, value, (bool success) => {
			if (success) {
                CheckRevealvingAllAch(ach);
            } else {
				
			}
			
		});
	}

	void RevealAchievement (string ach) {
        if (!IsSocialLocalPlayerAuth()) {
			return;
		}

        // An achievement that is already revealed is not sent again.
        if (CheckIsAchievementReveal(ach)) {
            return;
        }

        // Reporting 0 progress reveals a hidden achievement without unlocking it.
        Social.ReportProgress(ach, 0.0f, (bool success) => {
            if (success)
            {

            }
            else
            {

            }
        });

    }

    /// <summary>
    /// Opens the platform UI only after sign-in has finished and succeeded. Otherwise it shows a
    /// popup: not available when the stored ID is "-1", a temporary issue for other failures, and a
    /// non-dismissable loading message while sign-in is still running.
    /// </summary>
    public void ShowAchievementUI()
    {
        if (isLoginFinished)
        {
            if (IsSocialLocalPlayerAuth())
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                if (myUser.GoogleServiceID == "-1")
                {
                    SingletonePopupMain.Instance.ShowGoogleServicePopup(Language.Get("achievements_name"), Language.Get("achievements_not_available"), true, (int)InforAskGoogle.achievements);
                }
                else
                {
                    SingletonePopupMain.Instance.ShowGoogleServicePopup(Language.Get("achievements_name"), Language.Get("temporary_issue"), true, (int)InforAskGoogle.achievements);
                }
            }
        }
        else
        {
            SingletonePopupMain.Instance.ShowGoogleServicePopup(Language.Get("achievements_name"), Language.Get("achievements_loading"), false, (int)InforAskGoogle.achievements);
        }
    }

    /// <summary>
    /// Returns null for an id that is not in _achievementDict, for example before achievements have
    /// been loaded.
    /// </summary>
    public IAchievement getAchievement(string id)
    {
        IAchievement result;
        if (this._achievementDict.TryGetValue(id, out result))
        {
            return _achievementDict[id];
        }
        return result;
    }

    /// <summary>
    /// A linear search of _achievementsAll that returns null when the id is not listed.
    /// </summary>
    public AchievementData getAchievementData(string id)
    {
        for (int i = 0; i < _achievementsAll.Length; i++)
        {
            AchievementData achData = _achievementsAll[i];
            if (achData.id == id)
            {
                return achData;
            }
        }

        return null;
    }

    /// <summary>
    /// Reads the step count the platform holds for this id; TriggerCompleteLevelAchievement
    /// subtracts it to find the steps not yet reported.
    /// </summary>
    public int GetAchievementCurrentSteps(string achID)
    {
        return PlayGamesPlatform.Instance.GetAchievement(achID).CurrentSteps;
    }
}
