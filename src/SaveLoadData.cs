/*
 * Keeps the player's progress in step across three stores: a JSON string in PlayerPrefs, an older
 * binary file, and a server reached through the web service singleton. Loading reads a device copy
 * and a server copy, picks a primary one by last save time (mobile) or field by field (web), and
 * copies it into the shared static myUser through SetMyUserClass, which merges level scores from
 * both. Saving snapshots myUser into a User, writes it to PlayerPrefs on every call, and when
 * online also posts a log line and only the changed level scores. Paired To/From helpers turn each
 * nested game object into dictionaries for MiniJSON and back, and fill absent keys with defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Cylevex.MiniJSON;

/// <summary>
/// A MonoBehaviour so it can run coroutines that wait on the web service; reached through Instance,
/// which keeps one object alive across scene loads.
/// </summary>
public class SaveLoadData : MonoBehaviour {

	#region Variables

    public User tempUserFromDeviceWeb;
    /// <summary>
    /// The mobile load reads this right after WSGetAllUserData finishes, so that call has to leave
    /// the server copy here.
    /// </summary>
    public User tempUserFromDB;
    /// <summary>
    /// The web load reads this after WSGetBinaryFileByFBID as its device-side copy, then resets it
    /// to a new User.
    /// </summary>
    public User tempUserFromDeviceWebByFB;
    /// <summary>
    /// Server copy for the web load, read after WSGetAllUserDataByFBID finishes.
    /// </summary>
    public User tempUserFromDBWeb;
    /// <summary>
    /// Both flags must be true after the two web fetches, or the web load shows the server issue
    /// popup and stalls; this class only reads them.
    /// </summary>
    public bool isUserLoadedFromDB;
    public bool isUserLoadedFromDevice;

	private static SaveLoadData _instance;
	
	#endregion

	#region Instance

	public static SaveLoadData Instance {
		get {
			// Unity's overloaded truth test treats a destroyed component as false, so a destroyed
			// instance is looked up or created again here.
			if(!_instance) {
				// An existing component in the scene is preferred, so a scene-placed object
				// becomes the singleton before any new one is made.
				_instance = (SaveLoadData)FindObjectOfType(typeof(SaveLoadData));

				//if not present, instantiate a new instance
				if(!_instance) {
					GameObject obj = new GameObject();
					obj.name = "(singletone)SaveLoadData";
					_instance = obj.AddComponent(typeof(SaveLoadData)) as SaveLoadData;
					// Keeps the created object across scene loads so later calls find the same
					// instance.
					DontDestroyOnLoad(obj);
				}
			}

			// return the instance
			return _instance;
		}
	}

	#endregion

	#region ANDROID/WEB

	/// <summary>
	/// Writes the current myUser to PlayerPrefs first, whatever the connection state. When
	/// saveOnlyOnDevice is false and the device is online it also queues a full-save log entry and
	/// the changed level scores for the server. logActionDescription ends the log line as its Point
	/// entry and, when it starts with LevelPassed or LevelFail, also makes HUD supply the level
	/// time.
	/// </summary>
	public void SaveUserDataInstance(string logActionDescription, bool saveOnlyOnDevice = false)
    {
        CylevexDebug.Log("TRACE SaveUserDataInstance");
        // The stamp is taken before the snapshot so the stored copy carries this save's time; the
        // mobile load later compares these stamps to choose between device and server.
        myUser.LastSaveTime = DateTime.Now.ToString();
		// SaveUserDataOnDevice serializes this snapshot built from myUser's fields, not myUser
		// itself.
		User tempUser = GetCurrentLoadedUser();
		
		//Save masnivo na device bez obzira na konekciju
		SaveUserDataOnDevice(tempUser);
        // Returning here skips the log line and every server call; the device write above has
        // already happened.
        if (saveOnlyOnDevice)
            return;

		// Reads Boosters[0] through Boosters[4], so Boosters needs at least five entries; this
		// statement sits outside the try below, so a shorter array throws out of the method.
		// LastSaveTime was just written with DateTime.Now.ToString() in the current culture, so
		// parsing it back works and the log gets a fixed MM/dd/yyyy HH:mm:ss form.
		string logUserData = "Lives: " + myUser.GetLives() + "ArenaLives: " + myUser.GetArenaLives() + ";Gold: " + myUser.Gold + ";Booster1: " + myUser.Boosters[0] + ";Booster2: " + myUser.Boosters[1] + ";Booster3: " + myUser.Boosters[2] + ";Booster4: " + myUser.Boosters[3]
					+ ";Booster5: " + myUser.Boosters[4]
					+";LastSaveTime: " + Convert.ToDateTime(myUser.LastSaveTime).ToString("MM/dd/yyyy HH:mm:ss")
					+ ";Platform: " + GetPlayingPlatform()
					+ ";Point: " + logActionDescription;

		CylevexDebug.Log("save = " + logUserData);
		
		// Any exception here, such as a null logActionDescription or a failing HUD lookup, is
		// swallowed; parts appended before it stay and the remaining extras are dropped.
		try
        {
			if(logActionDescription.StartsWith("LevelPassed") || logActionDescription.StartsWith("LevelFail"))
            {
				float levelTime = HUD.instance.GetTimePassedForCurrentLevel(logActionDescription);
				logUserData += ";TimePassed: " + levelTime;
			}

			// MaxLVL is the number of stored level scores, not the largest level key: with levels
			// 1 to 40 stored it logs 40.
			float maxLevel = myUser.LevelsScores.Count;
			logUserData += ";MaxLVL: " + maxLevel;
			
			logUserData += ";AppVersion: " + myUser.applicationVersion;
		}
        catch
        {
		}
		
		// Offline saves stop here, so the PlayerPrefs copy becomes newer than the server's; the
		// next mobile load settles that by last save time.
		if(Loading.CheckInternetConnectivity())
        {
			SingletoneDBWebService.Instance.AddSavingAllData(myUser.LastSaveTime, logUserData);
			// Runs after the full-save request and compares against LevelsScoresFromDB, the scores
			// this class treats as already on the server.
			SyncLevelDataWithDB();
		}
    }

	/// <summary>
	/// Settles device versus server on mobile: reads the PlayerPrefs user, waits for the server
	/// fetch, then makes the copy with the later LastSaveTime primary in SetMyUserClass and saves
	/// the result to both stores. In the Windows or macOS editor it loads debug data instead and
	/// ends at once.
	/// </summary>
	public IEnumerator LoadUserDataMobileCoroutine()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            LoadUserDataDebug();
            yield break;
        }


        // LoadUserFromDevice already copies the device user into myUser, so myUser holds device
        // data until the choice below overwrites it.
        User userFromDevice = LoadUserFromDevice();
        yield return StartCoroutine(SingletoneDBWebService.Instance.WSGetAllUserData());
        // Relies on the awaited fetch having left the server user in tempUserFromDB.
        User userFromDB = tempUserFromDB;
		
        // Both stamps are parsed in the current culture; a copy that never saved carries
        // DateTime.MinValue's text and so loses any comparison. Convert.ToDateTime throws on text
        // it cannot parse, which ends the coroutine.
        DateTime dateFromDevice = Convert.ToDateTime(userFromDevice.LastSaveTime);
        DateTime dateFromDB = Convert.ToDateTime(userFromDB.LastSaveTime);
        
        int result = DateTime.Compare(dateFromDevice, dateFromDB);
		// Ties go to the device: device 10:05 against server 10:05 keeps the device as primary,
		// while device 10:00 against server 10:05 takes the server. Either way the other copy
		// still feeds level scores through MergeUserLevels.
		if(result > 0 || result == 0)
        {
			Debug.Log("noviji je device" + dateFromDevice + " - " + dateFromDB);
			SetMyUserClass(userFromDevice, userFromDB);
			// Saving straight after the choice re-stamps LastSaveTime and writes the merged state
			// to PlayerPrefs and, when online, to the server, so both sides match again.
			SaveUserDataInstance("LoadingSaveDevice");
		}
        else
        {
			Debug.Log("noviji je DB" + dateFromDevice + " - " + dateFromDB);
			SetMyUserClass(userFromDB, userFromDevice);
			SaveUserDataInstance("LoadingSaveDB");
		}
    }

	/// <summary>
	/// Web load keyed by the FB ID: fetches the server user, then the stored binary copy, merges
	/// them field by field and applies the result. It needs both fetch flags set; otherwise it
	/// shows the server issue popup and never reaches the merge.
	/// </summary>
	public IEnumerator LoadUserDataWebCoroutine()
    {
        yield return StartCoroutine(SingletoneDBWebService.Instance.WSGetAllUserDataByFBID());
        User userFromDBWeb = tempUserFromDBWeb;
		
        yield return StartCoroutine(SingletoneDBWebService.Instance.WSGetBinaryFileByFBID());
        User userFromDeviceWeb = tempUserFromDeviceWebByFB;
		
		// Either flag false means a fetch did not deliver its user; the loop below yields once a
		// second with no exit, so nothing after it runs and the popup stays up.
		if(isUserLoadedFromDB == false || isUserLoadedFromDevice == false)
        {
			SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("server_issue_title"), Language.Get("server_issue_desc"));

			while(true)
            {
				yield return new WaitForSeconds(1f);
			}
		}

		// The merge takes currency, lives and level data from the server copy and the rest from
		// the binary copy; the merged user is then primary and the binary copy secondary for level
		// merging.
		userFromDBWeb = MergeUserFromBinaryAndDB(userFromDBWeb, userFromDeviceWeb);
		SetMyUserClass(userFromDBWeb, userFromDeviceWeb);
		SaveUserDataInstance("LoadingSaveDB");
		
		// Clears the fetched binary copies after use, so the next web load starts from new empty
		// users.
		tempUserFromDeviceWebByFB = new User();
		tempUserFromDeviceWeb = new User();
		// The FB data load starts only after myUser has been set and saved.
		SingletoneFacebook.fbInstance.LoadAllFBDataWeb();
    }
	
	/// <summary>
	/// Builds one User from two sources in a single constructor call: FBID, Lives, Gold,
	/// PurpleStars, Boosters, LastSaveTime, LevelsScores and LevelPurpleStar come from the server
	/// copy, and GoogleServiceID, ArenaLives and every other argument from the device copy. The
	/// arguments are positional and follow the User constructor, and many neighbours share a type,
	/// so a swapped pair would still compile.
	/// </summary>
	private User MergeUserFromBinaryAndDB(User userFromDb, User userFromDevice)
    {
        User tempUser = new User(userFromDb.FBID, userFromDevice.GoogleServiceID,
						   userFromDb.Lives,
						   userFromDevice.ArenaLives,
						   userFromDb.Gold,
						   userFromDb.PurpleStars,
						   userFromDb.Boosters,
						   userFromDevice.SuperBalls,
						   userFromDb.LastSaveTime,
						   userFromDevice.Last5LivesTime,
						   userFromDevice.Last5ArenaLivesTime,

						   userFromDb.LevelsScores,
						   userFromDevice.LevelChanged,
						   userFromDb.LevelPurpleStar,
						   userFromDevice.DailyPrizeCounter,
						   userFromDevice.DailyPrizeLastDate,
						   userFromDevice.RateItLastDate,
						   userFromDevice.ListOfReceivedMessages,
						   userFromDevice.SoundMusicSettings,
						   userFromDevice.TutorialWatched,
						   userFromDevice.GoldPurchased,

						   userFromDevice.DaysPlayedRowCounter,
						   userFromDevice.DaysPlayedRowLastDate,
						   userFromDevice.GateStartDate,
						   userFromDevice.GatesPassed,

						   userFromDevice.LastLevelFailCounter,
						   userFromDevice.LastArenaLevelFailCounter,
						   userFromDevice.LevelFailCounter,

						   userFromDevice.BannedFreindsSendLives,

						   userFromDevice.LevelFailPassHistory,

						   userFromDevice.InfinityLivesPlayTimeEnd,
						   userFromDevice.InfinityArenaLivesPlayTimeEnd,

						   userFromDevice.MyQuests,
                           userFromDevice.QuestsVersion,

                           userFromDevice.ModelData,

						   userFromDevice.BeginnerInfinityLifesState,
                           userFromDevice.TreasureChests,

						   userFromDevice.InitialOfferShowCounter,
						   userFromDevice.InstalledVersion,
						   userFromDevice.InitialFirstTimeUnder6,
                           userFromDevice.questsOnHold,
                           userFromDevice.arena,

						   userFromDevice.privacyPolicyAccepted,
						   userFromDevice.wheelOfFortune,
						   userFromDevice.starsCollected,
						   userFromDevice.piggyProgress,
						   userFromDevice.piggyState,
						   userFromDevice.piggyTimer,
						   userFromDevice.piggyLevelActivated,
						   userFromDevice.pumpkinCounter,
						   userFromDevice.pumpkinTimerStart,
						   userFromDevice.pumpkinAdWatched
						   );
		
		return tempUser;
	}

	/// <summary>
	/// Serializes the user to JSON, stores it under the userData key and calls PlayerPrefs.Save so
	/// the write reaches disk at once. Any exception during serialization or storage is logged and
	/// reported to the server instead of rethrown, so callers carry on as if the save happened.
	/// </summary>
	static void SaveUserDataOnDevice(User player)
    {
        CylevexDebug.Log("TRACE SaveUserDataOnDevice");
        try
        {
            string playerDataJson = FromUserToString(player);
            PlayerPrefs.SetString("userData", playerDataJson);
            PlayerPrefs.Save();
        }
        catch
        {
            CylevexDebug.LogWarning("User data saving corrupted!");
			SingletoneDBWebService.Instance.SendExceptionData("User data saving corrupted!", 0);
        }
    }
	
	/// <summary>
	/// Returns the device user and, as a side effect, copies it into myUser. A stored JSON string
	/// comes first; without one it falls back to the old binary file, then marks myUser as a new
	/// user with GoogleEmail set to n/a.
	/// </summary>
	static User LoadUserFromDevice()
    {
        User user = new User();
        string playerDataJson = PlayerPrefs.GetString("userData");
		
        CylevexDebug.Log("load - playerDataJson =  " + playerDataJson);
        // GetString returns an empty string when the key is absent, so both absent and blank data
        // take the old path.
        if (!string.IsNullOrEmpty(playerDataJson))
        {
            user = FromStringToUser(playerDataJson);
            SetMyUserClass(user, user);
            CylevexDebug.Log("load - installed version " + user.InstalledVersion);
            return user;
        }
        else
        {
			// When the old file is also absent, OldLoadingDataFromDevice writes a default user
			// into PlayerPrefs, so the next load takes the JSON branch.
			user = OldLoadingDataFromDevice();
			SetMyUserClass(user, user);
			// These two calls act on myUser after the copy, not on the user object returned.
			myUser.SetNewUser();
			myUser.GoogleEmail = "n/a";
        }
        return user;
    }

	/// <summary>
	/// Sends only the level scores that differ from LevelsScoresFromDB, then treats the current
	/// scores as the new server baseline. Levels are scanned by key from 1 up to the count of
	/// LevelsScores.
	/// </summary>
	void SyncLevelDataWithDB()
    {
		if (IsLevelsDifferent() == true)
        {
			Dictionary<int, int> diffLevels = new Dictionary<int, int>();

			int currentResult = -1;
			int dbResult = -1;

			for(int i = 0; i < myUser.LevelsScores.Count; ++i)
			{
				// TryGetValue writes 0 into the out value when the key is absent, so a level
				// missing on either side compares as 0: current {1:100, 2:250} against DB {1:100}
				// yields diff {2:250}.
				myUser.LevelsScores.TryGetValue(i+1, out currentResult);
				myUser.LevelsScoresFromDB.TryGetValue(i+1, out dbResult);
				if(currentResult != dbResult)
				{
					diffLevels.Add(i+1, currentResult);
				}

				currentResult = -1;
				dbResult = -1;

			}

			if(diffLevels.Count != 0)
			{
				CylevexDebug.Log("posalji levele na sinhronizaciju!");
				SingletoneDBWebService.Instance.AddSyncingLevelData(diffLevels);
				#region OMG WTF?
				// Rebuilds the baseline from LevelsScores using keys 1 to Count; the indexer
				// throws if any key in that run is absent, for example keys {1, 3} with Count 2.
				Dictionary<int, int> actualLevelsFromDev = new Dictionary<int, int>();
				for(int l = 0; l < myUser.LevelsScores.Count; ++l)
				{
					actualLevelsFromDev.Add(l+1, myUser.LevelsScores[l+1]);
				}

				// Replacing the baseline right after queueing keeps the next save from resending
				// the same levels.
				myUser.LevelsScoresFromDB = actualLevelsFromDev;
				#endregion
			}else
            {
				CylevexDebug.LogWarning("Ne moze da se desi jer je pre toga proverena razlika");
			}
		}
	}

 	/// <summary>
 	/// True when the two score sets differ: their counts differ, a key from 1 to Count is absent on
 	/// either side, or a score differs. It stops at the first mismatch, and two empty sets count as
 	/// equal, so nothing is sent.
 	/// </summary>
 	bool IsLevelsDifferent()
    {
		bool isDifferent = false;

		int currentResult = -1;
		int dbResult = -1;
		bool checkCurrent;
		bool checkDB;

		if(myUser.LevelsScores.Count != myUser.LevelsScoresFromDB.Count)
        {
			isDifferent = true;
		}else
        {
			for(int i = 0; i < myUser.LevelsScores.Count; ++i)
			{
				checkCurrent = myUser.LevelsScores.TryGetValue(i+1, out currentResult);
				checkDB = myUser.LevelsScoresFromDB.TryGetValue(i+1, out dbResult);

				if(checkCurrent == true && checkDB == true)
				{
					if(myUser.LevelsScores[i+1] != myUser.LevelsScoresFromDB[i+1])
					{
						isDifferent = true;
						break;
					}
				}else
                {
					isDifferent = true;
					break;
				}
			}
		}

		CylevexDebug.Log("Da li su leveli iz baze i sa device-a razliciti: " + isDifferent);

		return isDifferent;
	}

	#region AD CAMPAIGN
	
	public void SaveAdCampaignPref(bool status, string campaignID, string data)
    {
		// Status is kept as the bool's text, True or False, which the loader below returns
		// unchanged.
		PlayerPrefs.SetString("AdCampaignStatus", status.ToString());
		PlayerPrefs.SetString("AdCampaignID", campaignID);
		PlayerPrefs.SetString("AdCampaignData", data);
	}

	public string UA_LoadAdCampaignPref()
    {
		// Returns False as text when no status was ever saved, the same form bool.ToString writes.
		return PlayerPrefs.GetString("AdCampaignStatus", "False");
	}

	public string UA_LoadAdCampaignIDPref()
    {
		// Empty when no campaign ID was saved.
		return PlayerPrefs.GetString("AdCampaignID", string.Empty);
	}
	
	#endregion

	#region Set MyUser

	/// <summary>
	/// Copies every field of primaryUser into the static myUser; secondaryUser supplies only level
	/// scores, which MergeUserLevels unions with the primary winning. Passing the same user twice,
	/// as the device paths do, just applies that user. Each call also sets FBProfileImage to a
	/// random avatar and clears FBName, replacing any profile set earlier.
	/// </summary>
	public static void SetMyUserClass(User primaryUser, User secondaryUser)
    {
        myUser.FBID = primaryUser.FBID;
		myUser.GoogleServiceID = primaryUser.GoogleServiceID;
		
		myUser.SetUserLives(primaryUser.Lives);
		myUser.SetUserArenaLives(primaryUser.ArenaLives);

		myUser.Gold = primaryUser.Gold;
		myUser.PurpleStars = primaryUser.PurpleStars;
		myUser.Boosters = primaryUser.Boosters;
		myUser.SuperBalls = primaryUser.SuperBalls;
		myUser.LastSaveTime = primaryUser.LastSaveTime;
		myUser.Last5LivesTime = primaryUser.Last5LivesTime;
		myUser.Last5ArenaLivesTime = primaryUser.Last5ArenaLivesTime;
		// The only field built from both users; MergeUserLevels decides the level range and which
		// score wins.
		myUser.LevelsScores =          MergeUserLevels(primaryUser.LevelsScores, secondaryUser.LevelsScores);
        myUser.LevelChanged = primaryUser.LevelChanged;
        myUser.LevelPurpleStar = primaryUser.LevelPurpleStar;
		myUser.DailyPrizeCounter = primaryUser.DailyPrizeCounter;
		myUser.DailyPrizeLastDate = primaryUser.DailyPrizeLastDate;
		myUser.RateItLastDate = primaryUser.RateItLastDate;
		myUser.ListOfReceivedMessages = primaryUser.ListOfReceivedMessages;
		// SoundMusicSettings holds sound at index 0 and music at index 1, the order
		// GetCurrentLoadedUser packs; an array shorter than two throws here.
		myUser.SoundSettings = primaryUser.SoundMusicSettings[0];
		myUser.MusicSettings = primaryUser.SoundMusicSettings[1];
        myUser.TutorialWatched = primaryUser.TutorialWatched;
		myUser.GoldPurchased = primaryUser.GoldPurchased;

		myUser.DaysPlayedRowCounter = primaryUser.DaysPlayedRowCounter;
		myUser.DaysPlayedRowLastDate = primaryUser.DaysPlayedRowLastDate;
		myUser.GateStartDate = primaryUser.GateStartDate;
		myUser.GatesPassed = primaryUser.GatesPassed;
		
		myUser.LastLevelFailCounter = primaryUser.LastLevelFailCounter;
		myUser.LastArenaLevelFailCounter = primaryUser.LastArenaLevelFailCounter;
		myUser.LevelFailCounter = primaryUser.LevelFailCounter;

		myUser.bannedFriendsSendLives = primaryUser.BannedFreindsSendLives;
		myUser.levelFailPassHistoryByLvl = primaryUser.LevelFailPassHistory;

		// User keeps these end times as text while myUser keeps DateTime; Convert.ToDateTime
		// parses in the current culture, gives DateTime.MinValue for null and throws on unparsable
		// text.
		myUser.InfinityLivesPlayTimeEnd = Convert.ToDateTime(primaryUser.InfinityLivesPlayTimeEnd);
		myUser.InfinityArenaLivesPlayTimeEnd = Convert.ToDateTime(primaryUser.InfinityArenaLivesPlayTimeEnd);

		myUser.MyQuests = primaryUser.MyQuests;
        myUser.QuestsVersion = primaryUser.QuestsVersion;

        myUser.userModel = primaryUser.ModelData;

        myUser.SetBeginnerInfinityLifesState(primaryUser.BeginnerInfinityLifesState);
        myUser.TreasureChests = primaryUser.TreasureChests;

        myUser.InitialOfferShowCounter = primaryUser.InitialOfferShowCounter;
        myUser.InstalledVersion = primaryUser.InstalledVersion;
        myUser.InitialFirstTimeUnder6 = primaryUser.InitialFirstTimeUnder6;
        myUser.questsOnHold = primaryUser.questsOnHold;
        myUser.arena = primaryUser.arena;

		myUser.privacyPolicyAccepted = primaryUser.privacyPolicyAccepted;

		myUser.wheelOfFortune = primaryUser.wheelOfFortune;
		myUser.starsCollected = primaryUser.starsCollected;
		//piggy bank
		myUser.PiggyProgress = primaryUser.piggyProgress;
		myUser.PiggyState = primaryUser.piggyState;
		myUser.PiggyTimer = primaryUser.piggyTimer;
		myUser.PiggyLevelActivated = primaryUser.piggyLevelActivated;
		//pumpkin
		myUser.PumpkinCounter = primaryUser.pumpkinCounter;
		myUser.PumpkinTimerStart = primaryUser.pumpkinTimerStart;
		myUser.PumpkinAdWatched = primaryUser.pumpkinAdWatched;

		myUser.FBProfileImage = SingletoneFacebook.fbInstance.GetRandomAvatarImage();
		myUser.FBName = string.Empty;
    }

    /// <summary>
    /// Also used for SuperBalls. Converts each parsed JSON number in order with Convert.ToInt32; an
    /// empty list gives an empty array.
    /// </summary>
    private static int[] GetBoostersFromJSON(List<object> tempList)
    {
        int[] boosters = new int[tempList.Count];
        for (int i = 0; i < tempList.Count; i++)
            boosters[i] = Convert.ToInt32(tempList[i]);
        return boosters;
    }

    /// <summary>
    /// JSON object keys are always strings, so level numbers come back as text and are parsed here:
    /// {"3": 1200} becomes 3 → 1200. A key that is not a number throws.
    /// </summary>
    private static Dictionary<int, int> GetUserLevelsFromJSON(Dictionary<string, object> tempList)
    {
        Dictionary<int, int> levels = new Dictionary<int, int>();
        foreach (KeyValuePair<string, object> entry in tempList)
            levels.Add(Convert.ToInt32(entry.Key), Convert.ToInt32(entry.Value));
        return levels;
    }
	/// <summary>
	/// Keeps the saved order and converts each entry to int.
	/// </summary>
	private static List<int> GetUserPurpleStarFromJSON(List<object> tempList)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < tempList.Count; i++)
		{
			list.Add(Convert.ToInt32(tempList[i]));
		}
		return list;
	}
    /// <summary>
    /// Keys are parsed to int and values kept as their text.
    /// </summary>
    private static Dictionary<int, string> GetQuestsOnHoldFromJSON(Dictionary<string, object> tempList)
    {
        Dictionary<int, string> questsOnHold = new Dictionary<int, string>();
        foreach (KeyValuePair<string, object> entry in tempList)
            questsOnHold.Add(Convert.ToInt32(entry.Key), entry.Value.ToString());
        return questsOnHold;
    }

    /// <summary>
    /// Each entry must be an object holding messageType, messageSender, messageDay and
    /// messageDescription; an absent key throws KeyNotFoundException and a non-object entry throws
    /// InvalidCastException.
    /// </summary>
    private static List<Message> GetMessagesFromJSON(List<object> tempList)
    {
        var messages = new List<Message>();
        for (int i = 0; i < tempList.Count; i++)
        {
            Dictionary<string, object> messageData = (Dictionary<string, object>)tempList[i];
            messages.Add(new Message(Convert.ToString(messageData["messageType"]), Convert.ToString(messageData["messageSender"]), Convert.ToString(messageData["messageDay"]), Convert.ToString(messageData["messageDescription"])));
        }
        return messages;
    }
    
    private static bool[] GetFXSettingsFromJSON(List<object> tempList)
    {
        // Always returns two flags that start false: with one saved entry only sound is set and
        // music stays false, and more than two entries throw IndexOutOfRangeException.
        bool[] fx = new bool[2]; //[0]-sound;[1]-music
        for (int i = 0; i < tempList.Count; i++)
            fx[i] = Convert.ToBoolean(tempList[i]);
        return fx;
    }

    /// <summary>
    /// Keys are parsed to int and values to bool.
    /// </summary>
    private static Dictionary<int, bool> GetTutorialFromJSON(Dictionary<string, object> tempList)
    {
        Dictionary<int, bool> tutorial = new Dictionary<int, bool>();
        foreach (KeyValuePair<string, object> entry in tempList)
            tutorial.Add(Convert.ToInt32(entry.Key), Convert.ToBoolean(entry.Value));
        return tutorial;
    }

    /// <summary>
    /// Converts each message to its dictionary form for JSON; the list must not be null, since its
    /// Count is logged first.
    /// </summary>
    public static List<Dictionary<string, string>> GetListMessageInString(List<Message> list)
    {
        CylevexDebug.Log("TRACE GetListMessageInString");
        CylevexDebug.Log("TRACE GetListMessageInString list.Count = " + list.Count);
        List<Dictionary<string, string>> returnList = new List<Dictionary<string, string>>();
        for (int i = 0; i < list.Count; i++)
        {
            returnList.Add(list[i].ConvertMessageToDict());
        }
        return returnList;
    }

    public static List<bool> GetGatesPassedFromJSON(List<object> tempList)
    {
        List<bool> gates = new List<bool>();
        for (int i = 0; i < tempList.Count; i++)
            gates.Add(Convert.ToBoolean(tempList[i]));
        return gates;
    }

    /// <summary>
    /// Both keys and values are kept as text.
    /// </summary>
    public static Dictionary<string, string> GetUserBannedSendLivesFromJSON(Dictionary<string, object> tempList)
    {
        Dictionary<string, string> bannedFriendsList = new Dictionary<string, string>();
        foreach (KeyValuePair<string, object> entry in tempList)
            bannedFriendsList.Add(Convert.ToString(entry.Key), Convert.ToString(entry.Value));
        return bannedFriendsList;
    }

    /// <summary>
    /// Values are read as double and narrowed to float, so fractional history values survive the
    /// JSON round trip.
    /// </summary>
    public static Dictionary<int, float> GetUserLevelHistoryFromJSON(Dictionary<string, object> tempList)
    {
        Dictionary<int, float> levelFailPassHistory = new Dictionary<int, float>();
        foreach (KeyValuePair<string, object> entry in tempList)
        {
            levelFailPassHistory.Add(Convert.ToInt32(entry.Key), (float)Convert.ToDouble(entry.Value));
        }
        return levelFailPassHistory;
    }

    /// <summary>
    /// Same content as GetListQuestsInObj but typed as a list of dictionaries; this one feeds the
    /// JSON writer.
    /// </summary>
    public static List<Dictionary<string, object>> GetListQuestsInString(List<Quest> list)
    {
        List<Dictionary<string, object>> returnList = new List<Dictionary<string, object>>();
        for (int i = 0; i < list.Count; i++)
            returnList.Add(list[i].ConvertQuestToDict());
        return returnList;
    }

	/// <summary>
	/// Non-arena chest form: the chest list is stored as one string holding a JSON fragment,
	/// "Chests":[...], not as a nested array. GetTreasuresFromJSON wraps that string in braces and
	/// parses it again, so the fragment's text and key must stay in step with that reader.
	/// </summary>
	public static Dictionary<string, object> GetTreasuresInString(TreasureChests treasureChests)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("Version", treasureChests.version);
		
        dictionary.Add("StartDate", treasureChests.startDate);
        dictionary.Add("EndDate", treasureChests.endDate);
		
		dictionary.Add("DurationInMinutes", treasureChests.durationInMinutes);

		dictionary.Add("State", Convert.ToInt32(treasureChests.state));

        // Joins each chest's toString with commas and no trailing comma: chests a, b, c give
        // a,b,c, and an empty list gives [] inside the fragment.
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < treasureChests.chests.Count; i++)
        {
			string chestString = treasureChests.chests[i].toString();
            if (i == treasureChests.chests.Count - 1)
                sb.Append(chestString);
            else
                sb.Append(chestString + ",");

        }
		string chests = "\"Chests\":[" + sb.ToString() + "]";
        dictionary.Add("Chests", chests);

        return dictionary;
    }
	/// <summary>
	/// Arena chests are stored as a real list of chest dictionaries, unlike GetTreasuresInString,
	/// and GetArenaTreasuresFromJSON reads them back as a List&lt;object&gt;. StartDate and
	/// DurationInMinutes are written, but that reader does not use them.
	/// </summary>
	public static Dictionary<string, object> GetArenaTreasuresInString(TreasureChests treasureChests)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("Version", treasureChests.version);

        dictionary.Add("EndDate", treasureChests.endDate);
        dictionary.Add("StartDate", treasureChests.startDate);
		dictionary.Add("DurationInMinutes", treasureChests.durationInMinutes);
		dictionary.Add("State", Convert.ToInt32(treasureChests.state));

		// The chests end up in a List<object> because GetArenaFromJSON can receive this dictionary
		// directly from the default path, with no JSON round trip, and casts Chests to
		// List<object>.
		List<object> chestObjects = new List<object>();
		List<Dictionary<string, object>> chests = new List<Dictionary<string, object>>();
		foreach (Chest chest in treasureChests.chests)
		{
			chests.Add(chest.toDictionary());
		}
		foreach (Dictionary<string, object> chestDict in chests)
		{
			chestObjects.Add(chestDict);
		}
        dictionary.Add("Chests", chestObjects);

        return dictionary;
    }

	/// <summary>
	/// Version is stored as int and both reward lists through each reward's toDictionary.
	/// </summary>
	public static Dictionary<string, object> GetDailyPrizeInString(QuateLio.DailyPrize dailyPrize)
    {
        Dictionary<string, object> dailyPrizeDict = new Dictionary<string, object>();
        dailyPrizeDict.Add("Version", Convert.ToInt32(dailyPrize.version));
        dailyPrizeDict.Add("Rewards", ListRewardsToObject(dailyPrize.rewards));
        dailyPrizeDict.Add("VideoRewards", ListRewardsToObject(dailyPrize.videoRewards));
        return dailyPrizeDict;
    }

	/// <summary>
	/// AdAvailable is written as the enum's integer and LastPrizeDate as culture text;
	/// GetWheelOfFortuneFromJSON casts and parses them back.
	/// </summary>
	public static Dictionary<string, object> GetWheelOfFortuneInString(WheelOfFortune wheelOfFortune)
    {
        Dictionary<string, object> wheelOfFortuneDict = new Dictionary<string, object>();
        wheelOfFortuneDict.Add("Version", Convert.ToInt32(wheelOfFortune.version));
        wheelOfFortuneDict.Add("RewardList", ListWheelRewardsToObject(wheelOfFortune.rewardList));
        wheelOfFortuneDict.Add("LastPrizeDate", wheelOfFortune.lastPrizeDate.ToString());
        wheelOfFortuneDict.Add("AdAvailable", Convert.ToInt32(wheelOfFortune.adAvailable));
        return wheelOfFortuneDict;
    }
	/// <summary>
	/// Nested values are built as List&lt;object&gt; and Dictionary&lt;string, object&gt; so that
	/// GetWebDefaultValueForUser can hand this dictionary straight to GetArenaFromJSON. State and
	/// Mode are stored as their enum integers.
	/// </summary>
	public static Dictionary<string, object> GetArenaInString(Arena arena)
	{
		Dictionary<string, object> arenaDict = new Dictionary<string, object>();	
		arenaDict.Add("Version", Convert.ToInt32(arena.version));	
		arenaDict.Add("State", Convert.ToInt32(arena.State));	
		arenaDict.Add("EndDate", arena.endDate);	
		arenaDict.Add("StartDate", arena.startDate);	
		arenaDict.Add("DurationInMinutes", arena.durationInMinutes);	
		arenaDict.Add("Mode", Convert.ToInt32(arena.arenaMode));	
		arenaDict.Add("Levels", ListIntToObject(arena.levels));	
		// Scores become text keys and text values; GetArenaFromJSON parses both back with
		// Convert.ToInt32.
		arenaDict.Add("ArenaScores", DictionaryIntToObject(arena.arenaScores));	
		arenaDict.Add("ArenaChests", GetArenaTreasuresInString(arena.arenaChests)); 	
		return arenaDict;
	}

    public static List<Dictionary<string, object>> ListRewardsToObject(List<QuateLio.Reward> list)
    {
        List<Dictionary<string,object>> returnList = new List<Dictionary<string, object>>();
        foreach (var item in list)
        {
			returnList.Add(item.toDictionary());
        }
        return returnList;
    }
    /// <summary>
    /// Returns List&lt;object&gt;, the type the wheel reader casts RewardList to.
    /// </summary>
    public static List<object> ListWheelRewardsToObject(List<QuateLio.WheelReward> list)
    {
        List<object> returnList = new List<object>();
        foreach (var item in list)
        {
			returnList.Add(item.ToDictionary());
        }
        return returnList;
    }
    /// <summary>
    /// Boxes each int into a List&lt;object&gt;, the type GetArenaFromJSON casts Levels to.
    /// </summary>
    public static List<object> ListIntToObject(List<int> list)
    {
        List<object> returnList = new List<object>();
        foreach (var item in list)
        {
            returnList.Add(item);
        }
        return returnList;
    }

	/// <summary>
	/// Turns {2: 900} into {"2": "900"}; both sides become text.
	/// </summary>
	public static Dictionary<string, object> DictionaryIntToObject(Dictionary<int, int> dic)
	{
		Dictionary<string, object> returnList = new Dictionary<string, object>();
		foreach (var item in dic)
		{
			returnList.Add(item.Key.ToString(), item.Value.ToString());
		}
		return returnList;
	}

    /// <summary>
    /// Falls back to the dictionary of a fresh ModelUserData(0) when conversion throws, for example
    /// when modelData is null.
    /// </summary>
    public static Dictionary<string, string> GetModelDataInString(ModelUserData modelData)
    {
        try
        {
            Dictionary<string, string> modelDataDict = modelData.ConvertModelDataToDict();
            return modelDataDict;
        }
        catch
        {
            return new ModelUserData(0).ConvertModelDataToDict();
        }
    }

    /// <summary>
    /// List&lt;object&gt; form, so the default quests match what parsed JSON holds and
    /// GetQuestsFromJSON reads them the same way.
    /// </summary>
    public static List<object> GetListQuestsInObj(List<Quest> list)
    {
        
        List<object> returnList = new List<object>();
        for (int i = 0; i < list.Count; i++)
            returnList.Add(list[i].ConvertQuestToDict());
        return returnList;
    }

    /// <summary>
    /// Each quest needs all ten keys from QuestText to Completed; an absent one throws, and
    /// FromStringToUser does not catch it.
    /// </summary>
    public static List<Quest> GetQuestsFromJSON(List<object> tempList)
    {
        var quests = new List<Quest>();
        for (int i = 0; i < tempList.Count; i++)
        {
            Dictionary<string, object> questData = (Dictionary<string, object>)tempList[i];
            quests.Add(new Quest(Convert.ToString(questData["QuestText"]), Convert.ToInt32(questData["QuestCount"]), Convert.ToInt32(questData["CompletedCount"]), Convert.ToString(questData["BallType"]), Convert.ToBoolean(questData["Banned"]),
                Convert.ToString(questData["Reward"]), Convert.ToInt32(questData["RewardCount"]), Convert.ToInt32(questData["BoosterType"]), Convert.ToBoolean(questData["IsActive"]), Convert.ToBoolean(questData["Completed"])));
        }
        return quests;
    }

	/// <summary>
	/// Reverses GetTreasuresInString: the Chests value is text like "Chests":[...], so wrapping it
	/// in braces makes a parseable object. An absent StartDate becomes now and an absent
	/// DurationInMinutes 0, which lets saves without those keys load; Version, EndDate, State and
	/// Chests must be present.
	/// </summary>
	public static TreasureChests GetTreasuresFromJSON(Dictionary<string, object> treasureChests)
    {
        int version = Convert.ToInt32(treasureChests["Version"]);
        DateTime startDate = treasureChests.ContainsKey("StartDate") ? Convert.ToDateTime(treasureChests["StartDate"]) : DateTime.Now;
        DateTime endDate = Convert.ToDateTime(treasureChests["EndDate"]);
		int state = Convert.ToInt32(treasureChests["State"]);
		int durationInMinutes = treasureChests.ContainsKey("DurationInMinutes") ? Convert.ToInt32(treasureChests["DurationInMinutes"]) : 0;
		string response = "{" + (treasureChests["Chests"]).ToString() + "}";
        Dictionary<string, object> responseJson = (Dictionary<string, object>)Json.Deserialize(response);
        List<Chest> chests = new List<Chest>();
        foreach (var item in (List<object>)responseJson["Chests"])
        {
            Dictionary<string, object> chestsDict = (Dictionary<string, object>)item;
            Chest chest = new Chest();
            chest = chest.ToChest(chestsDict);
            chests.Add(chest);
        }
		return new TreasureChests(version, startDate, endDate, durationInMinutes, chests, (TreasureChests.State)state);
    }
	/// <summary>
	/// Rewards and VideoRewards must both be present lists of objects; each entry goes through a
	/// fresh Reward's ToReward, and its return value is what gets kept.
	/// </summary>
	public static QuateLio.DailyPrize GetDailyPrizeFromJSON(Dictionary<string, object> dailyPrize)
    {
        int version = Convert.ToInt32(dailyPrize["Version"]);
        List<object> rewards = (List<object>)dailyPrize["Rewards"];
        List<QuateLio.Reward> rewardList = new List<QuateLio.Reward>();
        foreach (var item in rewards)
        {
            QuateLio.Reward reward = new QuateLio.Reward();
            Dictionary<string, object> rewardsDict = (Dictionary<string, object>)item;
            reward = reward.ToReward(rewardsDict);
            rewardList.Add(reward);
        }
        List<object> videoRewards = (List<object>)dailyPrize["VideoRewards"];
        List<QuateLio.Reward> videoRewardList = new List<QuateLio.Reward>();
        foreach (var item in videoRewards)
        {
            QuateLio.Reward reward = new QuateLio.Reward();
            Dictionary<string, object> rewardsDict = (Dictionary<string, object>)item;
            reward = reward.ToReward(rewardsDict);
            videoRewardList.Add(reward);
        }
        return new QuateLio.DailyPrize(version, rewardList, videoRewardList);
    }
	/// <summary>
	/// Version, LastPrizeDate, RewardList and AdAvailable must be present; AdAvailable is cast from
	/// its stored integer back to AdState.
	/// </summary>
	public static WheelOfFortune GetWheelOfFortuneFromJSON(Dictionary<string, object> wheelOfFortune)
    {
        int version = Convert.ToInt32(wheelOfFortune["Version"]);
        DateTime lastPrizeDate = Convert.ToDateTime(wheelOfFortune["LastPrizeDate"]);
        List<object> rewards = (List<object>)wheelOfFortune["RewardList"];
        List<QuateLio.WheelReward> rewardList = new List<QuateLio.WheelReward>();
        foreach (var item in rewards)
        {
            QuateLio.WheelReward reward = new QuateLio.WheelReward();
            Dictionary<string, object> rewardsDict = (Dictionary<string, object>)item;
            reward = reward.ToReward(rewardsDict);
            rewardList.Add(reward);
        }
		QuateLio.AdState adState = (QuateLio.AdState)Convert.ToInt32(wheelOfFortune["AdAvailable"]);
        return new WheelOfFortune(version, rewardList, lastPrizeDate, adState);
    }

	/// <summary>
	/// Reads the list form written by GetArenaTreasuresInString; the start date is set to now and
	/// the duration to 0 whatever was saved.
	/// </summary>
	public static TreasureChests GetArenaTreasuresFromJSON(Dictionary<string, object> treasureChests)
    {
        int version = Convert.ToInt32(treasureChests["Version"]);
        DateTime endDate = Convert.ToDateTime(treasureChests["EndDate"]);
		int state = Convert.ToInt32(treasureChests["State"]);
		string response = (treasureChests["Chests"]).ToString();
		List<object> chestsJson = (List<object>)treasureChests["Chests"];
        List<Chest> chests = new List<Chest>();
		foreach (object v in chestsJson)
        {
			Chest chest = new Chest();
			Dictionary<string, object> chestsDict = (Dictionary<string, object>)v;
			chest = chest.ToChest(chestsDict);
			chests.Add(chest);
		}
		return new TreasureChests(version, DateTime.Now, endDate,  0, chests, (TreasureChests.State)state);
    }
	/// <summary>
	/// Version, State, EndDate, Mode, Levels, ArenaScores and ArenaChests must be present; an
	/// absent StartDate becomes now and an absent DurationInMinutes 0. It accepts parsed JSON or
	/// the dictionary from GetArenaInString, since both use List&lt;object&gt; and string-keyed
	/// dictionaries.
	/// </summary>
	public static Arena GetArenaFromJSON(Dictionary<string, object> arena)
    {

        int version = Convert.ToInt32(arena["Version"]);
		Arena.ArenaState state = (Arena.ArenaState)Convert.ToInt32(arena["State"]);

		DateTime endDate = Convert.ToDateTime(arena["EndDate"]);
        DateTime startDate = arena.ContainsKey("StartDate") ? Convert.ToDateTime(arena["StartDate"]) : DateTime.Now;
		int durationInMinutes = arena.ContainsKey("DurationInMinutes") ? Convert.ToInt32(arena["DurationInMinutes"]) : 0;
		Arena.ArenaMode mode = (Arena.ArenaMode)Convert.ToInt32(arena["Mode"]);
        List<object> levelsJson = (List<object>)arena["Levels"];
        List<int> levels = new List<int>();
        foreach (var item in levelsJson)
        {
            levels.Add(Convert.ToInt32(item));
        }

        Dictionary<string, object> arenaScoresJson = (Dictionary<string, object>)arena["ArenaScores"];
        Dictionary<int, int> arenaScores = new Dictionary<int, int>();
		// Keys and values arrive as text from DictionaryIntToObject and are parsed to ints; each
		// entry is logged.
		foreach(KeyValuePair<string, object> kv in arenaScoresJson)
        {
			CylevexDebug.Log("Key = " + kv.Key);
			CylevexDebug.Log("Value = " + kv.Value);
			int tmpKey = Convert.ToInt32(kv.Key);
			int tmpValue = Convert.ToInt32(kv.Value);
			arenaScores.Add(Convert.ToInt32(kv.Key), Convert.ToInt32(kv.Value));
        }

        Dictionary<string, object> arenaChestsDict = (Dictionary<string, object>)arena["ArenaChests"];
        TreasureChests arenaChests = GetArenaTreasuresFromJSON(arenaChestsDict);

        return Arena.NewArena(version, state, startDate, endDate, durationInMinutes, mode, levels, arenaChests, arenaScores);
    }
    /// <summary>
    /// An absent key, a bad value or a null dictionary falls back to ModelUserData(0) instead of
    /// failing the whole user load.
    /// </summary>
    private static ModelUserData GetModelDataFromJSON(Dictionary<string, object> tempList)
    {
        try
        {
            ModelUserData modelData = new ModelUserData(tempList["Date"].ToString(),
                Convert.ToInt32(tempList["DaysPlayed"]), (float)(Convert.ToDouble(tempList["ModelRes"])), Convert.ToInt32(tempList["BR_FAIL1"]),
                Convert.ToInt32(tempList["BR_FAIL2"]), Convert.ToInt32(tempList["BR_PASS1"]),
                Convert.ToInt32(tempList["BR_PASS2"]), Convert.ToInt32(tempList["BR_SES1"]),
                Convert.ToInt32(tempList["BR_SES2"]), Convert.ToInt32(tempList["BR_REW"]),
                Convert.ToInt32(tempList["BR_REF"]), Convert.ToInt32(tempList["BR_BOOST"]), Convert.ToInt32(tempList["BR_SUPER_BALL"]));

            return modelData;
        }
        catch
        {
            return new ModelUserData(0);
        }
    }

    /// <summary>
    /// Object-valued model dictionary, used as the default when ModelData is absent; it falls back
    /// to ModelUserData(0) on any exception.
    /// </summary>
    public static Dictionary<string, object> GetDictModelDataInObj(ModelUserData modelData)
    {
        try
        {
            Dictionary<string, object> modelDataDict = modelData.ConvertModelDataToDictObj();
            return modelDataDict;
        }
        catch
        {
            return new ModelUserData(0).ConvertModelDataToDictObj();
        }
    }
    
    /// <summary>
    /// Builds one string-keyed dictionary of the user and hands it to MiniJSON. Plain fields go in
    /// as they are, while messages, quests, model data, treasure chests, arena and wheel of fortune
    /// go through their converters first. Key names must match those read in FromStringToUser and
    /// GetWebDefaultValueForUser, spellings such as BannedFreindsSendLives and lowercase
    /// privacyPolicyAccepted included, or the value is lost on load and replaced by a default.
    /// </summary>
    public static string FromUserToString(User user)
    {
        CylevexDebug.Log("TRACE FromUserToString");
        var player = new Dictionary<string, object>();
        player.Add("FBID", user.FBID);
		player.Add("GoogleServiceID", user.GoogleServiceID);

		player.Add("Lives", user.Lives);
		player.Add("ArenaLives", user.ArenaLives);

        player.Add("Gold", user.Gold);
		player.Add("PurpleStars", user.PurpleStars);
        player.Add("Boosters", user.Boosters);
        player.Add("SuperBalls", user.SuperBalls);
        player.Add("LastSaveTime", user.LastSaveTime);
        player.Add("Last5LivesTime", user.Last5LivesTime);
		player.Add("Last5ArenaLivesTime", user.Last5ArenaLivesTime);

        player.Add("LevelsScores", user.LevelsScores);
        player.Add("LevelChanged", user.LevelChanged);
        player.Add("LevelPurpleStar", user.LevelPurpleStar);
        player.Add("DailyPrizeCounter", user.DailyPrizeCounter);
        player.Add("DailyPrizeLastDate", user.DailyPrizeLastDate);
		player.Add("RateItLastDate", user.RateItLastDate);
        player.Add("ListOfReceivedMessages", GetListMessageInString(user.ListOfReceivedMessages));
		player.Add("SoundMusicSettings", user.SoundMusicSettings);
        player.Add("TutorialWatched", user.TutorialWatched);
		player.Add("GoldPurchased", user.GoldPurchased);

		player.Add("DaysPlayedRowCounter", user.DaysPlayedRowCounter);
		player.Add("DaysPlayedRowLastDate", user.DaysPlayedRowLastDate);
		player.Add("GateStartDate", user.GateStartDate);
		player.Add("GatesPassed", user.GatesPassed);

		player.Add("LastLevelFailCounter", user.LastLevelFailCounter);
		player.Add("LastArenaLevelFailCounter", user.LastArenaLevelFailCounter);
		player.Add("LevelFailCounter", user.LevelFailCounter);
		
		player.Add("BannedFreindsSendLives", user.BannedFreindsSendLives);

		player.Add("LevelFailPassHistory", user.LevelFailPassHistory);

		player.Add("InfinityLivesPlayTimeEnd", user.InfinityLivesPlayTimeEnd);
		player.Add("InfinityArenaLivesPlayTimeEnd", user.InfinityArenaLivesPlayTimeEnd);

        player.Add("MyQuests", GetListQuestsInString(user.MyQuests));
        player.Add("QuestsVersion", user.QuestsVersion);

        player.Add("ModelData", GetModelDataInString(user.ModelData));

        player.Add("BeginnerInfinityLifesState", user.BeginnerInfinityLifesState);
        player.Add("TreasureChests", GetTreasuresInString(user.TreasureChests));

        player.Add("InitialOfferShowCounter", user.InitialOfferShowCounter);
        player.Add("InstalledVersion", user.InstalledVersion);
        player.Add("InitialFirstTimeUnder6", user.InitialFirstTimeUnder6);
        player.Add("QuestsOnHold", user.questsOnHold);
        player.Add("Arena", GetArenaInString(user.arena));

		player.Add("privacyPolicyAccepted", user.privacyPolicyAccepted);

		player.Add("WheelOfFortune", GetWheelOfFortuneInString(user.wheelOfFortune));
		player.Add("StarsCollected", user.starsCollected);

		player.Add("PiggyProgress", user.piggyProgress);
		// FromStringToUser reads PiggyState back with a case-insensitive Enum.Parse of its text,
		// which accepts either a member name or a number.
		player.Add("PiggyState", user.piggyState);
		player.Add("PiggyTimer", user.piggyTimer);
		player.Add("PiggyLevelActivated", user.piggyLevelActivated);
		player.Add("PumpkinCounter", user.pumpkinCounter);
		player.Add("PumpkinTimerStart", user.pumpkinTimerStart);
		player.Add("PumpkinAdWatched", user.pumpkinAdWatched);

		string userDataJson = Json.Serialize(player);
		return userDataJson;
	}

    /// <summary>
    /// Parses the stored JSON into a new User; every key passes through GetWebDefaultValueForUser,
    /// so a key absent from older saves gets a default instead of failing. Defaults for lists and
    /// objects are built as List&lt;object&gt; and Dictionary&lt;string, object&gt;, the shapes
    /// MiniJSON returns, so one converter per field handles both. A present but malformed value
    /// still throws, and nothing here catches it.
    /// </summary>
    public static User FromStringToUser(string userStringData)
    {
        User user = new User();
        Dictionary<string, object> userDict = (Dictionary<string, object>)Json.Deserialize(userStringData);
        // The FBID default is the int 0, which ToString turns into "0".
        user.FBID = GetWebDefaultValueForUser("FBID", userDict).ToString();
		user.GoogleServiceID = GetWebDefaultValueForUser("GoogleServiceID", userDict).ToString();

        user.Lives = Convert.ToInt32(GetWebDefaultValueForUser("Lives", userDict));
        user.ArenaLives = Convert.ToInt32(GetWebDefaultValueForUser("ArenaLives", userDict));
		user.Gold = Convert.ToInt32(GetWebDefaultValueForUser("Gold", userDict));
		user.PurpleStars = Convert.ToInt32(GetWebDefaultValueForUser("PurpleStars", userDict));
        user.Boosters = GetBoostersFromJSON((List<object>)GetWebDefaultValueForUser("Boosters", userDict));
        user.SuperBalls = GetBoostersFromJSON((List<object>)GetWebDefaultValueForUser("SuperBalls", userDict));
        // Absent time stamps default to DateTime.MinValue and are kept as its text.
        user.LastSaveTime = GetWebDefaultValueForUser("LastSaveTime", userDict).ToString();
        user.Last5LivesTime = GetWebDefaultValueForUser("Last5LivesTime", userDict).ToString();
		user.Last5ArenaLivesTime = GetWebDefaultValueForUser("Last5ArenaLivesTime", userDict).ToString();

        user.LevelsScores = GetUserLevelsFromJSON((Dictionary<string, object>)GetWebDefaultValueForUser("LevelsScores", userDict));
        user.LevelChanged = GetUserLevelsFromJSON((Dictionary<string, object>)GetWebDefaultValueForUser("LevelChanged", userDict));
        user.LevelPurpleStar = GetUserPurpleStarFromJSON((List<object>)GetWebDefaultValueForUser("LevelPurpleStar", userDict));
        user.DailyPrizeCounter = Convert.ToInt32(GetWebDefaultValueForUser("DailyPrizeCounter", userDict));
        user.DailyPrizeLastDate = GetWebDefaultValueForUser("DailyPrizeLastDate", userDict).ToString();
        user.RateItLastDate = GetWebDefaultValueForUser("RateItLastDate", userDict).ToString();
        user.ListOfReceivedMessages = GetMessagesFromJSON((List<object>)GetWebDefaultValueForUser("ListOfReceivedMessages", userDict));
		user.SoundMusicSettings = GetFXSettingsFromJSON((List<object>)GetWebDefaultValueForUser("SoundMusicSettings", userDict));
        user.TutorialWatched = GetTutorialFromJSON((Dictionary<string, object>)GetWebDefaultValueForUser("TutorialWatched", userDict));
		user.GoldPurchased = Convert.ToInt32(GetWebDefaultValueForUser("GoldPurchased", userDict));

		user.DaysPlayedRowCounter = Convert.ToInt32(GetWebDefaultValueForUser("DaysPlayedRowCounter", userDict));
		user.DaysPlayedRowLastDate = GetWebDefaultValueForUser("DaysPlayedRowLastDate", userDict).ToString();
		user.GateStartDate = GetWebDefaultValueForUser("GateStartDate", userDict).ToString();
		user.GatesPassed = GetGatesPassedFromJSON((List<object>)GetWebDefaultValueForUser("GatesPassed", userDict));

		user.LastLevelFailCounter = Convert.ToInt32(GetWebDefaultValueForUser("LastLevelFailCounter", userDict));
		// LastArenaLevelFailCounter and LevelFailCounter have no case in the default switch, so an
		// absent key yields null, which Convert.ToInt32 turns into 0.
		user.LastArenaLevelFailCounter = Convert.ToInt32(GetWebDefaultValueForUser("LastArenaLevelFailCounter", userDict));
		user.LevelFailCounter = Convert.ToInt32(GetWebDefaultValueForUser("LevelFailCounter", userDict));

		user.BannedFreindsSendLives = GetUserBannedSendLivesFromJSON((Dictionary<string, object>)GetWebDefaultValueForUser("BannedFreindsSendLives", userDict));

		user.LevelFailPassHistory = GetUserLevelHistoryFromJSON((Dictionary<string, object>)GetWebDefaultValueForUser("LevelFailPassHistory", userDict));

		user.InfinityLivesPlayTimeEnd = GetWebDefaultValueForUser("InfinityLivesPlayTimeEnd", userDict).ToString();
		user.InfinityArenaLivesPlayTimeEnd = GetWebDefaultValueForUser("InfinityArenaLivesPlayTimeEnd", userDict).ToString();

		user.MyQuests = GetQuestsFromJSON((List<object>)GetWebDefaultValueForUser("MyQuests", userDict));
        user.QuestsVersion = Convert.ToInt32(GetWebDefaultValueForUser("QuestsVersion", userDict));

		user.ModelData = GetModelDataFromJSON((Dictionary<string, object>)GetWebDefaultValueForUser("ModelData", userDict));

		user.BeginnerInfinityLifesState = Convert.ToInt32(GetWebDefaultValueForUser("BeginnerInfinityLifesState", userDict));
		user.TreasureChests = GetTreasuresFromJSON((Dictionary<string, object>)GetWebDefaultValueForUser("TreasureChests", userDict));

		user.InitialOfferShowCounter = Convert.ToInt32(GetWebDefaultValueForUser("InitialOfferShowCounter", userDict));
		user.InstalledVersion = Convert.ToInt32(GetWebDefaultValueForUser("InstalledVersion", userDict));
		user.InitialFirstTimeUnder6 = Convert.ToBoolean(GetWebDefaultValueForUser("InitialFirstTimeUnder6", userDict));

		user.questsOnHold = GetQuestsOnHoldFromJSON((Dictionary<string, object>)GetWebDefaultValueForUser("QuestsOnHold", userDict));
		user.arena = GetArenaFromJSON((Dictionary<string, object>)GetWebDefaultValueForUser("Arena", userDict));

		user.privacyPolicyAccepted = Convert.ToBoolean(GetWebDefaultValueForUser("privacyPolicyAccepted", userDict));

		user.wheelOfFortune = GetWheelOfFortuneFromJSON((Dictionary<string, object>)GetWebDefaultValueForUser("WheelOfFortune", userDict));
		user.starsCollected = Convert.ToInt32(GetWebDefaultValueForUser("StarsCollected", userDict));

		user.piggyProgress = Convert.ToInt32(GetWebDefaultValueForUser("PiggyProgress", userDict));
		// An absent key defaults to PiggyState.Unavailable; Enum.Parse ignores case and takes a
		// name or a number.
		user.piggyState = (PiggyState)Enum.Parse(typeof(PiggyState), GetWebDefaultValueForUser("PiggyState", userDict).ToString(), true);
		user.piggyTimer = Convert.ToDateTime(GetWebDefaultValueForUser("PiggyTimer", userDict));
		user.piggyLevelActivated = Convert.ToInt32(GetWebDefaultValueForUser("PiggyLevelActivated", userDict));
		user.pumpkinCounter = Convert.ToInt32(GetWebDefaultValueForUser("PumpkinCounter", userDict));
		user.pumpkinTimerStart = Convert.ToDateTime(GetWebDefaultValueForUser("PumpkinTimerStart", userDict));
		user.pumpkinAdWatched = Convert.ToBoolean(GetWebDefaultValueForUser("PumpkinAdWatched", userDict));

		// Arena data at version 55 or lower is swapped for a fresh Arena, and chests at version 49
		// or lower for the default chests, so saves at or below those versions start over for
		// these parts.
		if (user.arena.version <= 55) {
			user.arena = new Arena();
		}
		if(user.TreasureChests.version <= 49) {
			user.TreasureChests = Treasures.GetDefaultTreasureChests();
		}
        return user;
    }

    /// <summary>
    /// Returns the stored value whenever the key exists, even a null one, and otherwise a default
    /// chosen by key. List and object defaults are in parsed-JSON form so the JSON converters
    /// accept them, and a key without a case returns null.
    /// </summary>
    private static object GetWebDefaultValueForUser(string dictKey, Dictionary<string, object> userDict)
    {
        object value = new object();
        if (userDict.ContainsKey(dictKey))
        {
            value = userDict[dictKey];
			return value;
        }
        switch (dictKey)
        {
            case "FBID":
                value = 0;
                break;
			case "GoogleServiceID":
                value = "0";
                break;
            case "Lives":
                value = GameSettings.defaultPlayerLives;
                break;
			case "ArenaLives":
                value = GameSettings.defaultPlayerLives;
                break;
            case "Gold":
                value = GameSettings.defaultPlayerGold;
                break;
			case "PurpleStars":
                value = GameSettings.defaultPlayerPurpleStar;
                break;
            case "Boosters":
                value = GameSettings.webDefaultBoosters;
                break;
            case "SuperBalls":
                value = GameSettings.webDefaultSuperBalls;
                break;
            case "LastSaveTime":
                // Callers call ToString on these time defaults, so an absent stamp is stored as
                // DateTime.MinValue's text.
                value = DateTime.MinValue;
                break;
            case "Last5LivesTime":
                value = DateTime.MinValue;
                break;
			case "Last5ArenaLivesTime":
                value = DateTime.MinValue;
                break;
            case "LevelsScores":
                value = new Dictionary<string, object>();
                break;
            case "LevelChanged":
                value = new Dictionary<string, object>();
                break;
            case "LevelPurpleStar":
                value = new List<object>();
                break;
            case "DailyPrizeCounter":
                value = GameSettings.dailyPrizeCounterDefault;
                break; 
            case "DailyPrizeLastDate":
                value = DateTime.MinValue;
                break; 
            case "RateItLastDate":
                // Defaults to rateItDaysPostponed days before now: with a setting of 3, three days
                // before the load.
                value = DateTime.Now.AddDays(-GameSettings.rateItDaysPostponed);
                break; 
            case "ListOfReceivedMessages":
                value = new List<object>();
                break;
			case "SoundMusicSettings":
                // Sound and music both on by default, in sound-then-music order.
                value = new List<object>() { true, true };
                break;
            case "TutorialWatched":
                value = new Dictionary<string, object>();
                break;
			case "GoldPurchased":
                value = 0;
                break;

			case "DaysPlayedRowCounter":
                value = 1;
                break;
			case "DaysPlayedRowLastDate":
                value = DateTime.MinValue;
                break;
			case "GateStartDate":
                value = DateTime.MinValue;
                break;
			case "GatesPassed":
                value = GameSettings.webDefaultGatesPassed;
                break;

			case "LastLevelFailCounter":
                value = GameSettings.defaultLastLevelFailCounter;
                break;
			
			case "BannedFreindsSendLives":
                value = new Dictionary<string, object>();
                break;

			case "LevelFailPassHistory":
                value = new Dictionary<string, object>();
                break;

			case "InfinityLivesPlayTimeEnd":
                value = DateTime.MinValue;
                break;
			case "InfinityArenaLivesPlayTimeEnd":
                value = DateTime.MinValue;
                break;

			case "MyQuests":
                // Default quests are turned into dictionaries so GetQuestsFromJSON reads them like
                // saved ones.
                value = GetListQuestsInObj(Quests.Instance.setDefaultQuests());
                break;
			case "QuestsVersion":
                value = GameSettings.questDefaultVersioin;
                break;

			case "ModelData":
                value = GetDictModelDataInObj(new ModelUserData(0));
                break;

			case "BeginnerInfinityLifesState":
                value = 0;
                break;

			case "TreasureChests":
                // Default chests in the string-fragment form that GetTreasuresFromJSON expects.
                value = GetTreasuresInString(Treasures.GetDefaultTreasureChests());
                break;

			case "InitialOfferShowCounter":
                value = 0;
                break;
			case "InstalledVersion":
                value = 0;
                break;
			case "InitialFirstTimeUnder6":
                value = false;
                break;
            case "QuestsOnHold":
                value = new Dictionary<string, object>();
                break;
            case "Arena":
                value = GetArenaInString(new Arena());
                break;
            case "DailyPrize":
                value = GetDailyPrizeInString(myUser.GetDailyPrize());
                break;
			case "privacyPolicyAccepted":
                value = false;
                break;
			case "WheelOfFortune":
                value = GetWheelOfFortuneInString(WheelOfFortune.GetDefaultWheelOfFortune());
                break;
			case "StarsCollected":
                value = 0;
                break;
			case "PiggyProgress":
                value = 0;
                break;
			case "PiggyState":
			// An enum value here; FromStringToUser parses its text back into PiggyState.
			value = PiggyState.Unavailable;
			break;

			case "PiggyTimer":
                value = DateTime.MinValue;
                break;
			case "PiggyLevelActivated":
                value = 0;
                break;
			case "PumpkinCounter":
                value = 0;
                break;
			case "PumpkinTimerStart":
                // PumpkinTimerStart defaults to DateTime.MaxValue, unlike the other times, which
                // default to MinValue.
                value = DateTime.MaxValue;
                break;
			case "PumpkinAdWatched":
                value = false;
                break;

			default:
                value = null;
                break;
        }
        return value;
    }

	#endregion

	#endregion

    #region Pomocne
    /// <summary>
    /// Snapshots myUser into a User through the same constructor MergeUserFromBinaryAndDB uses, so
    /// argument order must match it. Lives come from the getters, sound and music are packed as
    /// {sound, music}, and the infinity end times are turned into text.
    /// </summary>
    public User GetCurrentLoadedUser()
    {
        User tempUser = new User(
            myUser.FBID, myUser.GoogleServiceID,
            myUser.GetLives(), myUser.GetArenaLives(), myUser.Gold, myUser.PurpleStars, myUser.Boosters, myUser.SuperBalls, myUser.LastSaveTime, myUser.Last5LivesTime, myUser.Last5ArenaLivesTime,
            myUser.LevelsScores, myUser.LevelChanged, myUser.LevelPurpleStar, myUser.DailyPrizeCounter, myUser.DailyPrizeLastDate, myUser.RateItLastDate, myUser.ListOfReceivedMessages,
			new bool[] { myUser.SoundSettings, myUser.MusicSettings },
			myUser.TutorialWatched, myUser.GoldPurchased,
			myUser.DaysPlayedRowCounter, myUser.DaysPlayedRowLastDate, myUser.GateStartDate, myUser.GatesPassed,
			myUser.LastLevelFailCounter, myUser.LastArenaLevelFailCounter, myUser.LevelFailCounter,
			myUser.bannedFriendsSendLives, myUser.levelFailPassHistoryByLvl, myUser.InfinityLivesPlayTimeEnd.ToString(), myUser.InfinityArenaLivesPlayTimeEnd.ToString(),
            myUser.MyQuests, myUser.QuestsVersion, myUser.userModel, myUser.BeginnerInfinityLifesState, myUser.TreasureChests,
			myUser.InitialOfferShowCounter, myUser.InstalledVersion, myUser.InitialFirstTimeUnder6,
			myUser.questsOnHold, myUser.arena, myUser.privacyPolicyAccepted, myUser.wheelOfFortune, myUser.starsCollected,
			myUser.PiggyProgress, myUser.PiggyState, myUser.PiggyTimer, myUser.PiggyLevelActivated,
			myUser.PumpkinCounter, myUser.PumpkinTimerStart, myUser.PumpkinAdWatched
        );
        return tempUser;
    }
	
	/// <summary>
	/// Reports Android on every call; in this class only the save log line uses it.
	/// </summary>
	public string GetPlayingPlatform()
	{
		return "Android";
	}

	/// <summary>
	/// Unions level scores from two sources over keys 1 up to the larger highest key, capped at
	/// MetaData.GetNumberOfAllLevels. Where both hold a level the primary score wins, even if
	/// lower. Example: primary {1:100, 2:200} and secondary {1:50, 3:300} give range 1 to 3 and
	/// result {1:100, 2:200, 3:300}; with only 2 levels in the game it stops at {1:100, 2:200}.
	/// </summary>
	private static Dictionary<int, int> MergeUserLevels(Dictionary<int, int> primaryUserLevels, Dictionary<int, int> secondaryUserLevels)
	{
		Dictionary<int, int> tempDict = new Dictionary<int, int>();
		int maxLevelCount = 0;
		bool keyFound = false;
		bool secondaryKeyFound = false;

		int results = -1;
		int secondaryResults = -1;

		int primaryMax = 0;
		int secondaryMax = 0;

		if(primaryUserLevels.Count != 0)
		{
			// Sorting by key yields the highest level number, not the count: keys {1, 2, 5} give
			// 5.
			var sortedDict = from entry in primaryUserLevels orderby entry.Key ascending select entry;
			primaryMax = sortedDict.Last().Key;
		}
		
		if(secondaryUserLevels.Count != 0)
		{
			var sortedDict = from entry in secondaryUserLevels orderby entry.Key ascending select entry;
			secondaryMax = sortedDict.Last().Key;
		}
		
		if(primaryMax > secondaryMax)
		{
			maxLevelCount = primaryMax;
		}else
        {
			maxLevelCount = secondaryMax;
		}
		
		// Keeps scores for levels beyond the game's level count out of the result.
		if(maxLevelCount > MetaData.GetNumberOfAllLevels()) maxLevelCount = MetaData.GetNumberOfAllLevels();

		for (int i = 0; i < maxLevelCount; ++i)
		{
			keyFound = primaryUserLevels.TryGetValue(i+1, out results);
			secondaryKeyFound = secondaryUserLevels.TryGetValue(i+1, out secondaryResults);

			if(keyFound == true || secondaryKeyFound == true)
			{
				if (keyFound == false) {
					tempDict.Add(i + 1, secondaryResults);
				}else if (secondaryKeyFound == false) {
					tempDict.Add(i + 1, results);
				}else 
				{
					tempDict.Add(i + 1, results);
				}
			} else
            {
				// A level held by neither side gets this fixed value, a report to the server, and
				// the loop ends there, so later levels are left out: primary {1:10, 3:30} with an
				// empty secondary gives key 1 with 10 and key 2 with this value.
				tempDict.Add(i + 1, 59640); //OMG bug
				SingletoneDBWebService.Instance.SendExceptionData("MergeUserFromBinaryAndDB - There is something realy goes wrong. there are no data for level " + (i + 1), 0);
				break;
			}
		}
		return tempDict;

	}

    #region Old loading
    /// <summary>
    /// Reads the older save, a BinaryFormatter dictionary in savedData.gd under the persistent data
    /// path. A file that fails to open, deserialize or convert gives the default user and a server
    /// report; no file gives the default user and writes it to PlayerPrefs, so later loads use the
    /// JSON path.
    /// </summary>
    private static User OldLoadingDataFromDevice()
    {
        CylevexDebug.Log("old load device");
        User user = new User();
        if (File.Exists(Application.persistentDataPath + "/savedData.gd"))
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                FileStream loadFile = File.Open(Application.persistentDataPath + "/savedData.gd", FileMode.Open);
                Dictionary<string, object> userDict = (Dictionary<string, object>)bf.Deserialize(loadFile);
                user = FromDictionaryToUser(userDict);
                loadFile.Close();
            }
            catch
            {
                CylevexDebug.LogWarning("User data saving corrupted!");
				SingletoneDBWebService.Instance.SendExceptionData("User data saving corrupted!", 0);
                user = User.ReturnDefaultUser();
            }
        }
        else
        {
            CylevexDebug.LogWarning("user is empty");
            CylevexDebug.Log("TRACE OldLoadingDataFromDevice");
            user = User.ReturnDefaultUser();
            SaveUserDataOnDevice(user);
        }
        return user;
    }

    #region user data save/load on device
    /// <summary>
    /// Converts the old binary dictionary, whose values were stored with their real types, by
    /// direct casts; a value of another type throws InvalidCastException, which
    /// OldLoadingDataFromDevice catches. Arena, WheelOfFortune and StarsCollected are read with the
    /// JSON-path defaults and parsers instead.
    /// </summary>
    public static User FromDictionaryToUser(Dictionary<string, object> userDict)
    {
        string FBID = GetDefaultValueForUser("FBID", userDict).ToString();
		string googleServiceID = GetDefaultValueForUser("GoogleServiceID", userDict).ToString();

        // An (int) cast unboxes only a stored int; a value boxed as any other numeric type throws.
        int Lives = (int)GetDefaultValueForUser("Lives", userDict);
		int ArenaLives = (int)GetDefaultValueForUser("ArenaLives", userDict);
		int Gold = (int)GetDefaultValueForUser("Gold", userDict);
		int PurpleStars = (int)GetDefaultValueForUser("PurpleStars", userDict);
        int[] Boosters = (int[])GetDefaultValueForUser("Boosters", userDict);
        int[] SuperBalls = (int[])GetDefaultValueForUser("SuperBalls", userDict);
        string LastSaveTime = GetDefaultValueForUser("LastSaveTime", userDict).ToString();
		string Last5LivesTime = GetDefaultValueForUser("Last5LivesTime", userDict).ToString();
		string Last5ArenaLivesTime = GetDefaultValueForUser("Last5ArenaLivesTime", userDict).ToString();

        Dictionary<int, int> LevelsScores = (Dictionary<int, int>)GetDefaultValueForUser("LevelsScores", userDict);
        Dictionary<int, int> LevelChanged = (Dictionary<int, int>)GetDefaultValueForUser("LevelChanged", userDict);
        List<int> LevelPurpleStar = (List<int>)GetDefaultValueForUser("LevelPurpleStar", userDict);
        int DailyPrizeCounter = (int)GetDefaultValueForUser("DailyPrizeCounter", userDict);
        string DailyPrizeLastDate = GetDefaultValueForUser("DailyPrizeLastDate", userDict).ToString();
        string RateItLastDate = GetDefaultValueForUser("RateItLastDate", userDict).ToString();
        List<Message> ListOfReceivedMessages = (List<Message>)GetDefaultValueForUser("ListOfReceivedMessages", userDict);
		bool[] SoundMusicSettings = (bool[])GetDefaultValueForUser("SoundMusicSettings", userDict);
        Dictionary<int, bool> TutorialWatched = (Dictionary<int, bool>)GetDefaultValueForUser("TutorialWatched", userDict);
		int GoldPurchased = (int)GetDefaultValueForUser("GoldPurchased", userDict);
		
		int DaysPlayedRowCounter = (int)GetDefaultValueForUser("DaysPlayedRowCounter", userDict);
		string DaysPlayedRowLastDate = GetDefaultValueForUser("DaysPlayedRowLastDate", userDict).ToString();
		string GateStartDate = GetDefaultValueForUser("GateStartDate", userDict).ToString();
		List<bool> GatesPassed = (List<bool>)GetDefaultValueForUser("GatesPassed", userDict);

		int LastLevelFailCounter = (int)GetDefaultValueForUser("LastLevelFailCounter", userDict);
		int LastArenaLevelFailCounter = (int)GetDefaultValueForUser("LastArenaLevelFailCounter", userDict);
		int LevelFailCounter = (int)GetDefaultValueForUser("LevelFailCounter", userDict);

		Dictionary<string, string> bannedFriendsSendLives = (Dictionary<string, string>)GetDefaultValueForUser("BannedFreindsSendLives", userDict);

		Dictionary<int, float> levelFailPassHistoryByLvl = (Dictionary<int, float>)GetDefaultValueForUser("LevelFailPassHistory", userDict);

		string InfinityLivesPlayTimeEnd = GetDefaultValueForUser("InfinityLivesPlayTimeEnd", userDict).ToString();
		string InfinityArenaLivesPlayTimeEnd = GetDefaultValueForUser("InfinityArenaLivesPlayTimeEnd", userDict).ToString();

		List<Quest> MyQuests = (List<Quest>)GetDefaultValueForUser("MyQuests", userDict);
        int QuestsVersion = (int)GetDefaultValueForUser("QuestsVersion", userDict);

        // ModelData is parsed as a string-keyed dictionary; a wrong shape falls back to
        // ModelUserData(0) inside GetModelDataFromJSON.
        ModelUserData userModel = GetModelDataFromJSON((Dictionary<string, object>)GetDefaultValueForUser("ModelData", userDict));

        int BeginnerInfinityLifesState = (int)GetDefaultValueForUser("BeginnerInfinityLifesState", userDict);
        // The default here is a TreasureChests object, not the string form the JSON path uses,
        // because the value is cast directly.
        TreasureChests TreasureChests = (TreasureChests)GetDefaultValueForUser("TreasureChests", userDict);

        int InitialOfferShowCounter = (int)GetDefaultValueForUser("InitialOfferShowCounter", userDict);
        int InstalledVersion = (int)GetDefaultValueForUser("InstalledVersion", userDict);
        bool InitialFirstTimeUnder6 = (bool)GetDefaultValueForUser("InitialFirstTimeUnder6", userDict);

        // Read without the default helper, whose QuestsOnHold default is a Dictionary<string,
        // object> that this cast would reject.
        Dictionary<int, string> QuestsOnHold = userDict.ContainsKey("QuestsOnHold") ? (Dictionary<int, string>)userDict["QuestsOnHold"] : new Dictionary<int, string>();
        // Uses the JSON-path helper so an absent Arena becomes the GetArenaInString form, which
        // GetArenaFromJSON parses.
        Arena arena = GetArenaFromJSON((Dictionary<string, object>)GetWebDefaultValueForUser("Arena", userDict));

		bool privacyPolicyAccepted = (bool) GetDefaultValueForUser("privacyPolicyAccepted", userDict);
		WheelOfFortune wheelOfFortune = GetWheelOfFortuneFromJSON((Dictionary<string, object>) GetWebDefaultValueForUser("WheelOfFortune", userDict));
		int starsCollected = Convert.ToInt32(GetWebDefaultValueForUser("StarsCollected", userDict));
		//piggy bank i pumpkin
		int piggyProgress = Convert.ToInt32(GetDefaultValueForUser("PiggyProgress", userDict));
		// An absent PiggyState defaults to the number 0, which Enum.Parse reads as the member with
		// value 0.
		PiggyState piggyState = (PiggyState) Enum.Parse(typeof(PiggyState), GetDefaultValueForUser("PiggyState", userDict).ToString(), true);
		DateTime piggyTimer = Convert.ToDateTime(GetDefaultValueForUser("PiggyTimer", userDict));
		int piggyLevelActivated = Convert.ToInt32(GetDefaultValueForUser("PiggyLevelActivated", userDict));
		int pumpkinCounter = Convert.ToInt32(GetDefaultValueForUser("PumpkinCounter", userDict));
		DateTime pumpkinTimerStart = Convert.ToDateTime(GetDefaultValueForUser("PumpkinTimerStart", userDict));
		// PumpkinAdWatched has no case in this helper's switch, so an absent key yields null and
		// Convert.ToBoolean gives false.
		bool pumpkinAdWatched = Convert.ToBoolean(GetDefaultValueForUser("PumpkinAdWatched", userDict));

		User usr = new User() { 
			FBID = FBID, GoogleServiceID = googleServiceID, 
			Lives = Lives,  ArenaLives = ArenaLives, Gold = Gold, PurpleStars = PurpleStars, 
			Boosters = Boosters, SuperBalls = SuperBalls, 
			LastSaveTime = LastSaveTime, Last5LivesTime = Last5LivesTime, Last5ArenaLivesTime = Last5ArenaLivesTime,
			LevelsScores = LevelsScores, LevelChanged = LevelChanged, LevelPurpleStar = LevelPurpleStar, 
			DailyPrizeCounter = DailyPrizeCounter, DailyPrizeLastDate = DailyPrizeLastDate, 
			RateItLastDate = RateItLastDate, ListOfReceivedMessages = ListOfReceivedMessages,
			SoundMusicSettings = SoundMusicSettings,
			TutorialWatched = TutorialWatched, GoldPurchased = GoldPurchased, 
			DaysPlayedRowCounter = DaysPlayedRowCounter, DaysPlayedRowLastDate = DaysPlayedRowLastDate,
			GateStartDate = GateStartDate,
			GatesPassed = GatesPassed, LastLevelFailCounter = LastLevelFailCounter, LastArenaLevelFailCounter = LastArenaLevelFailCounter, LevelFailCounter = LevelFailCounter,
			BannedFreindsSendLives = bannedFriendsSendLives,
			LevelFailPassHistory = levelFailPassHistoryByLvl,
			InfinityLivesPlayTimeEnd = InfinityLivesPlayTimeEnd, 
			InfinityArenaLivesPlayTimeEnd = InfinityArenaLivesPlayTimeEnd,
			MyQuests = MyQuests, QuestsVersion = QuestsVersion, 
			ModelData = userModel, BeginnerInfinityLifesState = BeginnerInfinityLifesState,
			TreasureChests = TreasureChests, 
			InitialOfferShowCounter = InitialOfferShowCounter, 
			InstalledVersion = InstalledVersion, InitialFirstTimeUnder6 = InitialFirstTimeUnder6,
			questsOnHold = QuestsOnHold,
			arena = arena,
			privacyPolicyAccepted = privacyPolicyAccepted,
			wheelOfFortune = wheelOfFortune,
			starsCollected = starsCollected,
			piggyProgress = piggyProgress,
			piggyState = piggyState,
			piggyTimer = piggyTimer,
			piggyLevelActivated = piggyLevelActivated,
			pumpkinCounter = pumpkinCounter,
			pumpkinTimerStart = pumpkinTimerStart,
			pumpkinAdWatched = pumpkinAdWatched
		};
		return usr;
    }
    #endregion
    
    /// <summary>
    /// Old-format counterpart of GetWebDefaultValueForUser: defaults come with the concrete types
    /// FromDictionaryToUser casts to, such as Dictionary&lt;int, int&gt; and bool[], rather than
    /// parsed-JSON shapes. ModelData, Arena and WheelOfFortune defaults stay in dictionary form
    /// because their readers parse dictionaries.
    /// </summary>
    private static object GetDefaultValueForUser(string dictKey, Dictionary<string, object> userDict)
    {
        object value = new object();
        if (userDict.ContainsKey(dictKey))
        {
            value = userDict[dictKey];
            return value;
        }
        switch (dictKey)
        {
            case "FBID":
                value = 0;
                break;
			case "GoogleServiceID":
                value = "0";
                break;
            case "Lives":
                value = GameSettings.defaultPlayerLives;
                break;
			case "ArenaLives":
                value = GameSettings.defaultPlayerLives;
                break;
            case "Gold":
                value = GameSettings.defaultPlayerGold;
                break;
			 case "PurpleStars":
                value = GameSettings.defaultPlayerPurpleStar;
                break;
            case "Boosters":
                value = GameSettings.defaultBoosters;
                break;
            case "SuperBalls":
                value = GameSettings.defaultSuperBalls;
                break;
            case "LastSaveTime":
                value = DateTime.MinValue;
                break;
            case "Last5LivesTime":
                value = DateTime.MinValue;
                break;
			case "Last5ArenaLivesTime":
                value = DateTime.MinValue;
                break;
            case "LevelsScores":
                value = new Dictionary<int, int>();
                break;
            case "LevelChanged":
                value = new Dictionary<int, int>();
                break;
            case "LevelPurpleStar":
                value = new List<int>();
                break;
            case "DailyPrizeCounter":
                value = GameSettings.dailyPrizeCounterDefault;
                break; 
            case "DailyPrizeLastDate":
                value = DateTime.MinValue;
                break; 
            case "RateItLastDate":
                value = DateTime.Now.AddDays(-GameSettings.rateItDaysPostponed);
                break; 
            case "ListOfReceivedMessages":
                value = new List<Message>();
                break;
			case "SoundMusicSettings":
                value = new bool[] { true, true };
                break;
            case "TutorialWatched":
                value = new Dictionary<int, bool>();
                break;
			case "GoldPurchased":
                value = 0;
                break;
			
			case "DaysPlayedRowCounter":
                value = 1;
                break;
			case "DaysPlayedRowLastDate":
                value = DateTime.MinValue;
                break;
			case "GateStartDate":
                value = DateTime.MinValue;
                break;
			case "GatesPassed":
                value = GameSettings.defaultGatesPassed;
                break;

			case "LastLevelFailCounter":
                value = GameSettings.defaultLastLevelFailCounter;
                break;

			case "LastArenaLevelFailCounter":
                value = 0;
                break;
			case "LevelFailCounter":
                value = 0;
                break;

			case "BannedFreindsSendLives":
                value = new Dictionary<string, string>();
                break;

			case "LevelFailPassHistory":
                value = new Dictionary<int, float>();
                break;
			
			case "InfinityLivesPlayTimeEnd":
                value = DateTime.MinValue;
                break;
			case "InfinityArenaLivesPlayTimeEnd":
                value = DateTime.MinValue;
                break;

			case "MyQuests":
                value = Quests.Instance.setDefaultQuests();
                break;
			case "QuestsVersion":
                value = GameSettings.questDefaultVersioin;
                break;

			case "ModelData":
                value = GetDictModelDataInObj(new ModelUserData(0));
                break;

			case "BeginnerInfinityLifesState":
                value = 0;
                break;
			case "TreasureChests":
                value = Treasures.GetDefaultTreasureChests();
                break;

			case "InitialOfferShowCounter":
                value = 0;
                break;
			case "InstalledVersion":
                value = 0;
                break;
			case "InitialFirstTimeUnder6":
                value = false;
                break;
            case "QuestsOnHold":
                value = new Dictionary<string, object>();
                break;
            case "Arena":
                value = GetArenaInString(new Arena());
                break;
            case "DailyPrize":
                value = GetDailyPrizeInString(myUser.GetDailyPrize());
                break;
			case "privacyPolicyAccepted":
                value = false;
                break;
			case "WheelOfFortune":
                value = GetWheelOfFortuneInString(WheelOfFortune.GetDefaultWheelOfFortune());
				break;
			case "StarsCollected":
                value = 0;
                break;
			case "PiggyProgress":
                value = 0;
                break;
			case "PiggyState":
				value = 0;
				break;
			case "PiggyTimer":
                value = DateTime.MinValue;
                break;
			case "PiggyLevelActivated":
                value = 0;
                break;
			case "PumpkinCounter":
                value = 0;
                break;
			case "PumpkinTimerStart":
                value = DateTime.MaxValue;
                break;
			default:
                value = null;
                break;
        }
        return value;
    }

    #endregion
    #endregion

    #region za Debug

    /// <summary>
    /// Editor-side save: stamps LastSaveTime and writes the snapshot to PlayerPrefs, with no server
    /// call.
    /// </summary>
    public static void SaveUserDataDebug(string logActionDescription, bool saveOnlyOnDevice = false)
    {
        myUser.LastSaveTime = DateTime.Now.ToString();
        User tempUser = Instance.GetCurrentLoadedUser();
        SaveUserDataOnDevice(tempUser);
    }
    
    /// <summary>
    /// Editor load: deletes the stored JSON first, so LoadUserFromDevice takes the old binary path
    /// or the defaults, then overwrites myUser with fixed test values (1000 levels scored 8000, 150
    /// gold, sound and music off) and saves.
    /// </summary>
    public static void LoadUserDataDebug()
    {
        PlayerPrefs.DeleteKey("userData");
        User user = LoadUserFromDevice();
        SetMyUserClass(user, user);
        Dictionary<int, int> lvlScores = new Dictionary<int, int>();
        myUser.LevelChanged = new Dictionary<int, int>();
        for (int i = 0; i < 1000; ++i)
            lvlScores.Add(i+1, 8000);

        myUser.SoundSettings = false;
        myUser.MusicSettings = false;
        myUser.LevelsScores = lvlScores;
        myUser.Gold = 150;
        myUser.FBID = "10000000000000001";
		myUser.PiggyProgress = 48;
	    myUser.PiggyBankSetState(PiggyState.Progressing, false);
		myUser.starsCollected = 19;
		// Unlike SaveUserDataDebug, this save still reaches the server when the device is online.
		Instance.SaveUserDataInstance("LoadingSaveDB");
	    myUser.SysLvlCalculateScores();
    }
    #endregion
}
