/*
 * Connects the player's Facebook account to the game through the FB client and the game's server.
 * A login, either by the player or restored from a saved token at init, reads the player from the
 * graph and links the account on the server. FinishLogIn then starts the picture and friend loads,
 * asks the server for waiting lives, asks and keys, notifies listeners and saves. Graph queries
 * share graphBusy, so only one runs at a time. The social methods open FB request dialogs and, on
 * success, record the recipients on the server and in myUser's lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FBWin;
using Random = UnityEngine.Random;

/// <summary>
/// The game's Facebook: login and logout, the player's and friends' names and pictures, invites,
/// lives, keys and share, on the project's own FB client (FBWin). What goes through the game's
/// server (account link, lives, asks, keys, friends' scores) goes through SingletoneDBWebService.
/// myUser.FBID is "0" while no account is connected.
/// </summary>
public class SingletoneFacebook : MonoBehaviour
{
    /// <summary>
    /// Prefixed to every graph path below; graphUrl joins it only in PictureUrl's fallback address.
    /// </summary>
    private const string graphVersion = "v3.0/";
    private const string graphUrl = "https://graph.facebook.com/";

    /// <summary>
    /// Set by the first Awake or by the fbInstance getter; any later copy destroys itself in Awake.
    /// </summary>
    private static SingletoneFacebook _fbInstance;

    /// <summary>
    /// delegateLogIn fires after a finished login and again after logout, so its listeners refresh
    /// on both; delegateLogOut fires only on logout.
    /// </summary>
    public Action delegateLogIn;
    public Action delegateLogOut;
    public Action delegateAvatarLoaded;
    public Action delegateCylevexFriendsLoaded;
    public Action delegateWokaFriendsLoaded;

    /// <summary>
    /// GetRandomAvatarImage picks from these for friends before their picture arrives, for made-up
    /// players and for the player after logout.
    /// </summary>
    public Sprite[] avatarImages;
    /// <summary>
    /// The names given to the made-up arena players in SetRandomFriends.
    /// </summary>
    public string[] randomFriendNames = { "Anna", "Marko", "Lena", "Nikola", "Sara", "Luka", "Mila", "Jovan", "Ema", "Pavle", "Iva", "Stefan" };

    // Written by SingletoneDBWebService.
    [HideInInspector] public Dictionary<string, Dictionary<int, int>> tempFriendsLevels = new Dictionary<string, Dictionary<int, int>>();
    [HideInInspector] public Dictionary<string, Dictionary<int, int>> tempFriendsArenaLevels = new Dictionary<string, Dictionary<int, int>>();
    /// <summary>
    /// Written during WSUpdateFacebookAccount and read by LogInCoroutine as soon as that call ends;
    /// the values are listed at LogInCoroutine.
    /// </summary>
    [HideInInspector] public int tempUpdateFacebookAccountResult = -1;
    [HideInInspector] public int tempUpdateFBAccountRemoteLVLCount = 0;

    /// <summary>
    /// cylevexFriendsLoaded turns true once the friends who play have their pictures and scores.
    /// invitableFriendsLoaded turns true once the invite list is read, before its pictures arrive.
    /// Logout resets both.
    /// </summary>
    [HideInInspector] public bool cylevexFriendsLoaded = false;
    [HideInInspector] public bool invitableFriendsLoaded = false;
    [HideInInspector] public int numberOfFbFriends = 0;

    /// <summary>
    /// Kept from the login so that the later server calls (the account choice and the deactivation)
    /// send the same email.
    /// </summary>
    private string fbEmail = string.Empty;
    private string fbPictureUrl = string.Empty;
    /// <summary>
    /// Held by the running GraphQuery. It is cleared there and also on logout, because
    /// StopAllCoroutines can stop a query while it holds the flag.
    /// </summary>
    private bool graphBusy = false;

    /// <summary>
    /// Looks the component up in the scene and creates a host object when none exists, so callers
    /// can reach it before any scene sets it up.
    /// </summary>
    public static SingletoneFacebook fbInstance
    {
        get
        {
            if (_fbInstance == null)
            {
                _fbInstance = FindObjectOfType<SingletoneFacebook>();
                if (_fbInstance == null)
                {
                    GameObject singleton = new GameObject("(singleton) SingletoneFacebook");
                    _fbInstance = singleton.AddComponent<SingletoneFacebook>();
                }
                DontDestroyOnLoad(_fbInstance.gameObject);
            }
            return _fbInstance;
        }
    }

    /// <summary>
    /// A second copy that comes with a newly loaded scene removes itself, so the copy kept across
    /// loads stays the only one.
    /// </summary>
    void Awake()
    {
        if (_fbInstance == null)
        {
            _fbInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (this != _fbInstance)
        {
            Destroy(gameObject);
        }
    }

    #region STATUS

    /// <summary>
    /// FB reads the saved token: a token whose saved expiry is past counts as logged out. A valid
    /// one loads the player and friends without asking.
    /// </summary>
    public void StartInit()
    {
        // Init runs only once. After it, InitCallback checks for a saved token and decides whether
        // to restore the login.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback);
        }
    }

    private void InitCallback()
    {
        FB.ActivateApp();
        // A restored login passes byPlayer false, so it gets no popup and no quest, and no server
        // link when the account is the one the device already holds.
        if (FB.IsLoggedIn)
        {
            StartCoroutine(LogInCoroutine(false));
        }
    }

    public bool IsFbInitialized()
    {
        return FB.IsInitialized;
    }

    public bool IsFbLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    #endregion STATUS

    #region LOGIN

    public void CallFBLoginAndroid()
    {
        StartInit();
        // Asks for the profile, email and friend list; LogInCallback gets the outcome of the
        // dialog.
        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, LogInCallback);
    }

    private void LogInCallback(ILoginResult result)
    {
        // Only a completed, uncancelled login with an active session goes on; anything else is
        // only logged.
        if (result.Error == null && !result.Cancelled && FB.IsLoggedIn)
        {
            StartCoroutine(LogInCoroutine(true));
        }
        else
        {
            CylevexDebug.Log("FB login failed: " + result.Error);
        }
    }

    /// <summary>
    /// Reads the player from the graph, then links the account to this device on the game's server
    /// (skipped when a saved login restores the account the device already has). The server
    /// answers resultNumber 0 for an account new to it, now linked to this device; 1 for an account
    /// already linked here; 2 for an account that holds the progress of another device
    /// (activeUserLvlCount levels), where the player chooses in FacebookAccountPopup; -1 when it is
    /// not reached, and the login goes on without the link.
    /// </summary>
    private IEnumerator LogInCoroutine(bool byPlayer)
    {
        Dictionary<string, object> me = null;
        // Asking for the picture field lets PictureUrl read the address from this same answer. On
        // a graph error GraphQuery hands over a null ResultDictionary, so me stays null.
        yield return StartCoroutine(GraphQuery(graphVersion + "me?fields=id,name,email,picture", result => me = result.ResultDictionary as Dictionary<string, object>));

        if (me == null || !me.ContainsKey("id"))
        {
            CylevexDebug.Log("FB me not loaded");
            yield break;
        }

        string fbID = Convert.ToString(me["id"]);
        // Compared before FBID is overwritten. A restored login for the account this device
        // already holds skips the server link.
        bool sameAccount = myUser.FBID == fbID;
        myUser.FBID = fbID;
        myUser.FBName = me.ContainsKey("name") ? Convert.ToString(me["name"]) : string.Empty;
        fbEmail = me.ContainsKey("email") ? Convert.ToString(me["email"]) : string.Empty;
        fbPictureUrl = PictureUrl(me, fbID);

        // 1 is the result for an account already linked here, so a skipped link finishes the same
        // way as one.
        int accountResult = 1;
        if (byPlayer || !sameAccount)
        {
            yield return StartCoroutine(SingletoneDBWebService.Instance.WSUpdateFacebookAccount(0, fbID, fbEmail, myUser.FBName));
            accountResult = tempUpdateFacebookAccountResult;
        }

        // Two progresses compete. The login stops here, and the player's choice in
        // FacebookAccountPopup goes on in UseThisDeviceFacebookAccount or
        // UseRemoteDeviceFacebookAccount.
        if (accountResult == 2)
        {
            SingletonePopupMain.Instance.ShowFacebookAccountPopup();
            yield break;
        }

        // Only result 0 counts as a first connection: it gets the gold, the first-connection log
        // and the reward text. Results 1 and -1 finish as a data update; for example, -1 gives
        // logFBDataUpdated and no gold.
        FinishLogIn(accountResult == 0 ? GameSettings.logFBFirstConnection : GameSettings.logFBDataUpdated, accountResult == 0, byPlayer);
    }

    /// <summary>
    /// The account takes this device's progress.
    /// </summary>
    public void UseThisDeviceFacebookAccount()
    {
        StartCoroutine(UseThisDeviceCoroutine());
    }

    private IEnumerator UseThisDeviceCoroutine()
    {
        // Passes mode 1 where the login passed 0, once the player has chosen to keep this device's
        // progress.
        yield return StartCoroutine(SingletoneDBWebService.Instance.WSUpdateFacebookAccount(1, myUser.FBID, fbEmail, myUser.FBName));
        FinishLogIn(GameSettings.logFBOverrideData, false, true);
    }

    /// <summary>
    /// This device takes the account's progress from the server, then links to the account.
    /// </summary>
    public void UseRemoteDeviceFacebookAccount()
    {
        StartCoroutine(UseRemoteDeviceCoroutine());
    }

    private IEnumerator UseRemoteDeviceCoroutine()
    {
        // Saved here because SetMyUserClass replaces myUser with the server copy; the Facebook id
        // and name are put back after it.
        string fbID = myUser.FBID;
        string fbName = myUser.FBName;

        yield return StartCoroutine(SingletoneDBWebService.Instance.WSGetAllUserDataByFBID());
        // When the server data did not load, this device keeps its own progress and is linked all
        // the same.
        if (SaveLoadData.Instance.isUserLoadedFromDB)
        {
            SaveLoadData.SetMyUserClass(SaveLoadData.Instance.tempUserFromDBWeb, SaveLoadData.Instance.GetCurrentLoadedUser());
            myUser.FBID = fbID;
            myUser.FBName = fbName;
        }

        yield return StartCoroutine(SingletoneDBWebService.Instance.WSUpdateFacebookAccount(1, fbID, fbEmail, fbName));
        FinishLogIn(GameSettings.logFBDataUpdated, false, true);
    }

    private void FinishLogIn(string log, bool firstLogIn, bool byPlayer)
    {
        // The picture and friend loads run side by side, but their graph queries still take turns
        // through GraphQuery.
        StartCoroutine(LoadMyPicture());
        StartCoroutine(LoadFriends());

        // The server is asked for the lives, asks, key requests and keys sent to this account
        // while the player was away.
        SingletoneDBWebService.Instance.GetWaitingLives();
        SingletoneDBWebService.Instance.GetWaitingAsks();
        SingletoneDBWebService.Instance.GetWaitingKeyRequests();
        SingletoneDBWebService.Instance.GetWaitingKeys();

        if (delegateLogIn != null)
        {
            delegateLogIn();
        }

        if (firstLogIn)
        {
            myUser.AddUserGold(GameSettings.goldAddFirstFBConnect, GameSettings.logFBFirstConnection, SingletoneAnalytics.EnumEventGoldWhereSpent.Init);
        }
        // Saved after the gold is added, so the reward goes into the same save.
        SaveLoadData.Instance.SaveUserDataInstance(log);

        if (byPlayer)
        {
            // Any exception from the quest check is dropped, so the popup below still shows.
            try { Quests.Instance.CheckQuests("facebook", 1); } catch { }
            if (firstLogIn)
            {
                SingletoneAnalytics.Instance.EventSocialEngagement(GameSettings.logFBFirstConnection);
            }
            // imageType 0 goes with the reward text on a first connection, and 1 with the plain
            // connected text otherwise.
            SingletonePopupMain.Instance.ShowFBConnectPopup(Language.Get("fb_connected"), Language.Get(firstLogIn ? "fb_connected_reward" : "fb_connected_desc"), firstLogIn ? 0 : 1, firstLogIn);
        }
    }

    public void CallFbLogout()
    {
        // Stops any login, picture or friend load of this component, so none of them writes into
        // myUser after the reset below.
        StopAllCoroutines();
        graphBusy = false;

        if (myUser.FBID != "0")
        {
            // Only a linked account (FBID not "0") is deactivated. The coroutine runs on the web
            // service's own component, so the StopAllCoroutines above cannot stop it.
            SingletoneDBWebService.Instance.StartCoroutine(SingletoneDBWebService.Instance.WSDeactiveFacebookAccount(myUser.FBID, fbEmail, myUser.FBName));
        }
        FB.LogOut();

        myUser.FBID = "0";
        myUser.FBName = string.Empty;
        // The player's picture goes back to a random avatar.
        myUser.FBProfileImage = GetRandomAvatarImage();
        myUser.ListFBUFrindsUsingApp = new List<FBUser>();
        myUser.ListInitableFBUFrinds = new List<FBUser>();
        tempFriendsLevels.Clear();
        tempFriendsArenaLevels.Clear();
        cylevexFriendsLoaded = false;
        invitableFriendsLoaded = false;
        numberOfFbFriends = 0;
        fbEmail = string.Empty;

        if (delegateLogOut != null)
        {
            delegateLogOut();
        }
        if (delegateLogIn != null)
        {
            delegateLogIn();
        }

        SaveLoadData.Instance.SaveUserDataInstance(GameSettings.logFBDataUpdated);
    }

    #endregion LOGIN

    #region DATA LOADING

    /// <summary>
    /// FB keeps one graph callback, so one query runs at a time.
    /// </summary>
    private IEnumerator GraphQuery(string query, Action<IGraphResult> callback)
    {
        // Waits one frame at a time while another query holds graphBusy; the first waiting
        // coroutine to run after the release takes it.
        while (graphBusy)
        {
            yield return null;
        }
        graphBusy = true;

        IGraphResult answer = null;
        FB.API(query, FBWin.HttpMethod.GET, result => answer = result);
        // The FB callback sets answer, and this coroutine polls every frame until it does.
        while (answer == null)
        {
            yield return null;
        }

        // Released before the callback, so the caller's next query can start at once.
        graphBusy = false;
        if (answer.Error != null)
        {
            CylevexDebug.Log("FB graph error " + query + ": " + answer.Error);
            // Callers treat a null ResultDictionary as failure, so the call sites need no separate
            // error check.
            answer.ResultDictionary = null;
        }
        callback(answer);
    }

    /// <summary>
    /// Reads picture.data.url from a graph user. A missing key, or an entry of another shape,
    /// throws; the catch then returns the picture path built from graphUrl, graphVersion and the
    /// id.
    /// </summary>
    private static string PictureUrl(Dictionary<string, object> user, string fbID)
    {
        try
        {
            return Convert.ToString(((Dictionary<string, object>)((Dictionary<string, object>)user["picture"])["data"])["url"]);
        }
        catch
        {
            return graphUrl + graphVersion + fbID + "/picture";
        }
    }

    /// <summary>
    /// Friends start with a random avatar; isImageLoaded turns true when the picture comes.
    /// </summary>
    private List<FBUser> ReadFriends(Dictionary<string, object> answer, List<string> pictureUrls)
    {
        // Every graph entry becomes an FBUser with a random avatar. pictureUrls gets each address
        // in the same order, so LoadPictures pairs user i with address i.
        List<FBUser> friends = new List<FBUser>();
        foreach (object entry in (List<object>)answer["data"])
        {
            Dictionary<string, object> friend = (Dictionary<string, object>)entry;
            string fbID = Convert.ToString(friend["id"]);
            string pictureUrl = PictureUrl(friend, fbID);

            FBUser user = new FBUser(fbID, Convert.ToString(friend["name"]), pictureUrl, true, GetRandomAvatarImage(), new Dictionary<int, int>(), new Dictionary<int, int>());
            user.isImageLoaded = false;
            friends.Add(user);
            pictureUrls.Add(pictureUrl);
        }
        return friends;
    }

    private IEnumerator LoadPictures(List<FBUser> users, List<string> pictureUrls)
    {
        // Downloads one picture at a time, in list order. A failed download leaves the random
        // avatar in place and isImageLoaded false.
        for (int i = 0; i < users.Count; i++)
        {
            WWW www = new WWW(pictureUrls[i]);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                Texture2D texture = www.texture;
                // The sprite covers the whole texture, with its pivot at the centre.
                users[i].ProfilePictureSprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                users[i].isImageLoaded = true;
            }
        }
    }

    private IEnumerator LoadMyPicture()
    {
        // Uses the address kept from the login. On success the sprite is set, the raw bytes go to
        // the server and delegateAvatarLoaded fires; on failure nothing changes.
        WWW www = new WWW(fbPictureUrl);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            myUser.FBProfileImage = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            SingletoneDBWebService.Instance.UpdateFacebookImage(www.bytes);

            if (delegateAvatarLoaded != null)
            {
                delegateAvatarLoaded();
            }
        }
    }

    /// <summary>
    /// Friends who play (with their pictures and level scores from the game's server), then the
    /// friends to invite. The arena scores follow while a standard arena runs.
    /// </summary>
    private IEnumerator LoadFriends()
    {
        // The id at the start of the load. Answers that arrive after a logout or another login no
        // longer match myUser.FBID and are dropped.
        string fbID = myUser.FBID;

        Dictionary<string, object> answer = null;
        // Asks for up to 5000 friends; only the data list of this one answer is read.
        yield return StartCoroutine(GraphQuery(graphVersion + fbID + "/friends?fields=id,name,picture&limit=5000", result => answer = result.ResultDictionary as Dictionary<string, object>));
        if (answer == null || myUser.FBID != fbID)
        {
            yield break;
        }

        List<string> pictureUrls = new List<string>();
        List<FBUser> friends = ReadFriends(answer, pictureUrls);
        myUser.ListFBUFrindsUsingApp = friends;
        numberOfFbFriends = friends.Count;

        // Waits for every friend's picture before asking the server for scores, so
        // cylevexFriendsLoaded also means each picture has arrived or failed.
        yield return StartCoroutine(LoadPictures(friends, pictureUrls));

        if (friends.Count > 0)
        {
            // Cleared so that scores of friends no longer in the list do not stay; the web service
            // fills it during the call.
            tempFriendsLevels.Clear();
            yield return StartCoroutine(SingletoneDBWebService.Instance.WSGetLevelsScoreByFBUserV2(FriendsIDs()));
            foreach (FBUser friend in friends)
            {
                // Friends with no entry keep the empty score dictionary given to them in
                // ReadFriends.
                if (tempFriendsLevels.ContainsKey(friend.FBID))
                {
                    friend.LevelsScores = tempFriendsLevels[friend.FBID];
                }
            }
        }

        cylevexFriendsLoaded = true;
        FriendsLoaded();

        // Arena scores are fetched only while an active arena ranks players by friends.
        if (myUser.arena != null && myUser.arena.State == Arena.ArenaState.ACTIVE && myUser.arena.HighscoreFriends())
        {
            LoadArenaFriendLevels(myUser.arena.arenaMode);
        }

        // Reset so a failed invite query is not mistaken for the friends answer still held here.
        answer = null;
        yield return StartCoroutine(GraphQuery(graphVersion + fbID + "/invitable_friends?fields=id,name,picture&limit=5000", result => answer = result.ResultDictionary as Dictionary<string, object>));
        if (answer == null || myUser.FBID != fbID)
        {
            yield break;
        }

        List<string> invitablePictureUrls = new List<string>();
        myUser.ListInitableFBUFrinds = ReadFriends(answer, invitablePictureUrls);
        invitableFriendsLoaded = true;

        yield return StartCoroutine(LoadPictures(myUser.ListInitableFBUFrinds, invitablePictureUrls));
    }

    /// <summary>
    /// Web build: the player is loaded at start, the friends follow.
    /// </summary>
    public void LoadAllFBDataWeb()
    {
        StartCoroutine(LoadFriends());
    }

    public void LoadArenaFriendLevels(Arena.ArenaMode arenaMode)
    {
        // Nothing runs when the player is logged out or has no friends; the mode is only logged.
        if (IsFbLoggedIn() && myUser.ListFBUFrindsUsingApp.Count > 0)
        {
            CylevexDebug.Log("Loading friends' arena levels, arena " + arenaMode);
            StartCoroutine(LoadArenaFriendLevelsCoroutine());
        }
    }

    private IEnumerator LoadArenaFriendLevelsCoroutine()
    {
        // Cleared before the call; the web service fills it by friend id.
        tempFriendsArenaLevels.Clear();
        yield return StartCoroutine(SingletoneDBWebService.Instance.WSGetArenaLevelScores(FriendsIDs()));

        foreach (FBUser friend in myUser.ListFBUFrindsUsingApp)
        {
            if (tempFriendsArenaLevels.ContainsKey(friend.FBID))
            {
                friend.ArenaScores = tempFriendsArenaLevels[friend.FBID];
                // For example, arena scores {1: 5000, 2: 7000} give an ArenaTotalScore of 12000.
                friend.ArenaTotalScore = friend.ArenaScores.Values.Sum();
            }
        }

        // Fires both friend delegates again, so score boards redraw with the arena scores.
        FriendsLoaded();
    }

    private void FriendsLoaded()
    {
        if (delegateCylevexFriendsLoaded != null)
        {
            delegateCylevexFriendsLoaded();
        }
        if (delegateWokaFriendsLoaded != null)
        {
            delegateWokaFriendsLoaded();
        }
    }

    private string FriendsIDs()
    {
        // Made-up ids containing "Fake" are left out. For example, ids 11, Fake2 and 33 give
        // "11,33".
        return string.Join(",", myUser.ListFBUFrindsUsingApp.Where(f => !f.FBID.Contains("Fake")).Select(f => f.FBID).ToArray());
    }

    /// <summary>
    /// Fills the arena score board with made-up players (ids with "Fake", never sent anything)
    /// while there are fewer friends than places next to the player.
    /// </summary>
    public void SetRandomFriends()
    {
        // One score place belongs to the player. For example, 5 score prefabs give 4 places, and
        // with 1 friend the loop adds Fake1, Fake2 and Fake3. Without a SceneArena, places is 0
        // and nothing is added.
        int places = SceneArena._instance != null ? SceneArena._instance.scorePrefabs.Count - 1 : 0;
        int arenaLevels = myUser.arena != null && myUser.arena.levels != null ? myUser.arena.levels.Count : 0;
        List<string> usedNames = myUser.ListFBUFrindsUsingApp.Select(f => f.FBName).ToList();

        for (int i = myUser.ListFBUFrindsUsingApp.Count; i < places; i++)
        {
            Dictionary<int, int> arenaScores = new Dictionary<int, int>();
            // The int form of Random.Range excludes its upper bound, so levelsPassed runs from 0
            // to arenaLevels and each passed level scores 2000 to 29999.
            int levelsPassed = Random.Range(0, arenaLevels + 1);
            for (int level = 1; level <= levelsPassed; level++)
            {
                arenaScores.Add(level, Random.Range(2000, 30000));
            }

            string name = GetRandomFriendName(usedNames);
            // Added so the later made-up players avoid this name while other names are left.
            usedNames.Add(name);
            myUser.ListFBUFrindsUsingApp.Add(new FBUser("Fake" + i, name, string.Empty, false, GetRandomAvatarImage(), new Dictionary<int, int>(), arenaScores, arenaScores.Values.Sum()));
        }
    }

    #endregion DATA LOADING

    #region AVATARS AND NAMES

    public Sprite GetRandomAvatarImage()
    {
        if (avatarImages != null && avatarImages.Length > 0)
        {
            // The int form of Random.Range gives any index from 0 to Length - 1.
            return avatarImages[Random.Range(0, avatarImages.Length)];
        }
        // When no avatars are assigned, a blank 2x2 sprite stands in.
        return Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// A name not in usedNames while one is left.
    /// </summary>
    public string GetRandomFriendName(List<string> usedNames)
    {
        // A null usedNames allows every name. Once all names are used, any name may repeat; only
        // an empty randomFriendNames gives "friend".
        List<string> names = randomFriendNames.Where(n => usedNames == null || !usedNames.Contains(n)).ToList();
        if (names.Count == 0)
        {
            names = randomFriendNames.ToList();
        }
        return names.Count > 0 ? names[Random.Range(0, names.Count)] : "friend";
    }

    #endregion AVATARS AND NAMES

    #region SOCIAL

    public void MobileInviteFriends()
    {
        // When logged in, the invite popup opens. Otherwise only the login dialog opens, and the
        // invite popup does not follow it.
        if (IsFbLoggedIn())
        {
            SingletonePopupMain.Instance.ShowInviteFriendPopup();
        }
        else
        {
            CallFBLoginAndroid();
        }
    }

    public void InviteFrinedsMobile(List<string> friendsIDs)
    {
        FB.AppRequest(Language.GetWithoutCaps("invite_friends_one_line"), to: friendsIDs, title: GameSettings.fbGameTitle, callback: result =>
        {
            // Runs for every outcome, so the loading popup shown for the dialog always goes away.
            SingletonePopupMain.Instance.HideLoadingPopup();
            if (result.Error != null || result.Cancelled)
            {
                return;
            }

            foreach (string friendID in Recipients(result, friendsIDs))
            {
                // Each friend the dialog reached goes into the banned-invite list.
                myUser.BannedInviteAdd(friendID);
            }
            // An exception from the achievement is dropped, so the analytics event and the save
            // still run.
            try { SingletoneAchievements.gsInstance.TriggerInviteFriendsAch(); } catch { }
            SingletoneAnalytics.Instance.EventSocialEngagement(GameSettings.logFBInviteSent);
            SaveLoadData.Instance.SaveUserDataInstance(GameSettings.logFBInviteSent, true);
        });
    }

    /// <summary>
    /// The friends the dialog says it reached; those asked for when it names none.
    /// </summary>
    private static List<string> Recipients(IResult result, IEnumerable<string> asked)
    {
        if (result.ResultDictionary != null && result.ResultDictionary.ContainsKey("to"))
        {
            // When the dialog returns a "to" list, it replaces the asked ids; each entry is turned
            // into a string.
            return ((List<object>)result.ResultDictionary["to"]).Select(id => Convert.ToString(id)).ToList();
        }
        return asked.ToList();
    }

    public void SendLifeToFriends(string[] friendsIDs)
    {
        FB.AppRequest(Language.GetWithoutCaps(GameSettings.fbSendLifeText), OGActionType.SEND, GameSettings.fbObjectLifeId, friendsIDs, "life", GameSettings.fbGameTitle, result =>
        {
            if (result.Error == null && !result.Cancelled)
            {
                LivesSent(Recipients(result, friendsIDs));
                SaveLoadData.Instance.SaveUserDataInstance(GameSettings.logFBLifeSent, true);
            }
        });
    }

    /// <summary>
    /// Answers a friend's ask: the life goes out and the ask leaves the inbox.
    /// </summary>
    public void SendLifeToOneFriend(GameObject messageField, Message message)
    {
        // Maps the message's sender to that friend's Facebook id.
        string friendID = myUser.FBFriendGetID(message.messageSender);
        FB.AppRequest(Language.GetWithoutCaps(GameSettings.fbSendLifeText), OGActionType.SEND, GameSettings.fbObjectLifeId, new string[] { friendID }, "life", GameSettings.fbGameTitle, result =>
        {
            if (result.Error == null && !result.Cancelled)
            {
                // Only the asked friend is credited. On cancel or error the message and its field
                // stay, so the player can answer again.
                LivesSent(new List<string>() { friendID });
                myUser.RemoveMessageFromList(message);
                Destroy(messageField);
                SaveLoadData.Instance.SaveUserDataInstance(GameSettings.logFBLifeSent, true);
            }
        });
    }

    private void LivesSent(List<string> friendsIDs)
    {
        foreach (string friendID in friendsIDs)
        {
            // Each friend gets a life record on the server and goes into the banned-send list.
            SingletoneDBWebService.Instance.InsertLife(friendID, GameSettings.fbSendLifeText);
            myUser.BannedSendLivesAdd(friendID);
        }
        // Quests and achievements count the friends reached; exceptions from either are dropped.
        try { Quests.Instance.CheckQuests("lives", friendsIDs.Count); } catch { }
        try { SingletoneAchievements.gsInstance.TriggerSendLivesAch(friendsIDs.Count); } catch { }
        SingletoneAnalytics.Instance.EventSocialEngagement(GameSettings.logFBLifeSent);
    }

    public void SendAskForLifeToFriends(string[] friendsIDs)
    {
        FB.AppRequest(Language.GetWithoutCaps(GameSettings.fbAskForLifeText), OGActionType.ASKFOR, GameSettings.fbObjectLifeId, friendsIDs, "ask", GameSettings.fbGameTitle, result =>
        {
            if (result.Error == null && !result.Cancelled)
            {
                foreach (string friendID in Recipients(result, friendsIDs))
                {
                    // Each ask is stamped with the local time in the current culture's format; no
                    // save follows.
                    SingletoneDBWebService.Instance.InsertAsk(DateTime.Now.ToString(), friendID, GameSettings.fbAskForLifeText);
                }
                SingletoneAnalytics.Instance.EventSocialEngagement(GameSettings.logFBAskSent);
            }
        });
    }

    /// <summary>
    /// Answers a friend's key request: the key goes out and the request leaves the inbox.
    /// </summary>
    public void SendKeyToOneFriend(GameObject messageField, Message message)
    {
        string friendID = myUser.FBFriendGetID(message.messageSender);
        FB.AppRequest(Language.GetWithoutCaps(GameSettings.fbSendKeyText), OGActionType.SEND, GameSettings.fbObjectKeyId, new string[] { friendID }, "key", GameSettings.fbGameTitle, result =>
        {
            if (result.Error == null && !result.Cancelled)
            {
                // The key record goes to the server only after the dialog has succeeded.
                SingletoneDBWebService.Instance.SendKeyToFriend(friendID, GameSettings.fbSendKeyText);
                myUser.RemoveMessageFromList(message);
                Destroy(messageField);
                SingletoneAnalytics.Instance.EventSocialEngagement(GameSettings.logFBKeySent);
                SaveLoadData.Instance.SaveUserDataInstance(GameSettings.logFBKeySent, true);
            }
        });
    }

    /// <summary>
    /// Tells the passed friend (FriendBeatenPopup's share); an empty id (friend not found) only
    /// closes the popup.
    /// </summary>
    public void FriendPassed(List<string> friendsIDs)
    {
        // Empty ids are dropped. When none is left, the popup closes without a dialog.
        List<string> ids = friendsIDs.Where(id => !string.IsNullOrEmpty(id)).ToList();
        if (ids.Count == 0)
        {
            SingletonePopupMain.Instance.HideFriendBeatenPopup();
            return;
        }

        // The text shows currentLevel + 1: with currentLevel 4 it reads 5.
        string text = Language.GetWithoutCaps("level_passed_share_part1") + (MetaData.currentLevel + 1) + Language.GetWithoutCaps("level_passed_share_part2");
        FB.AppRequest(text, to: ids, title: GameSettings.fbGameTitle, callback: result =>
        {
            // Closes the popup whatever the outcome of the dialog.
            SingletonePopupMain.Instance.HideFriendBeatenPopup();
        });
    }

    public void ShareOnFb(string link, string title, string text, string imageUrl)
    {
        FB.ShareLink(new Uri(link), title, text, new Uri(imageUrl), result =>
        {
            // Only a completed share is reported to analytics.
            if (result.Error == null && !result.Cancelled)
            {
                SingletoneAnalytics.Instance.EventSocialEngagement(GameSettings.logFBShare);
            }
        });
    }

    #endregion SOCIAL
}
