/*
 * Acts as the game's client for a remote JSON web service. Each public entry point starts a
 * coroutine on the shared instance. The coroutine builds a request dictionary, posts it as ASCII
 * JSON with a JSON content-type header, and yields every frame until the WWW finishes. Most
 * replies are decoded twice, because the body is a JSON string whose text is itself JSON, and
 * JsonCheckIsRequestSuccess must pass before the "Table", "Table1"… row lists are read. Results
 * are written into myUser, SaveLoadData.Instance or the Facebook singleton, not returned. Saves
 * and level syncs wait in two first-in-first-out queues that Update checks every two seconds; only
 * the head entry is sent, an in-progress flag prevents overlap, and a failing head is retried a
 * limited number of times before it is dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Cylevex.MiniJSON;
using Random = System.Random;

/// <summary>
/// A MonoBehaviour kept as one shared, scene-surviving instance reached through Instance. It owns
/// two request queues and their retry state. Almost every request coroutine is started on Instance,
/// so they keep running across scene loads as long as that object lives.
/// </summary>
public class SingletoneDBWebService : MonoBehaviour
{
    /// <summary>
    /// Outcome of the most recent level-sync request. It starts true so the first queued entry is
    /// sent as a fresh attempt; false makes CheckSyncingLevelData count a retry of the queue head
    /// instead.
    /// </summary>
    private bool syncLevelSuccess = true;
    /// <summary>
    /// Pending level-score differences, oldest first. Index 0 is the entry being sent or retried;
    /// it leaves the list only after a successful reply or when the retry limit is reached.
    /// </summary>
    private List<Dictionary<int, int>> syncingLevelList = new List<Dictionary<int, int>>();
    /// <summary>
    /// Cached singleton component. Instance fills it lazily, either from a component already in the
    /// scene or by creating a new GameObject.
    /// </summary>
    private static SingletoneDBWebService _instance;
    /// <summary>
    /// Set by SyncLevelData before its coroutine starts and cleared when the reply has been
    /// handled. While it is true, CheckSyncingLevelData does nothing, so the head entry is never
    /// sent twice at once.
    /// </summary>
    private bool syncingLevelInProgress = false;
    /// <summary>
    /// Number of retries spent on the current head of syncingLevelList. RemoveSyncingLevelFromList
    /// resets it to zero whenever the head is removed.
    /// </summary>
    private int syncAttempts = 0;

    /// <summary>
    /// Lock object around the find-or-create sequence in Instance, so two callers cannot both
    /// decide that no instance exists.
    /// </summary>
    private static object _lock = new object();
    /// <summary>
    /// Static flag raised by OnDestroy. Nothing in this class resets it, so once set, Instance
    /// returns null for the rest of the run.
    /// </summary>
    private static bool applicationIsQuitting = false;

    /// <summary>
    /// Outcome of the most recent user-data save. While it is false, CheckSaveData counts the next
    /// send as a retry rather than a fresh start.
    /// </summary>
    private bool saveSuccess = true;
    /// <summary>
    /// Interval in seconds between the queue checks made in Update.
    /// </summary>
    private float timeCheckingSave = 2f;
    /// <summary>
    /// Pending saves, oldest first. Each entry holds the string keys "datetime", "log", "saveOnDB"
    /// and "serializedUserData", written by AddSavingAllData and read back by CheckSaveData and
    /// StartSaving.
    /// </summary>
    private List<Dictionary<string, string>> savingList = new List<Dictionary<string, string>>();
    /// <summary>
    /// True from SaveUserData until WSSaveUserData or WSSaveUserDataByFBID finishes handling the
    /// reply. CheckSaveData waits while it is set.
    /// </summary>
    private bool saveingInProgress = false;
    /// <summary>
    /// Seconds accumulated since the last queue check. Update compares it with timeCheckingSave.
    /// </summary>
    private float timeStart = 0;
    /// <summary>
    /// Retries spent on the current head of savingList. RemoveSaveFromList resets it to zero.
    /// </summary>
    private int saveAttempts = 0;

    /// <summary>
    /// Service base address. Endpoint names such as "SaveUserData" are appended directly, so it
    /// must end with a slash.
    /// </summary>
    private string webServiceUrl = "http://service.example/GameService.svc/";

    /// <summary>
    /// Protected so that code outside subclasses cannot construct the component with new. Instances
    /// are expected to come from the scene or from AddComponent inside Instance.
    /// </summary>
    protected SingletoneDBWebService()
    {
    }

    #region INSTANCE

    /// <summary>
    /// Lazily resolves the one shared component. It returns null once the application has started
    /// shutting down, so every caller has to be ready for a null result during teardown.
    /// </summary>
    public static SingletoneDBWebService Instance
    {
        get
        {
            // Returning null here keeps a late caller during shutdown from creating a fresh
            // singleton object that would then outlive the scene teardown.
            if (applicationIsQuitting)
            {
                return null;
            }

            lock (_lock)
            {
                if (_instance == null)
                {
                    // Looks for a component already placed in a loaded scene before deciding to
                    // create one.
                    _instance = (SingletoneDBWebService) FindObjectOfType(typeof(SingletoneDBWebService));
                    // When the scene holds more than one such component, the first one found is
                    // cached and returned. No extra object is created or destroyed.
                    if (FindObjectsOfType(typeof(SingletoneDBWebService)).Length > 1)
                    {
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        // No component exists anywhere, so one is built on a new GameObject. The
                        // name is set to "(singleton) SingletoneDBWebService", and the object is
                        // marked to survive scene loads.
                        var singleton = new GameObject();
                        _instance = singleton.AddComponent<SingletoneDBWebService>();
                        singleton.name = "(singleton) " + typeof(SingletoneDBWebService);

                        DontDestroyOnLoad(singleton);
                    }
                    else
                    {
                    }
                }

                return _instance;
            }
        }
    }

    #endregion INSTANCE

    /// <summary>
    /// Any destruction of this component, including one of several duplicates, sets the static
    /// quitting flag. From then on, Instance returns null.
    /// </summary>
    public void OnDestroy()
    {
        applicationIsQuitting = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Every timeCheckingSave seconds (two by default), the save queue is checked first and
        // then the level-sync queue. At 60 frames per second that is roughly one check every 120
        // frames. The timer is reset to zero and the current frame's delta is added right after.
        if (timeStart >= timeCheckingSave)
        {
            CheckSaveData();
            CheckSyncingLevelData();

            timeStart = 0;
        }

        timeStart += Time.deltaTime;
    }

    /// <summary>
    /// Drives the save queue one step per check. If a request is already in flight it waits. After
    /// a success it sends the next head. After a failure it retries the same head until the attempt
    /// counter reaches four, then discards it. Trace: the first send fails, so saveSuccess is
    /// false; the next checks raise saveAttempts to 1, 2 and 3 and resend each time; at 4 the head
    /// is dropped and saveSuccess goes back to true.
    /// </summary>
    private void CheckSaveData()
    {
        // The list is recreated if it was set to null. Every queue method repeats this guard so
        // none of them can fail on a null list.
        if (savingList == null)
        {
            savingList = new List<Dictionary<string, string>>();
        }

        if (savingList.Count == 0)
        {
            return;
        }

        // A request still in progress means the head's outcome is unknown, so this check does
        // nothing and the next one in two seconds tries again.
        if (!saveingInProgress)
        {
            if (saveSuccess)
            {
                StartSaving();
            }
            else
            {
                // The head failed last time. The attempt count is raised, and the same entry is
                // resent while the count is 1, 2 or 3.
                saveAttempts++;
                if (saveAttempts < 4)
                {
                    SaveUserData(savingList[0]["datetime"], savingList[0]["log"], savingList[0]["saveOnDB"],
                        savingList[0]["serializedUserData"]);
                }
                else
                {
                    // The limit is reached. saveSuccess is set back to true so the next entry
                    // starts as a fresh send, and RemoveSaveFromList drops the failing head and
                    // clears the counter.
                    saveSuccess = true;
                    RemoveSaveFromList();
                }
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Same state machine as CheckSaveData, applied to level-score syncs: wait while in progress,
    /// send the head after a success, retry up to three times after a failure, then drop it.
    /// </summary>
    private void CheckSyncingLevelData()
    {
        if (syncingLevelList == null)
        {
            syncingLevelList = new List<Dictionary<int, int>>();
        }

        if (syncingLevelList.Count == 0)
        {
            return;
        }

        if (!syncingLevelInProgress)
        {
            if (syncLevelSuccess)
            {
                StartSyncingLevels();
            }
            else
            {
                syncAttempts++;
                // Attempts 1 to 3 resend the same dictionary; the fourth failure check discards it
                // below.
                if (syncAttempts < 4)
                {
                    SyncLevelData(syncingLevelList[0]);
                }
                else
                {
                    syncLevelSuccess = true;
                    RemoveSyncingLevelFromList();
                }
            }
        }
    }

    /// <summary>
    /// Removes the head of the save queue and resets saveAttempts. It is called on a successful
    /// reply by the save coroutines and by CheckSaveData when retries run out. On an empty list it
    /// changes nothing.
    /// </summary>
    private void RemoveSaveFromList()
    {
        if (savingList == null)
        {
            savingList = new List<Dictionary<string, string>>();
        }

        if (savingList.Count != 0)
        {
            saveAttempts = 0;
            savingList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Removes the head of the level-sync queue and resets syncAttempts. It is called on success by
    /// the sync coroutines and by CheckSyncingLevelData after the last retry.
    /// </summary>
    private void RemoveSyncingLevelFromList()
    {
        if (syncingLevelList == null)
        {
            syncingLevelList = new List<Dictionary<int, int>>();
        }

        if (syncingLevelList.Count != 0)
        {
            syncAttempts = 0;
            syncingLevelList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Sends the head of the save queue without removing it. The entry stays at index 0 until a
    /// reply confirms success or the retries are used up.
    /// </summary>
    private void StartSaving()
    {
        if (savingList == null)
        {
            savingList = new List<Dictionary<string, string>>();
        }

        if (savingList.Count != 0)
        {
            SaveUserData(savingList[0]["datetime"], savingList[0]["log"], savingList[0]["saveOnDB"],
                savingList[0]["serializedUserData"]);
        }
    }

    /// <summary>
    /// Sends the head of the level-sync queue without removing it. Removal happens only in
    /// RemoveSyncingLevelFromList.
    /// </summary>
    private void StartSyncingLevels()
    {
        if (syncingLevelList == null)
        {
            syncingLevelList = new List<Dictionary<int, int>>();
        }

        if (syncingLevelList.Count != 0)
        {
            SyncLevelData(syncingLevelList[0]);
        }
    }

    /// <summary>
    /// Queues one save request. The boolean is stored as its string form ("True" or "False")
    /// because every field of a queue entry is a string. Entries are sent strictly in the order
    /// they are added, one at a time.
    /// </summary>
    public void AddSavingAllData(string lastSaveTime, string log, bool saveOnDB = false, string serializedUserData = "")
    {
        if (savingList == null)
        {
            savingList = new List<Dictionary<string, string>>();
        }

        // These four keys must match the ones read in CheckSaveData and StartSaving; a mismatch
        // throws KeyNotFoundException when the entry is sent.
        savingList.Add(new Dictionary<string, string>()
        {
            {"datetime", lastSaveTime},
            {"log", log},
            {"saveOnDB", saveOnDB.ToString()},
            {"serializedUserData", serializedUserData}
        });
    }

    /// <summary>
    /// Queues a level-score difference. The caller's dictionary is stored by reference, so changes
    /// the caller makes to it before it is sent become part of the request.
    /// </summary>
    public void AddSyncingLevelData(Dictionary<int, int> levelChanges)
    {
        if (syncingLevelList == null)
        {
            syncingLevelList = new List<Dictionary<int, int>>();
        }

        syncingLevelList.Add(levelChanges);
    }

    #region Helpers

    /// <summary>
    /// Creates a plain GET request. The download starts on construction, and the callers poll
    /// isDone.
    /// </summary>
    private WWW GetWWWRequest(string webServiceUrl)
    {
        return new WWW(webServiceUrl);
    }

    /// <summary>
    /// Builds a path-style URL from the base address, the method name and each parameter
    /// URL-escaped and followed by "/". Example: ("GetUTCTime") gives the base plus "GetUTCTime/";
    /// ("X", {"7"}) gives the base plus "X/7/". A null parameter array is treated as empty.
    /// </summary>
    private string GetUrlRequestString(string webServiceMethoidName, string[] webServiceMethoidParameters = null)
    {
        var webServiceUrl = this.webServiceUrl + webServiceMethoidName + "/";

        if (webServiceMethoidParameters == null)
        {
            webServiceMethoidParameters = new string[0];
        }

        for (int i = 0; i < webServiceMethoidParameters.Length; i++)
        {
            webServiceUrl += WWW.EscapeURL(webServiceMethoidParameters[i]) + "/";
        }

        return webServiceUrl;
    }

    /// <summary>
    /// Fills a form with every pair and, through the out parameter, builds a matching query-string
    /// URL. Example: method "M" with {a:"1", b:"2"} builds "M?a=1&amp;b=2&amp;"; the final Remove
    /// trims the trailing "&amp;" before the base address is prefixed.
    /// </summary>
    private WWWForm GetWWWForm(string methodName, Dictionary<string, string> parameters, out string url)
    {
        WWWForm form = new WWWForm();
        url = methodName + "?";
        foreach (KeyValuePair<string, string> entry in parameters)
        {
            form.AddField(entry.Key, entry.Value);
            url += entry.Key + "=" + WWW.EscapeURL(entry.Value) + "&";
        }

        // Dropping the last character removes the trailing "&". With no parameters it removes the
        // "?" instead, leaving just the method name.
        url = this.webServiceUrl + url.Remove(url.Length - 1);

        return form;
    }

    /// <summary>
    /// Encodes image bytes as base64 so they can travel inside a JSON string field.
    /// </summary>
    private string GetImageStringFromBytes(byte[] imageData)
    {
        var imageString = Convert.ToBase64String(imageData);
        return imageString;
    }

    /// <summary>
    /// Decodes base64 text. Input that cannot be decoded yields a four-byte zero array, and
    /// GetSpriteFromBinary treats that length as a cue to pick a random avatar.
    /// </summary>
    private byte[] GetImageBytesFromString(string imageDataString)
    {
        try
        {
            byte[] imageData = Convert.FromBase64String(imageDataString);
            return imageData;
        }
        catch
        {
            // Exactly four bytes are returned here so the failure is recognisable by length
            // further down the chain.
            return new byte[4];
        }
    }

    /// <summary>
    /// Header set for every JSON POST. A new dictionary is built on each call, so callers cannot
    /// share or alter one instance.
    /// </summary>
    private Dictionary<string, string> GetHttpHeaderJson()
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json";
        return headers;
    }

    /// <summary>
    /// Serialises the request dictionary with MiniJSON, logs the text and encodes it as ASCII. Any
    /// character above 0x7F becomes "?" in the posted body, so non-ASCII names or messages reach
    /// the server altered.
    /// </summary>
    private byte[] GetDataFromJson(Dictionary<string, object> data)
    {
        string jsonData = Json.Serialize(data);
        CylevexDebug.Log("jsonData = " + jsonData);
        byte[] postData = System.Text.Encoding.ASCII.GetBytes(jsonData);
        return postData;
    }

    /// <summary>
    /// Maps each UTF-16 code unit to one byte: values up to 0x7F are kept and everything else
    /// becomes "?". Example: "é1" gives {63, 49}. A character outside the Basic Multilingual Plane
    /// takes two code units and therefore gives two "?" bytes.
    /// </summary>
    public static byte[] StringToAscii(string s)
    {
        byte[] retval = new byte[s.Length];
        for (int ix = 0; ix < s.Length; ++ix)
        {
            char ch = s[ix];
            if (ch <= 0x7f) retval[ix] = (byte) ch;
            else retval[ix] = (byte) '?';
        }

        return retval;
    }

    /// <summary>
    /// Turns downloaded image bytes into a sprite. A four-byte array, the failure result of
    /// GetImageBytesFromString, gets a random avatar from the Facebook singleton; any other array
    /// is decoded into a texture.
    /// </summary>
    public static Sprite GetSpriteFromBinary(byte[] imageData)
    {
        Sprite spriteReturn = new Sprite();

        // The check is on length alone, so any four-byte input takes the avatar path whatever its
        // content.
        if (imageData.Length == 4)
        {
            spriteReturn = SingletoneFacebook.fbInstance.GetRandomAvatarImage();
        }
        else
        {
            // The 2x2 size is only the initial allocation; LoadImage resizes the texture to the
            // decoded image. The sprite covers the whole texture, and its pivot is Vector2()
            // (0,0), the bottom-left corner.
            var texture = new Texture2D(2, 2);
            texture.LoadImage(imageData);
            spriteReturn = Sprite.Create(texture, new Rect(0f, 0f, (float) texture.width, (float) texture.height),
                new Vector2());
        }

        return spriteReturn;
    }

    /// <summary>
    /// Succeeds only for replies shaped like {"Request":[{"Status":"success"}, …]}. A null result
    /// set, a missing key or any other status gives false. The direct casts are not guarded, so a
    /// "Request" value of the wrong type, or an empty list, throws instead of returning false.
    /// </summary>
    private bool JsonCheckIsRequestSuccess(Dictionary<string, object> resultSet)
    {
        object objRequest = 0;
        if (resultSet == null)
        {
            return false;
        }

        if (resultSet.TryGetValue("Request", out objRequest))
        {
            // The entry is read again through the indexer after TryGetValue. An empty Request list
            // makes objRequestList[0] throw ArgumentOutOfRangeException.
            var objRequestList = (List<object>) resultSet["Request"];
            var objRequestRow = (Dictionary<string, object>) objRequestList[0];
            if (objRequestRow.TryGetValue("Status", out objRequest))
            {
                var statusValue = (string) objRequest;
                if (statusValue == "success")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Logs the dictionary as JSON and then serialises it with BinaryFormatter. The resulting bytes
    /// are turned into a string with Encoding.Default, so the result depends on the platform's
    /// default encoding.
    /// </summary>
    private string GetStringDataFromUserDict(Dictionary<string, object> userDict)
    {
        string jsonData = Json.Serialize(userDict);
        CylevexDebug.Log(jsonData);

        using (MemoryStream memStm = new MemoryStream())
        {
            BinaryFormatter binForm = new BinaryFormatter();
            binForm.Serialize(memStm, userDict);
            byte[] bytes = memStm.ToArray();
            CylevexDebug.Log("Byte length from INGAME " + bytes.Length);
            return System.Text.Encoding.Default.GetString(bytes);
        }
    }

    /// <summary>
    /// Collects the method name, response text and every response header into one multi-line string
    /// and writes it to the debug log.
    /// </summary>
    private void HandleWWWError(string methodName, WWW wwwRequest)
    {
        string relpy = string.Empty;
        relpy += "WWW ERROR: " + methodName + "\n";
        relpy += "text: " + wwwRequest.text + "\n";
        relpy += "headers: \n";
        Dictionary<string, string> headers = wwwRequest.responseHeaders;
        foreach (KeyValuePair<string, string> entry in headers)
        {
            relpy += entry.Key + " : " + entry.Value + "\n";
        }

        CylevexDebug.Log(relpy);
    }

    #endregion Helpers

    #region InApp Purchases Server Side

    /// <summary>
    /// Starts validation on this component directly rather than through Instance, so the coroutine
    /// stops if this particular object is disabled or destroyed.
    /// </summary>
    public void ServerSideInAppValidate(string payload, decimal revenue, string type, string contentID,
        string currency, string orderID, bool isFirst, string oppenedFrom)
    {
        StartCoroutine(WSServerSideInAppValidate(payload, revenue, type, contentID, currency, orderID, isFirst,
            oppenedFrom));
    }

    /// <summary>
    /// Records an in-app purchase and reports it to analytics. The saved record is a result code,
    /// the separator "|_|" and the raw payload, for example "0|_|&lt;payload&gt;" after a valid
    /// server check. The codes are "-1" for a network error, "-2" when no receipt is found, "-3"
    /// when the reply cannot be parsed, and otherwise the status returned by the server.
    /// </summary>
    private IEnumerator WSServerSideInAppValidate(string payload, decimal revenue, string type, string contentID,
        string currency, string orderID, bool isFirst, string oppenedFrom)
    {
        // A local flag chooses the path. When it is false, analytics are sent and the purchase is
        // saved at once with an empty result code; when it is true, the receipt is first checked
        // by the server.
        bool isIOSStore = false;

        string finalResult = string.Empty;

        if (!isIOSStore)
        {
            SingletoneAnalytics.Instance.AFInAppPurchase(revenue, type, contentID, currency, orderID);
            SingletoneAnalytics.Instance.EvFbValidPurchase(type, 1, isFirst, oppenedFrom, (float) revenue, currency);
            // finalResult is still empty at this point, so the stored record starts with "|_|".
            SaveInAppPurchase(finalResult + "|_|" + payload, contentID,
                SaveLoadData.Instance.UA_LoadAdCampaignIDPref());
            yield break;
        }

        // The store payload is expected to be a JSON object whose "Payload" field holds the
        // receipt. A missing field leaves receiptDataObj null, and ToString on it would throw.
        Dictionary<string, object> receiptData = (Dictionary<string, object>) Json.Deserialize(payload);
        object receiptDataObj = string.Empty;

        receiptData.TryGetValue("Payload", out receiptDataObj);
        string receiptDataString = receiptDataObj.ToString();

        if (!String.IsNullOrEmpty(receiptDataString))
        {
            // The receipt is wrapped twice: {"receipt-data": …} is serialised into the "jsonData"
            // string, and the store flag is sent alongside it as "True" or "False".
            Dictionary<string, object> dicTemp = new Dictionary<string, object>();
            dicTemp.Add("receipt-data", receiptDataString);

            Dictionary<string, object> dicTemp2 = new Dictionary<string, object>();
            dicTemp2.Add("jsonData", Json.Serialize(dicTemp));
            dicTemp2.Add("isIOSStore", isIOSStore.ToString());

            byte[] requestData = GetDataFromJson(dicTemp2);

            WWW www = new WWW("https://service.example/GameService.svc/ValidateIOSInAppPurchase",
                requestData, GetHttpHeaderJson());


            while (!www.isDone)
            {
                yield return null;
            }

            // Any transport error is recorded as "-1", and neither analytics event is sent.
            if (www.error != null)
            {
                finalResult = "-1";
                CylevexDebug.LogWarning("WSServerSideInAppValidate www.error");
            }
            else
            {
                CylevexDebug.LogWarning("WSServerSideInAppValidate OK: " + www.text);
                // The body is a JSON string containing JSON, so the first Deserialize returns text
                // and the second parses it into a dictionary.
                string deserializeRes = (string) Json.Deserialize(www.text);

                try
                {
                    Dictionary<string, object> dicRes =
                        (Dictionary<string, object>) Json.Deserialize(deserializeRes);

                    object statusObj = string.Empty;

                    dicRes.TryGetValue("status", out statusObj);
                    finalResult = statusObj.ToString();

                    CylevexDebug.Log("WSServerSideInAppValidate status: " + statusObj.ToString());

                    // Only a server status of "0" counts as valid and triggers the attribution and
                    // Facebook purchase events.
                    if (finalResult == "0")
                    {
                        SingletoneAnalytics.Instance.AFInAppPurchase(revenue, type, contentID, currency, orderID);
                        SingletoneAnalytics.Instance.EvFbValidPurchase(type, 1, isFirst, oppenedFrom,
                            (float) revenue, currency);

                        CylevexDebug.Log("WSServerSideInAppValidate server-side valid");
                    }
                    else
                    {
                        CylevexDebug.Log("WSServerSideInAppValidate server-side NOTvalid");
                    }
                }
                catch
                {
                    // Any exception while reading the reply, such as a non-object result or a
                    // missing "status", is recorded as "-3".
                    finalResult = "-3";
                }
            }
        }
        else
        {
            finalResult = "-2";
            CylevexDebug.Log("WSServerSideInAppValidate nije nasao receiptDataString");
        }

        // Whatever code was reached is saved together with the payload, so failed validations are
        // stored as well.
        SaveInAppPurchase(finalResult + "|_|" + payload, contentID, SaveLoadData.Instance.UA_LoadAdCampaignIDPref());
    }

    #endregion InApp Purchases Server Side

    /// <summary>
    /// Downloads the user's server-side record by device and merges it into a new User. Server
    /// values are used for FB ID, lives, gold, purple stars, boosters, super balls, last save time
    /// and per-level scores; everything else is copied from the current myUser. The outcome goes to
    /// SaveLoadData.Instance.tempUserFromDB, with a default user on timeout, network error or an
    /// unsuccessful reply.
    /// </summary>
    public IEnumerator WSGetAllUserData()
    {
        // Cleared first and set again only on the success path, so a reader can tell a real server
        // load from the default fallback.
        SaveLoadData.Instance.isUserLoadedFromDB = false;
        float timer = 0f;
        bool failed = false;
        User userTemp = new User();
        // The array sizes match the server columns Booster1…Booster5 and SuperBall1…SuperBall2
        // read below.
        var tempBoosters = new int[5];
        var tempSuperBalls = new int[2];
        var levelsScore = new Dictionary<int, int>();
        var challengeStarLevels = new List<int>();

        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("deviceModel", SystemInfo.deviceModel);
        dicTemp.Add("deviceName", SystemInfo.deviceName);
        dicTemp.Add("deviceType", SystemInfo.deviceType.ToString());
        dicTemp.Add("operatingSystem", SystemInfo.operatingSystem);
        // The number of levels in the game is sent as text with the device details.
        dicTemp.Add("maxlevel", MetaData.GetNumberOfAllLevels().ToString());

        string url = webServiceUrl + "GetAllUserData";
        byte[] requestData = GetDataFromJson(dicTemp);
        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        // Ten-second limit. The timer adds Time.deltaTime each frame, so it measures scaled game
        // time; a paused time scale stops it from advancing.
        while (!www.isDone)
        {
            if (timer > 10f)
            {
                failed = true;
                break;
            }

            timer += Time.deltaTime;
            yield return null;
        }

        // On timeout the request is disposed to abort it, and a default user is produced.
        if (failed)
        {
            www.Dispose();
            userTemp = User.ReturnDefaultUser();

            CylevexDebug.LogWarning("www error GetAllUserData: TimeOut: " + timer + "s");
        }
        else
        {
            if (www.error != null)
            {
                userTemp = User.ReturnDefaultUser();
                CylevexDebug.Log("www error GetAllUserData: " + www.error);
            }
            else
            {
                string deserializeRes = (string) Json.Deserialize(www.text);
                CylevexDebug.Log("GetAllUserData SUCCESS: " + deserializeRes);

                Dictionary<string, object> resultSet =
                    (Dictionary<string, object>) Json.Deserialize(deserializeRes);
                if (JsonCheckIsRequestSuccess(resultSet))
                {
                    // Table holds a single user row; an empty list throws here and ends the
                    // coroutine without writing tempUserFromDB.
                    var tableList = (List<object>) resultSet["Table"];
                    var userTable = (Dictionary<string, object>) tableList[0];

                    userTemp.FBID = userTable["FBUserID"].ToString();
                    userTemp.Lives = Convert.ToInt32((userTable["Lives"]));
                    userTemp.Gold = Convert.ToInt32((userTable["Gold"]));
                    userTemp.PurpleStars = Convert.ToInt32((userTable["PurpleStars"]));

                    for (int j = 0; j < tempBoosters.Length; j++)
                    {
                        tempBoosters[j] = Convert.ToInt32((userTable["Booster" + (j + 1)]));
                    }

                    for (int j = 0; j < tempSuperBalls.Length; j++)
                    {
                        // A server value of -1 means the column has no value, so the local count
                        // for that super ball is kept. Example: server {-1, 4} with local {2, 0}
                        // gives {2, 4}.
                        var superBall = Convert.ToInt32((userTable["SuperBall" + (j + 1)]));

                        if (superBall == -1)
                        {
                            tempSuperBalls[j] = myUser.SuperBalls[j];
                        }
                        else
                        {
                            tempSuperBalls[j] = superBall;
                        }
                    }

                    // From here on, fields come from the current myUser, so the merged user keeps
                    // device values for everything the server does not store.
                    userTemp.ArenaLives = myUser.GetArenaLives();
                    userTemp.Boosters = tempBoosters;
                    userTemp.SuperBalls = tempSuperBalls;
                    userTemp.LastSaveTime = userTable["LastSaveTime"].ToString();

                    userTemp.Last5LivesTime = myUser.Last5LivesTime;
                    userTemp.Last5ArenaLivesTime = myUser.Last5ArenaLivesTime;
                    // The level-change record starts empty because the scores below come straight
                    // from the server.
                    userTemp.LevelChanged = new Dictionary<int, int>();
                    userTemp.DailyPrizeCounter = myUser.DailyPrizeCounter;
                    userTemp.DailyPrizeLastDate = myUser.DailyPrizeLastDate;
                    userTemp.RateItLastDate = myUser.RateItLastDate;
                    userTemp.ListOfReceivedMessages = myUser.ListOfReceivedMessages;
                    userTemp.SoundMusicSettings = new bool[] {myUser.SoundSettings, myUser.MusicSettings};
                    userTemp.GoogleServiceID = myUser.GoogleServiceID;
                    userTemp.TutorialWatched = myUser.TutorialWatched;
                    userTemp.GoldPurchased = myUser.GoldPurchased;
                    userTemp.DaysPlayedRowCounter = myUser.DaysPlayedRowCounter;
                    userTemp.DaysPlayedRowLastDate = myUser.DaysPlayedRowLastDate;
                    userTemp.GateStartDate = myUser.GateStartDate;
                    userTemp.GatesPassed = myUser.GatesPassed;
                    userTemp.LastLevelFailCounter = myUser.LastLevelFailCounter;
                    userTemp.LastArenaLevelFailCounter = myUser.LastArenaLevelFailCounter;
                    userTemp.LevelFailCounter = myUser.LevelFailCounter;
                    userTemp.BannedFreindsSendLives = myUser.bannedFriendsSendLives;
                    userTemp.LevelFailPassHistory = myUser.levelFailPassHistoryByLvl;
                    userTemp.InfinityLivesPlayTimeEnd = myUser.InfinityLivesPlayTimeEnd.ToString();
                    userTemp.InfinityArenaLivesPlayTimeEnd = myUser.InfinityArenaLivesPlayTimeEnd.ToString();
                    userTemp.MyQuests = myUser.MyQuests;
                    userTemp.QuestsVersion = myUser.QuestsVersion;
                    userTemp.ModelData = myUser.userModel;
                    userTemp.BeginnerInfinityLifesState = myUser.BeginnerInfinityLifesState;
                    userTemp.TreasureChests = myUser.TreasureChests;
                    userTemp.InitialOfferShowCounter = myUser.InitialOfferShowCounter;
                    userTemp.InstalledVersion = myUser.InstalledVersion;
                    userTemp.InitialFirstTimeUnder6 = myUser.InitialFirstTimeUnder6;
                    userTemp.questsOnHold = myUser.questsOnHold;
                    userTemp.arena = myUser.arena;
                    userTemp.privacyPolicyAccepted = myUser.privacyPolicyAccepted;
                    userTemp.wheelOfFortune = myUser.wheelOfFortune;
                    userTemp.starsCollected = myUser.starsCollected;

                    userTemp.piggyProgress = myUser.PiggyProgress;
                    userTemp.piggyState = myUser.PiggyState;
                    userTemp.piggyTimer = myUser.PiggyTimer;
                    userTemp.piggyLevelActivated = myUser.PiggyLevelActivated;

                    userTemp.pumpkinCounter = myUser.PumpkinCounter;
                    userTemp.pumpkinTimerStart = myUser.PumpkinTimerStart;
                    userTemp.pumpkinAdWatched = myUser.PumpkinAdWatched;

                    // Table1 lists one row per played level with LVL, LVLScore and a ChallengeStar
                    // flag.
                    var levelsSet = (List<object>) resultSet["Table1"];
                    for (int i = 0; i < levelsSet.Count; i++)
                    {
                        var resultRow = (Dictionary<string, object>) levelsSet[i];

                        // Dictionary.Add throws if the server repeats a level number, which ends
                        // the coroutine before the result is stored.
                        levelsScore.Add(Convert.ToInt32(resultRow["LVL"]), Convert.ToInt32(resultRow["LVLScore"]));

                        // Levels flagged with a challenge star are collected separately into
                        // LevelPurpleStar.
                        if (Convert.ToBoolean(resultRow["ChallengeStar"]))
                        {
                            challengeStarLevels.Add(Convert.ToInt32(resultRow["LVL"]));
                        }
                    }

                    userTemp.LevelsScores = levelsScore;
                    userTemp.LevelPurpleStar = challengeStarLevels;
                    // The same score dictionary object is shared by the temp user and
                    // myUser.LevelsScoresFromDB, and the loaded flag tells other code the server
                    // scores are available.
                    myUser.LevelsScoresFromDB = levelsScore;
                    myUser.AreLevelsFromDBLoaded = true;

                    string eMail = userTable["GoogleEmail"].ToString();

                    // The server sends "n/a" when there is no email; that becomes an empty string.
                    myUser.GoogleEmail = eMail == "n/a" ? string.Empty : userTable["GoogleEmail"].ToString();

                    myUser.DateCreated = userTable["DateCreated"].ToString();
                    myUser.DateNowFromServer = userTable["DateFromServer"].ToString();

                    SaveLoadData.Instance.isUserLoadedFromDB = true;
                }
                else
                {
                    userTemp = User.ReturnDefaultUser();
                }
            }
        }

        // Reached after a network error, a bad status or success; only the timeout path and
        // exceptions skip it. A failed load stores the default user rather than leaving the
        // previous value.
        SaveLoadData.Instance.tempUserFromDB = userTemp;
    }

    /// <summary>
    /// Links the Facebook account to this device on the server. The outcome is read later from
    /// fields on the Facebook singleton, not returned.
    /// </summary>
    public void UpdateFacebookAccount(int IsOverride, string FBID, string FBemail, string FBName)
    {
        Instance.StartCoroutine(WSUpdateFacebookAccount(IsOverride, FBID, FBemail, FBName));
    }

    /// <summary>
    /// Posts the link request with a three-second timeout. It writes the server's resultNumber and
    /// activeUserLvlCount to the Facebook singleton's temp fields; -1 and 0 remain when the request
    /// times out, fails or the reply is unsuccessful.
    /// </summary>
    public IEnumerator WSUpdateFacebookAccount(int IsOverride, string FBID, string FBemail, string FBName)
    {
        float timer = 0f;
        bool failed = false;
        int resultResponse = -1;
        int resultActiveUserLVLCount = 0;

        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("FBUserID", FBID);
        dicTemp.Add("isOverride", IsOverride.ToString());
        dicTemp.Add("FBEmail", FBemail);
        dicTemp.Add("FBName", FBName);
        string url = webServiceUrl + "UpdateFacebookAccount";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            if (timer > 3f)
            {
                failed = true;
                break;
            }

            timer += Time.deltaTime;
            yield return null;
        }

        // On timeout the request is aborted and the default -1 and 0 are written immediately,
        // before the coroutine ends.
        if (failed)
        {
            www.Dispose();
            CylevexDebug.Log("www error UpdateFacebookAccount: TimeOut: " + timer + "s");
            SingletoneFacebook.fbInstance.tempUpdateFacebookAccountResult = resultResponse;
            SingletoneFacebook.fbInstance.tempUpdateFBAccountRemoteLVLCount = resultActiveUserLVLCount;
            yield break;
        }
        else
        {
            if (www.error != null)
            {
                CylevexDebug.Log("www error UpdateFacebookAccount: " + www.error);
            }
            else
            {
                string deserializeRes = (string) Json.Deserialize(www.text);
                CylevexDebug.Log("UpdateFacebookAccount SUCCESS: " + deserializeRes);

                Dictionary<string, object> resultSet =
                    (Dictionary<string, object>) Json.Deserialize(deserializeRes);

                // Only a successful reply replaces the defaults; a network error or a failed
                // status falls through to the final assignment with -1 and 0.
                if (JsonCheckIsRequestSuccess(resultSet))
                {
                    var resultList = (List<object>) resultSet["Table"];
                    var resultRow = (Dictionary<string, object>) resultList[0];

                    int resultNumber = Convert.ToInt32((resultRow["resultNumber"]));
                    int activeUserLvlCount = Convert.ToInt32((resultRow["activeUserLvlCount"]));

                    resultResponse = resultNumber;
                    resultActiveUserLVLCount = activeUserLvlCount;
                }
            }
        }

        SingletoneFacebook.fbInstance.tempUpdateFacebookAccountResult = resultResponse;
        SingletoneFacebook.fbInstance.tempUpdateFBAccountRemoteLVLCount = resultActiveUserLVLCount;
    }

    /// <summary>
    /// Unlinks the Facebook account from this device with a five-second limit. Only
    /// tempUpdateFacebookAccountResult is written: resultNumber on success, otherwise -1.
    /// </summary>
    public IEnumerator WSDeactiveFacebookAccount(string FBID, string FBemail, string FBName)
    {
        float timer = 0f;
        bool failed = false;
        int resultResponse = -1;

        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("FBUserID", FBID);
        dicTemp.Add("FBEmail", FBemail);
        dicTemp.Add("FBName", FBName);
        string url = webServiceUrl + "DeactiveFacebookAccount";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            if (timer > 5f)
            {
                failed = true;
                break;
            }

            timer += Time.deltaTime;
            yield return null;
        }

        if (failed)
        {
            www.Dispose();
            CylevexDebug.Log("www error DeactiveFacebookAccount: TimeOut: " + timer + "s");
            SingletoneFacebook.fbInstance.tempUpdateFacebookAccountResult = resultResponse;
            yield break;
        }
        else
        {
            if (www.error != null)
            {
                CylevexDebug.Log("www error DeactiveFacebookAccount: " + www.error);
            }
            else
            {
                string deserializeRes = (string) Json.Deserialize(www.text);
                CylevexDebug.Log("DeactiveFacebookAccount SUCCESS: " + deserializeRes);

                Dictionary<string, object> resultSet =
                    (Dictionary<string, object>) Json.Deserialize(deserializeRes);

                if (JsonCheckIsRequestSuccess(resultSet))
                {
                    var resultList = (List<object>) resultSet["Table"];
                    var resultRow = (Dictionary<string, object>) resultList[0];

                    int resultNumber = Convert.ToInt32((resultRow["resultNumber"]));

                    resultResponse = resultNumber;
                }
            }
        }

        SingletoneFacebook.fbInstance.tempUpdateFacebookAccountResult = resultResponse;
    }

    /// <summary>
    /// Sets the in-progress flag before starting the coroutine, so the next Update check sees the
    /// request as busy even though the coroutine has not run yet.
    /// </summary>
    public void SyncLevelData(Dictionary<int, int> levelsDiefference)
    {
        syncingLevelInProgress = true;
        Instance.StartCoroutine(WSSyncLevelData(levelsDiefference));
    }

    /// <summary>
    /// Encodes the differences as "level-score-star" triples joined by ";". Example: {12:3, 15:1}
    /// where only level 15's challenge is passed gives "12-3-0;15-1-1". The text is sent with a
    /// snapshot of the player's resources as a log line.
    /// </summary>
    private IEnumerator WSSyncLevelData(Dictionary<int, int> levelsDiefference)
    {
        string levelData = string.Empty;
        int firstIteration = 0;
        foreach (var level in levelsDiefference)
        {
            int levelPurple;
            // The third number is 1 when the player has passed the level's challenge, otherwise 0.
            if (myUser.IsLevelChallengePassed(Convert.ToInt32(level.Key)))
            {
                levelPurple = 1;
            }
            else
            {
                levelPurple = 0;
            }

            // Only the first triple is written without a leading ";" separator.
            if (firstIteration == 0)
            {
                levelData += level.Key + "-" + level.Value + "-" + levelPurple;
            }
            else
            {
                levelData += ";" + level.Key + "-" + level.Value + "-" + levelPurple;
            }

            firstIteration++;
        }

        // Snapshot of lives, gold, boosters, platform and version, tagged "LevelPassed", sent to
        // the server as the log text for this sync.
        string logDescription = "Lives: " + myUser.GetLives() + "ArenaLives: " + myUser.GetArenaLives() + ";Gold: " +
                                myUser.Gold + ";Booster1: " + myUser.Boosters[0] + ";Booster2: " + myUser.Boosters[1]
                                + ";Booster3: " + myUser.Boosters[2] + ";Booster4: " + myUser.Boosters[3]
                                + ";Booster5: " + myUser.Boosters[4] + ";LastSaveTime: " + myUser.Last5LivesTime
                                + ";Platform: " + SaveLoadData.Instance.GetPlayingPlatform() +
                                ";Point: LevelPassed;AppVersion: " + myUser.applicationVersion
        ;
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("levelData", levelData);
        dicTemp.Add("log", logDescription);

        string url = webServiceUrl + "SyncLevelData";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        // A transport error keeps the queue head and marks the attempt as failed, so
        // CheckSyncingLevelData retries it later.
        if (www.error != null)
        {
            syncLevelSuccess = false;
            CylevexDebug.Log("www error SyncLevelData: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("SyncLevelData SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            // On success the head of syncingLevelList is dropped and its attempt counter reset.
            if (JsonCheckIsRequestSuccess(resultSet))
            {
                syncLevelSuccess = true;
                RemoveSyncingLevelFromList();
            }
            else
            {
                syncLevelSuccess = false;
            }
        }

        // Cleared last, after success or failure, so the next queue check may act. An exception
        // earlier in the method would leave it set.
        syncingLevelInProgress = false;
    }

    /// <summary>
    /// Sends all arena scores as "level-score" pairs joined by ";", for example {3:7, 5:2} gives
    /// "3-7;5-2". It uses the Facebook ID and the current arena version. The reply is logged and
    /// checked, but nothing is changed here.
    /// </summary>
    private IEnumerator WSSyncArenaLevelData()
    {
        string levelData = string.Empty;
        var firstIteration = 0;

        foreach (var level in myUser.arena.arenaScores)
        {
            if (firstIteration == 0)
            {
                levelData += level.Key + "-" + level.Value;
            }
            else
            {
                levelData += ";" + level.Key + "-" + level.Value;
            }

            firstIteration++;
        }

        var logDescription = "Lives: " + myUser.GetLives() + "ArenaLives: " + myUser.GetArenaLives() + ";Gold: " +
                             myUser.Gold + ";Booster1: " + myUser.Boosters[0] + ";Booster2: " + myUser.Boosters[1]
                             + ";Booster3: " + myUser.Boosters[2] + ";Booster4: " + myUser.Boosters[3]
                             + ";Booster5: " + myUser.Boosters[4] + ";LastSaveTime: " + myUser.Last5LivesTime
                             + ";Platform: " + SaveLoadData.Instance.GetPlayingPlatform() +
                             ";Point: ArenaLevelPassed;AppVersion: " + myUser.applicationVersion;

        var dicTemp = new Dictionary<string, object>();
        dicTemp.Add("fbID", myUser.FBID);
        dicTemp.Add("version", myUser.arena.version);
        dicTemp.Add("levelData", levelData);
        dicTemp.Add("log", logDescription);

        var url = webServiceUrl + "SyncArenaLevelData";

        var requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.Log("www error SyncLevelData: " + www.error);
        }
        else
        {
            var deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("SyncArenaLevelData SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
            }
        }
    }

    /// <summary>
    /// Fetches lives that friends have sent to this player.
    /// </summary>
    public void GetWaitingLives()
    {
        Instance.StartCoroutine(WSGetWaitingLives());
    }

    /// <summary>
    /// Turns each waiting row into a "life" message from its sender. Messages already in the
    /// received list are skipped, and when at least one is new, the batch is added, an analytics
    /// event is sent and the user data is saved.
    /// </summary>
    private IEnumerator WSGetWaitingLives()
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBUserIDTo", myUser.FBID);
        string url = webServiceUrl + "FB_GetWaitingLives";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.Log("www error FB_GetWaitingLives: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("GetWaitingLives SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                List<Message> messageListTemp = new List<Message>();
                List<Message> messageListToAdd = new List<Message>();
                bool isExist = false;

                // Each row in Table needs an FBUserIDFrom column; it becomes the message sender.
                List<object> lives = (List<object>) resultSet["Table"];

                for (int i = 0; i < lives.Count; i++)
                {
                    Dictionary<string, object> live = (Dictionary<string, object>) lives[i];
                    string messageSender = Convert.ToString(live["FBUserIDFrom"]);

                    messageListTemp.Add(new Message("life", messageSender, string.Empty, "Sent you a life!"));
                }

                // Duplicates are detected with Message.Equals against every stored message. The
                // inner loop keeps going after a match, which does not change the result.
                foreach (Message msgTemp in messageListTemp)
                {
                    isExist = false;

                    foreach (Message msg in myUser.ListOfReceivedMessages)
                    {
                        if (msgTemp.Equals(msg))
                        {
                            isExist = true;
                        }
                    }

                    if (!isExist)
                    {
                        messageListToAdd.Add(msgTemp);
                    }
                }

                // The save is requested only when something was added, so a poll with nothing new
                // writes nothing.
                if (messageListToAdd.Count > 0)
                {
                    myUser.AddRangeMessageOfMessage(messageListToAdd);
                    SingletoneAnalytics.Instance.EventSocialEngagement("FBLifeReceved");
                    SaveLoadData.Instance.SaveUserDataInstance("WSGetWaitingLives", true);
                }
            }
        }
    }

    /// <summary>
    /// Fetches life requests that friends have sent to this player.
    /// </summary>
    public void GetWaitingAsks()
    {
        Instance.StartCoroutine(WSGetWaitingAsks());
    }

    /// <summary>
    /// Like WSGetWaitingLives but builds "ask" messages, and it also starts an AskIsUsed request
    /// for each new ask so the server records it as delivered.
    /// </summary>
    private IEnumerator WSGetWaitingAsks()
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBUserIDFrom", myUser.FBID);
        string url = webServiceUrl + "GetWaitingAsks";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error GetWaitingAsks: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("GetWaitingAsks SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                List<Message> messageListTemp = new List<Message>();
                List<Message> messageListToAdd = new List<Message>();
                bool isExist = false;

                List<object> lives = (List<object>) resultSet["Table"];

                for (int i = 0; i < lives.Count; i++)
                {
                    Dictionary<string, object> live = (Dictionary<string, object>) lives[i];
                    string messageSender = Convert.ToString(live["FBUserIDFrom"]);
                    messageListTemp.Add(new Message("ask", messageSender, string.Empty, "Ask you for life!"));
                }

                foreach (Message msgTemp in messageListTemp)
                {
                    isExist = false;

                    foreach (Message msg in myUser.ListOfReceivedMessages)
                    {
                        if (msgTemp.Equals(msg))
                        {
                            isExist = true;
                        }
                    }

                    if (!isExist)
                    {
                        messageListToAdd.Add(msgTemp);
                        // One extra request per new ask, started before the messages are added
                        // locally.
                        AskIsUsed(msgTemp.messageSender);
                    }
                }

                if (messageListToAdd.Count > 0)
                {
                    myUser.AddRangeMessageOfMessage(messageListToAdd);
                    SingletoneAnalytics.Instance.EventSocialEngagement("FBAskReceved");
                    SaveLoadData.Instance.SaveUserDataInstance("WSGetWaitingAsks", true);
                }
            }
        }
    }

    /// <summary>
    /// Marks a save as in progress and starts the request. Only lastSaveTime and log are forwarded
    /// to WSSaveUserData.
    /// </summary>
    public void SaveUserData(string lastSaveTime, string log, string saveOnDB, string serializedUserData)
    {
        saveingInProgress = true;
        Instance.StartCoroutine(WSSaveUserData(lastSaveTime, log));
    }

    /// <summary>
    /// Posts the device's counters (lives, gold, five boosters, purple stars, two super balls), the
    /// reformatted save time, the log text and the ad campaign ID. On success the head of the save
    /// queue is removed; on failure saveSuccess is cleared so the queue retries.
    /// </summary>
    private IEnumerator WSSaveUserData(string lastSaveTime, string log)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("lives", myUser.GetLives().ToString());
        dicTemp.Add("gold", myUser.Gold.ToString());

        dicTemp.Add("booster1", myUser.Boosters[0].ToString());
        dicTemp.Add("booster2", myUser.Boosters[1].ToString());
        dicTemp.Add("booster3", myUser.Boosters[2].ToString());
        dicTemp.Add("booster4", myUser.Boosters[3].ToString());
        dicTemp.Add("booster5", myUser.Boosters[4].ToString());

        // The time string is parsed with the current culture and rewritten as month/day/year with
        // a 24-hour clock followed by the AM/PM designator. Text that cannot be parsed throws
        // here, which ends the coroutine with saveingInProgress still true.
        dicTemp.Add("lastSaveTime", Convert.ToDateTime(lastSaveTime).ToString("MM/dd/yyyy HH:mm:ss tt"));

        dicTemp.Add("log", log);

        dicTemp.Add("purpleStars", myUser.PurpleStars.ToString());

        dicTemp.Add("superBall1", myUser.SuperBalls[0].ToString());
        dicTemp.Add("superBall2", myUser.SuperBalls[1].ToString());

        dicTemp.Add("campaignID", SaveLoadData.Instance.UA_LoadAdCampaignIDPref());

        // A log mentioning "ArenaLevelPassed" also starts an arena score sync, but only for a
        // player with a Facebook ID other than "0" whose arena's DBSync check passes. That sync
        // runs alongside this save.
        if (log.Contains("ArenaLevelPassed") && myUser.FBID != "0" && myUser.arena.DBSync())
        {
            Instance.StartCoroutine(WSSyncArenaLevelData());
        }            

        string url = webServiceUrl + "SaveUserData";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        // A transport error keeps the entry at the head of the queue for CheckSaveData to retry.
        if (www.error != null)
        {
            saveSuccess = false;
            CylevexDebug.LogWarning("www error SaveUserData: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("SaveUserData SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                saveSuccess = true;
                RemoveSaveFromList();
            }
            else
            {
                saveSuccess = false;
            }
        }

        // Cleared at the end of every path that gets this far, which lets the next queue check
        // proceed.
        saveingInProgress = false;
    }

    /// <summary>
    /// Uploads the player's avatar bytes as base64, linked by device ID. The reply is only logged.
    /// </summary>
    public void UpdateFacebookImage(byte[] imageData)
    {
        Instance.StartCoroutine(WSUpdateFacebookImage(imageData));
    }

    private IEnumerator WSUpdateFacebookImage(byte[] imageData)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("imageData", GetImageStringFromBytes(imageData));

        string url = webServiceUrl + "UpdateFacebookImage";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error UpdateFacebookImage: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("UpdateFacebookImage SUCCESS: " + deserializeRes);
        }
    }

    /// <summary>
    /// Fetches friends' level scores for the given ID list using the V2 endpoint.
    /// </summary>
    public void GetLevelsScoreByFBUser(string FBFriendsIDs)
    {
        Instance.StartCoroutine(WSGetLevelsScoreByFBUserV2(FBFriendsIDs));
    }

    /// <summary>
    /// Older format: each row is one (FBUserID, LVL, LVLScore) triple, and scores are added into
    /// the friend's existing dictionary in tempFriendsLevels.
    /// </summary>
    public IEnumerator WSGetLevelsScoreByFBUser(string FBFriendsIDs)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBFriendsIDs", FBFriendsIDs);

        string url = webServiceUrl + "GetLevelsScoreByFBUser";

        byte[] requestData = GetDataFromJson(dicTemp);
        CylevexDebug.Log("*** WSGetLevelsScoreByFBUser start WWW ***");
        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error GetLevelsScoreByFBUser: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                List<object> lives = (List<object>) resultSet["Table"];

                for (int i = 0; i < lives.Count; i++)
                {
                    Dictionary<string, object> live = (Dictionary<string, object>) lives[i];
                    string fbUserID = Convert.ToString(live["FBUserID"]);
                    int lvl = Convert.ToInt32((live["LVL"]));
                    int lvlScore = Convert.ToInt32((live["LVLScore"]));

                    // Dictionary.Add throws if a friend already has a score for that level, which
                    // ends the coroutine and leaves later rows unprocessed.
                    if (SingletoneFacebook.fbInstance.tempFriendsLevels.ContainsKey(fbUserID))
                    {
                        SingletoneFacebook.fbInstance.tempFriendsLevels [fbUserID].Add (lvl, lvlScore);
                    }
                    else
                    {
                        SingletoneFacebook.fbInstance.tempFriendsLevels.Add (fbUserID,
                            new Dictionary<int, int> {{lvl, lvlScore}});
                    }
                }
            }
        }
    }

    /// <summary>
    /// V2 format: Table is an object keyed by friend ID whose values map level numbers to scores.
    /// Example: {"123":{"4":2,"5":3}} stores {4:2, 5:3} for "123".
    /// </summary>
    public IEnumerator WSGetLevelsScoreByFBUserV2(string FBFriendsIDs)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBFriendsIDs", FBFriendsIDs);

        string url = webServiceUrl + "GetLevelsScoreByFBUserV2";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error GetLevelsScoreByFBUser: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);
            if (JsonCheckIsRequestSuccess(resultSet))
            {
                Dictionary<string, object> lives = (Dictionary<string, object>) resultSet["Table"];

                foreach (var friendProgressData in lives)
                {
                    string fbUserID = friendProgressData.Key;
                    Dictionary<string, object> lvlsProgress =
                        (Dictionary<string, object>) friendProgressData.Value;
                    Dictionary<int, int> friendProgress = new Dictionary<int, int>();

                    foreach (var levelProgress in lvlsProgress)
                    {
                        // Keys arrive as JSON object keys, which are strings, so both the level
                        // number and the score are converted to int.
                        friendProgress.Add(Convert.ToInt32(levelProgress.Key), Convert.ToInt32(levelProgress.Value));
                    }

                    // Each friend's entry is replaced as a whole, not merged, so levels missing
                    // from the reply disappear for that friend.
                    if (!SingletoneFacebook.fbInstance.tempFriendsLevels.ContainsKey(fbUserID))
                    {
                        SingletoneFacebook.fbInstance.tempFriendsLevels.Add(fbUserID, friendProgress);
                    }
                    else
                    {
                        SingletoneFacebook.fbInstance.tempFriendsLevels[fbUserID] = friendProgress;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same shape as the V2 level-score fetch, but for the current arena version, storing into
    /// tempFriendsArenaLevels.
    /// </summary>
    public IEnumerator WSGetArenaLevelScores(string FBFriendsIDs)
    {
        var dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBFriendsIDs", FBFriendsIDs);
        dicTemp.Add("Version", myUser.arena.version);

        var url = webServiceUrl + "GetArenaLevelScores";

        var requestData = GetDataFromJson(dicTemp);

        var www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error WSGetArenaLevelScores: " + www.error);
        }
        else
        {
            var deserializeRes = (string) Json.Deserialize(www.text);
            var resultSet = (Dictionary<string, object>) Json.Deserialize(deserializeRes);
            if (JsonCheckIsRequestSuccess(resultSet))
            {
                var lives = (Dictionary<string, object>) resultSet["Table"];

                foreach (var friendProgressData in lives)
                {
                    var fbUserID = friendProgressData.Key;
                    var lvlsProgress = (Dictionary<string, object>) friendProgressData.Value;
                    var friendProgress = new Dictionary<int, int>();

                    foreach (var levelProgress in lvlsProgress)
                    {
                        friendProgress.Add(Convert.ToInt32(levelProgress.Key), Convert.ToInt32(levelProgress.Value));
                    }

                    if (!SingletoneFacebook.fbInstance.tempFriendsArenaLevels.ContainsKey(fbUserID))
                    {
                        SingletoneFacebook.fbInstance.tempFriendsArenaLevels.Add(fbUserID, friendProgress);
                    }
                    else
                    {
                        SingletoneFacebook.fbInstance.tempFriendsArenaLevels[fbUserID] = friendProgress;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends one life to a friend, identified by Facebook IDs. The reply is only logged.
    /// </summary>
    public void InsertLife(string fbFriendId, string description)
    {
        Instance.StartCoroutine(WSInsertLife(fbFriendId, description));
    }

    private IEnumerator WSInsertLife(string fbFriendId, string description)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        dicTemp.Add("FBUserIDFrom", myUser.FBID);
        dicTemp.Add("FBUserIDTo", fbFriendId);
        dicTemp.Add("description", description);

        string url = webServiceUrl + "FB_InsertLife";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error InsertLife: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("InsertLife SUCCESS: " + deserializeRes);
        }
    }

    /// <summary>
    /// Records a life request to a friend. Both the device ID and Facebook IDs are sent, with the
    /// date supplied by the caller.
    /// </summary>
    public void InsertAsk(string dateNow, string fbFriendId, string description)
    {
        Instance.StartCoroutine(WSInsertAsk(dateNow, fbFriendId, description));
    }

    private IEnumerator WSInsertAsk(string dateNow, string fbFriendId, string description)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("date", dateNow);
        dicTemp.Add("FBUserIDFrom", myUser.FBID);
        dicTemp.Add("FBUserIDTo", fbFriendId);
        dicTemp.Add("desription", description);

        string url = webServiceUrl + "InsertAsk";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error InsertAsk: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("InsertAsk SUCCESS: " + deserializeRes);
        }
    }

    /// <summary>
    /// Tells the server that a friend's ask has been received; called by WSGetWaitingAsks for each
    /// new ask.
    /// </summary>
    private void AskIsUsed(string FbFriendID)
    {
        Instance.StartCoroutine(WSAskIsUsed(FbFriendID));
    }

    private IEnumerator WSAskIsUsed(string FbFriendID)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("userFBID", myUser.FBID);
        dicTemp.Add("FbFriendID", FbFriendID);

        string url = webServiceUrl + "AskIsUsed";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error AskIsUsed: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("AskIsUsed SUCCESS: " + deserializeRes);
        }
    }

    /// <summary>
    /// Checks for a service message, which is only requested on Mondays.
    /// </summary>
    public void GetWaitingMessages()
    {
        Instance.StartCoroutine(WSCheckRecevingMessages());
    }

    /// <summary>
    /// Requests this device's service message for today. When the reply succeeds, a message built
    /// from the first row is added to the received list if it is not already there. The map flag is
    /// raised and the user data saved.
    /// </summary>
    private IEnumerator WSCheckRecevingMessages()
    {
        DateTime nowDate = DateTime.Now;

        // The "d" format on DayOfWeek gives its numeric value, and Monday is 1, so on any other
        // local weekday the coroutine ends without a request.
        if (string.Format("{0:d}", nowDate.DayOfWeek) != "1")
        {
            yield break;
        }

        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("deviceID", myUser.DeviceID);
        // Only the date part of the local time is sent, formatted with the current culture.
        dicTemp.Add("date", nowDate.Date.ToString());

        string url = webServiceUrl + "GetCylevexMessages";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error GetWaitingMessages: " + www.error);
        }
        else
        {
            var deserializeRes = (string) Json.Deserialize(www.text);
            
            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                var messageListToAdd = new List<Message>();

                var table = (List<object>) resultSet["Table"];
                // Only the first row is used; an empty Table throws here.
                var messageTable = (Dictionary<string, object>) table[0];

                // The sender is a fixed prefix followed by the current date-time text, the message
                // id is "1", and the body is the localized "free_3lives_received" text.
                messageListToAdd.Add(new Message(messageTable["MessageType"].ToString(),
                    "CylevexCylevex" + DateTime.Now, "1", Language.Get("free_3lives_received")));

                bool isFound = false;

                foreach (Message msg in messageListToAdd)
                {
                    bool isExist = false;

                    foreach (Message msgTemp in myUser.ListOfReceivedMessages)
                    {
                        if (msgTemp.Equals(msg))
                        {
                            isExist = true;
                        }
                    }

                    if (!isExist)
                    {
                        // Raises a static flag on Map so the map scene can react to the new
                        // message.
                        Map.wokaMessageRecived = true;
                        myUser.AddMessageToList(msg);
                        isFound = true;
                    }

                    // The save sits inside the loop, but with one message in the list it runs at
                    // most once per call.
                    if (isFound)
                    {
                        SaveLoadData.Instance.SaveUserDataInstance("AddMessageToList", true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tells the server that a message of the given type was handled, using the device ID.
    /// </summary>
    private void ConfirmMessage(string messageType)
    {
        Instance.StartCoroutine(WSConfirmMessage(messageType));
    }

    private IEnumerator WSConfirmMessage(string messageType)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("messageType", messageType);

        string url = webServiceUrl + "ConfirmMessage";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error ConfirmMessage: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("ConfirmMessage SUCCESS: " + deserializeRes);
        }
    }


    /// <summary>
    /// Fetches the global leaderboard and the player's place in it.
    /// </summary>
    public void GetLeaderboardRanking()
    {
        Instance.StartCoroutine(WSGetLeaderboardRanking());
    }

    /// <summary>
    /// Rebuilds myUser.ListLeaderboardPlayers from the reply, ranking rows by their position. The
    /// player's own rank starts at 100, meaning not placed, and becomes the position of the first
    /// row whose XP sum is not above the player's XP.
    /// </summary>
    private IEnumerator WSGetLeaderboardRanking()
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("deviceID", myUser.DeviceID);
        string url = webServiceUrl + "GetLeaderboardRanking";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());
       

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error GetLeaderboardRanking: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("GetLeaderboardRanking SUCCESS" + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                myUser.ListLeaderboardPlayers = new List<LeaderboardPlayer>();
  
                List<object> tempList = (List<object>) resultSet["Table"];

                // 100 marks "not yet placed" while the rows are scanned.
                myUser.RankOnLeaderboardList = 100;

                for (int i = 0; i < tempList.Count; i++)
                {
                    var tempDictionary = (Dictionary<string, object>) tempList[i];
                    int tempRank = i + 1;
                    int maxLvl = Convert.ToInt32(tempDictionary["MaxLVL"]);
                    int maxXp = Convert.ToInt32(tempDictionary["XPSum"]);
                    string fbuserId = tempDictionary["FBUserID"].ToString();
                    string fbAvatarString = tempDictionary["FBImage"].ToString();
                    // The avatar is sent as base64 text. Text that cannot be decoded produces the
                    // four-byte result, so that row gets a random avatar.
                    Sprite fbAvatarSprite = GetSpriteFromBinary(GetImageBytesFromString(fbAvatarString));
                    
                    string tempUserName = tempDictionary["PublicName"].ToString();
                    LeaderboardPlayer tempPlayer =
                        new LeaderboardPlayer(tempRank, maxLvl, maxXp, fbuserId, fbAvatarSprite, tempUserName);

                    myUser.ListLeaderboardPlayers.Add(tempPlayer);

                    // Example: row XP sums 900, 500 and 300 with the player at 600. Row 1 fails
                    // (900 > 600) and row 2 passes (500 ≤ 600), so the rank becomes 2; later rows
                    // are ignored once the marker has changed.
                    if (maxXp <= myUser.GetXPForUser() && myUser.RankOnLeaderboardList == 100)
                    {
                        myUser.RankOnLeaderboardList = i + 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// When the debug logger is active, the test endpoint is queried instead of the live one. Both
    /// feed the same five setters.
    /// </summary>
    public void GetSuperSale()
    {
        if (CylevexDebug.isCylevexDebugActive)
        {
            Instance.StartCoroutine(GetEventsTestV4());
        }
        else
        {
            Instance.StartCoroutine(WSGetSuperSale());
        }
    }

    /// <summary>
    /// GETs the event bundle and hands the first row of each of its five tables to the matching
    /// setter: super sale, special offer, rewind rewards, treasure chests and arena.
    /// </summary>
    private IEnumerator WSGetSuperSale()
    {
        // No parameters, so the URL is the base followed by "GetSuperSaleV4/".
        WWW www = GetWWWRequest(GetUrlRequestString("GetSuperSaleV4"));
        while (!www.isDone)
            yield return null;
        if (!string.IsNullOrEmpty(www.error))
        {
            CylevexDebug.LogWarning("www error GetSuperSale: " + www.error);
            yield break;
        }

        string deserializeRes = (string) Json.Deserialize(www.text);
        CylevexDebug.Log("GetSuperSale SUCCESS: \n" + deserializeRes);

        Dictionary<string, object> resultSet = (Dictionary<string, object>) Json.Deserialize(deserializeRes);
        if (JsonCheckIsRequestSuccess(resultSet))
        {
            try
            {
                // The next-check time is set to fifteen minutes ahead before any table is read, so
                // it advances even if parsing fails below.
                myUser.superSaleCheckTimer = DateTime.Now.AddMinutes(15);

                var tableList = (List<object>) resultSet["Table"];
                var tableList1 = (List<object>) resultSet["Table1"];
                var tableList2 = (List<object>) resultSet["Table2"];
                var tableList3 = (List<object>) resultSet["Table3"];
                var tableList4 = (List<object>) resultSet["Table4"];

                // A table with no rows becomes an empty dictionary, which each setter treats as
                // "nothing to apply".
                var tableDic = tableList.Count > 0 ? (Dictionary<string, object>) tableList[0] : new Dictionary<string, object>();
                var table1Dic = tableList1.Count > 0 ? (Dictionary<string, object>) tableList1[0] : new Dictionary<string, object>();
                var table2Dic = tableList2.Count > 0 ? (Dictionary<string, object>) tableList2[0] : new Dictionary<string, object>();
                var table3Dic = tableList3.Count > 0 ? (Dictionary<string, object>) tableList3[0] : new Dictionary<string, object>();
                var table4Dic = tableList4.Count > 0 ? (Dictionary<string, object>) tableList4[0] : new Dictionary<string, object>();

                // The five setters share one try block. An exception in an earlier setter skips
                // the later ones, and the catch discards it silently.
                SetSuperSale(tableDic);
                SetSpecialOffer(table1Dic);
                SetRewindRewards(table2Dic);
                SetTreasureChests(table3Dic);
                SetArena(table4Dic);
            }
            catch
            {
            }
        }
    }

     /// <summary>
     /// Same parsing as WSGetSuperSale, but against the test endpoint used while the debug logger
     /// is active.
     /// </summary>
     private IEnumerator GetEventsTestV4()
     {
         string method = "GetEventsTestV4";

         WWW www = GetWWWRequest(GetUrlRequestString(method));
         while (!www.isDone)
             yield return null;
         if (!string.IsNullOrEmpty(www.error))
         {
             CylevexDebug.LogWarning("www error GetSuperSale: " + www.error);
             yield break;
         }

         string deserializeRes = (string) Json.Deserialize(www.text);
         CylevexDebug.Log("GetSuperSale SUCCESS: \n" + deserializeRes);

         Dictionary<string, object> resultSet = (Dictionary<string, object>) Json.Deserialize(deserializeRes);
         if (JsonCheckIsRequestSuccess(resultSet))
         {
             try
             {
                 myUser.superSaleCheckTimer = DateTime.Now.AddMinutes(15);

                 var tableList = (List<object>) resultSet["Table"];
                 var tableList1 = (List<object>) resultSet["Table1"];
                 var tableList2 = (List<object>) resultSet["Table2"];
                 var tableList3 = (List<object>) resultSet["Table3"];
                 var tableList4 = (List<object>) resultSet["Table4"];

                 var tableDic = tableList.Count > 0 ? (Dictionary<string, object>) tableList[0] : new Dictionary<string, object>();
                 var table1Dic = tableList1.Count > 0 ? (Dictionary<string, object>) tableList1[0] : new Dictionary<string, object>();
                 var table2Dic = tableList2.Count > 0 ? (Dictionary<string, object>) tableList2[0] : new Dictionary<string, object>();
                 var table3Dic = tableList3.Count > 0 ? (Dictionary<string, object>) tableList3[0] : new Dictionary<string, object>();
                 var table4Dic = tableList4.Count > 0 ? (Dictionary<string, object>) tableList4[0] : new Dictionary<string, object>();

                 SetSuperSale(tableDic);
                 SetSpecialOffer(table1Dic);
                 SetRewindRewards(table2Dic);
                 SetTreasureChests(table3Dic);
                 SetArena(table4Dic);
             }
             catch
             {
             }
         }
     }

    /// <summary>
    /// Builds the player's super sale from one table row. Missing fields use the GetValue defaults:
    /// 0 for counts, 1.0 for price and DateTime.MinValue for dates.
    /// </summary>
    private void SetSuperSale(Dictionary<string, object> superSaleData)
    {
        // Nothing is applied when the row is empty or the player has no more scored levels than
        // the unlock level. Example: with an unlock level of 10, 10 scored levels skip the sale
        // and 11 allow it.
        if (superSaleData.Count == 0 || myUser.LevelsScores.Count <= GameSettings.superSaleUnlockLevel)
            return;

        int type = Convert.ToInt32(GetValue(superSaleData, "Type", 0));

        // The array lengths follow the player's own arrays, so the row is read for
        // Booster1…BoosterN and SuperBall1…SuperBallN to match.
        int[] boosters = new int[myUser.Boosters.Length];
        for (int i = 0; i < myUser.Boosters.Length; i++)
            boosters[i] = Convert.ToInt32(GetValue(superSaleData, "Booster" + (i + 1), 0));

        int[] superBalls = new int[myUser.SuperBalls.Length];
        for (int i = 0; i < myUser.SuperBalls.Length; i++)
            superBalls[i] = Convert.ToInt32(GetValue(superSaleData, "SuperBall" + (i + 1), 0));

        int gold = Convert.ToInt32(GetValue(superSaleData, "Gold", 0));
        int refill = Convert.ToInt32(GetValue(superSaleData, "RefillPack", 0));
        int seconds = Convert.ToInt32(GetValue(superSaleData, "SecondsLeft", 0));
        double price = Convert.ToDouble(GetValue(superSaleData, "Price", 1.0));
        int infinityLifes = Convert.ToInt32(GetValue(superSaleData, "InfinityLifes", 0));
        int brFails = Convert.ToInt32(GetValue(superSaleData, "BrFails", 0));
        int countdown = Convert.ToInt32(GetValue(superSaleData, "Countdown", 0));
        // Convert.ToDateTime of a null value returns DateTime.MinValue, the same as a missing
        // field.
        DateTime dateStart = Convert.ToDateTime(GetValue(superSaleData, "DateStart", DateTime.MinValue));
        DateTime dateExpire = Convert.ToDateTime(GetValue(superSaleData, "DateExpire", DateTime.MinValue));

        // The countdown switches on when now is within "Countdown" minutes of the start, and then
        // holds the minutes until start. Example: Countdown 30 with start 20 minutes away gives
        // 20; start 45 minutes away gives 0; start 10 minutes ago gives -10. Convert.ToInt32
        // rounds the double to the nearest integer, with halves going to the even neighbour.
        countdown = DateTime.Now >= dateStart.AddMinutes(-countdown) ?
            Convert.ToInt32((dateStart - DateTime.Now).TotalMinutes) : 0;
        
        // The previous sale object is replaced. The creation time is the local time as a
        // culture-formatted string.
        myUser.userSuperSale = new SuperSale(type, boosters, superBalls, gold, refill, seconds, DateTime.Now.ToString(),
            price, infinityLifes, brFails, null, false, null, countdown, dateExpire);
    }

    // SPECIAL_OFFER -> START -> 
    private void SetSpecialOffer(Dictionary<string, object> specialOfferData)
    {
        // Builds the special offer from one table row in the same way as the super sale, adding
        // the levels it appears on and a zero-lives flag. Unlike the super sale, it has no
        // unlock-level check.
        if (specialOfferData.Count == 0)
            return;

        int type = Convert.ToInt32(GetValue(specialOfferData, "Type", 0));

        int[] boosters = new int[myUser.Boosters.Length];
        for (int i = 0; i < myUser.Boosters.Length; i++)
            boosters[i] = Convert.ToInt32(GetValue(specialOfferData, "Booster" + (i + 1), 0));

        int[] superBalls = new int[myUser.SuperBalls.Length];
        for (int i = 0; i < myUser.SuperBalls.Length; i++)
            superBalls[i] = Convert.ToInt32(GetValue(specialOfferData, "SuperBall" + (i + 1), 0));

        int gold = Convert.ToInt32(GetValue(specialOfferData, "Gold", 0));
        int refill = Convert.ToInt32(GetValue(specialOfferData, "RefillPack", 0));
        int seconds = Convert.ToInt32(GetValue(specialOfferData, "SecondsLeft", 0));
        double price = Convert.ToDouble(GetValue(specialOfferData, "Price", 1.0));
        int infinityLifes = Convert.ToInt32(GetValue(specialOfferData, "InfinityLifes", 0));
        int brFails = Convert.ToInt32(GetValue(specialOfferData, "BrFails", 0));

        DateTime dateStart = Convert.ToDateTime(GetValue(specialOfferData, "DateStart", DateTime.MinValue));
        DateTime dateEnd = Convert.ToDateTime(GetValue(specialOfferData, "DateEnd", DateTime.MinValue));

        // ShowOnLevels holds level numbers separated by commas or spaces. "0" or an empty value
        // means the offer is not tied to any level. Example: "3,5,9" gives {3, 5, 9}. Because both
        // characters split, a comma followed by a space leaves an empty piece between them, and
        // Convert.ToInt32 of an empty string throws.
        string showOnLevelsString = GetValue(specialOfferData, "ShowOnLevels", string.Empty).ToString();
        int[] showOnLevels = new int[0];
        if (!showOnLevelsString.Equals("0") && !showOnLevelsString.Equals(string.Empty))
        {
            char[] seperator = new char[] {',', ' '};
            string[] showOnLevelsStrings = showOnLevelsString.Split(seperator);
            showOnLevels = new int[showOnLevelsStrings.Length];

            for (int i = 0; i < showOnLevelsStrings.Length; i++)
                showOnLevels[i] = Convert.ToInt32(showOnLevelsStrings[i]);
        }

        // Accepts a JSON boolean or the strings "True" and "False"; any other text throws.
        bool zeroLives = Convert.ToBoolean(GetValue(specialOfferData, "ZeroLives", false));

        // The offer gets an empty reward index array, a countdown of 0 and a default end date.
        myUser.userSpecialOffer = new SuperSale(type, boosters, superBalls, gold, refill, seconds, DateTime.Now.ToString(),
            price, infinityLifes, brFails, showOnLevels, zeroLives, new int[0], 0, new DateTime());
    }
    // SPECIAL_OFFER -> END


    private void SetTreasureChests(Dictionary<string, object> treasureChestsData)
    {
        // Reads the chest event's version and level range and asks Treasures whether it should
        // start. Only then are the full chest definitions fetched on this component.
        if (treasureChestsData.Count == 0)
        {
            return;
        }

        int version = Convert.ToInt32(GetValue(treasureChestsData, "Version", 0));
        int lastLevel = Convert.ToInt32(GetValue(treasureChestsData, "LastLevel", 0));
        int firstLevel = Convert.ToInt32(GetValue(treasureChestsData, "FirstLevel", 0));

        if (Treasures.CheckActivation(version, firstLevel, lastLevel))
        {
            StartCoroutine(WGetTreasureChests());
        }
    }

    /// <summary>
    /// Reads only the arena version. The full arena definition is downloaded only when
    /// Arena.CheckArenaActivation accepts that version.
    /// </summary>
    private void SetArena(Dictionary<string, object> arenaData)
    {
        if (arenaData.Count == 0)
            return;
        int version = Convert.ToInt32(GetValue(arenaData, "Version", 0));
        if (Arena.CheckArenaActivation(version))
        {
            StartCoroutine(WGetArena());
        }
    }

    /// <summary>
    /// Applies rewind rewards only when the row has time left and no rewind rewards are active for
    /// the player. Any exception from parsing is logged and the current rewards are left as they
    /// are.
    /// </summary>
    private void SetRewindRewards(Dictionary<string, object> rewindRewardData)
    {
        try
        {
            if (rewindRewardData.Count > 0)
            {
                int seconds = Convert.ToInt32(GetValue(rewindRewardData, "SecondsLeft", 0));
                if (seconds > 0 && !myUser.rewindRewards.AreRewindRewardsActive())
                {
                    GetRewindRewardsData(rewindRewardData);
                }
            }
        }
        catch
        {
            // GetRewindRewardsData assigns myUser.rewindRewards as its last step, so a parse
            // failure reaches this point before anything is replaced.
            CylevexDebug.Log("Failed to get rewindReward Data");
        }
    }

    /// <summary>
    /// Parses "Type:amount" pairs separated by commas, with spaces removed first. Example:
    /// "Lives:3, Gold:50" gives the types {Lives, Gold} and the amounts {3, 50}; a missing field
    /// falls back to "Gold:1". The end time is now plus SecondsLeft.
    /// </summary>
    private void GetRewindRewardsData(Dictionary<string, object> rewindRewardData)
    {
        List<string> rewardTypes = new List<string>();
        List<int> rewardAmounts = new List<int>();

        string rewards = Convert.ToString(GetValue(rewindRewardData, "Rewards", "Gold:1"))
            .Replace(" ", string.Empty);
        List<string> rewardsList = rewards.Split(',').ToList();

        foreach (string s in rewardsList)
        {
            List<string> keyAmount = s.Split(':').ToList();
            rewardTypes.Add(keyAmount[0]);
            // A piece without ":" has no keyAmount[1] and throws ArgumentOutOfRangeException,
            // which SetRewindRewards catches.
            int amount = Convert.ToInt32(keyAmount[1]);
            rewardAmounts.Add(amount);
        }

        var failsOnLastLevel = Convert.ToInt32(GetValue(rewindRewardData, "FailsOnLastLevel", 0));
        var failsInSession = Convert.ToInt32(GetValue(rewindRewardData, "FailsInSession", 0));
        var rewindsInLevel = Convert.ToInt32(GetValue(rewindRewardData, "RewindsInLevel", 0));
        var rewindsInSession = Convert.ToInt32(GetValue(rewindRewardData, "RewindsInSession", 0));
        var secondsLeft = Convert.ToInt32(GetValue(rewindRewardData, "SecondsLeft", 0));

        var dateEnd = DateTime.Now.AddSeconds(secondsLeft);
        var reward = new CustomRewindRewards.CustomReward(rewardTypes, rewardAmounts);
        var rewindRewards = new CustomRewindRewards(dateEnd, failsOnLastLevel, failsInSession, rewindsInLevel,
            rewindsInSession, reward);

        myUser.rewindRewards = rewindRewards;
    }

    /// <summary>
    /// Downloads five days of regular and video daily-prize rewards for the given version and
    /// stores them as a new DailyPrize. The request carries the app version and a mobile flag.
    /// </summary>
    private IEnumerator WGetDailyPrize(int version)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        bool isMobile = true;

        CylevexDebug.Log("AppVersion = " + myUser.GetAppVersion(myUser.applicationVersion));
        dicTemp.Add("appVersion", myUser.GetAppVersion(myUser.applicationVersion));
        // The flag is added as a bool, so MiniJSON writes a JSON true rather than a string.
        dicTemp.Add("isMobile", isMobile);

        string url = webServiceUrl + "GetDailyPrize";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            CylevexDebug.LogWarning("www error GetDailyPrize: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("GetDailyPrize SUCCESS: \n" + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                var tableList = (List<object>) resultSet["Table"];
                var tableData = (Dictionary<string, object>) tableList[0];

                // The loop count is fixed, so the row must contain Day1…Day5 and Video1…Video5, or
                // the indexer throws KeyNotFoundException.
                int days = 5;

                List<QuateLio.Reward> rewardList = new List<QuateLio.Reward>();

                for (int i = 0; i < days; i++)
                {
                    List<string> rewardTypes = new List<string>();
                    List<int> rewardAmounts = new List<int>();

                    // Each day is a list of "Type:amount" pairs, for example "Gold:20,Booster1:1".
                    // Spaces are stripped before splitting.
                    string rewards = Convert.ToString(tableData["Day" + (i + 1)]).Replace(" ", string.Empty);
                    List<string> rewardsList = rewards.Split(',').ToList();

                    foreach (string s in rewardsList)
                    {
                        List<string> keyAmount = s.Split(':').ToList();
                        rewardTypes.Add(keyAmount[0]);
                        int amount = Convert.ToInt32(keyAmount[1]);

                        // InfinityLives amounts are multiplied by 60 before storing;
                        // "InfinityLives:2" is stored as 120.
                        if (keyAmount[0].Equals("InfinityLives"))
                        {
                            amount = amount * 60;
                        }

                        rewardAmounts.Add(amount);
                    }

                    QuateLio.Reward reward = new QuateLio.Reward(rewardTypes, rewardAmounts);
                    rewardList.Add(reward);
                }

                List<QuateLio.Reward> videoRewardList = new List<QuateLio.Reward>();

                for (int i = 0; i < days; i++)
                {
                    List<string> rewardTypes = new List<string>();
                    List<int> rewardAmounts = new List<int>();

                    // Video rewards use the same format, read from the Video1…Video5 columns.
                    string rewards = Convert.ToString(tableData["Video" + (i + 1)]).Replace(" ", string.Empty);
                    List<string> rewardsList = rewards.Split(',').ToList();

                    foreach (string s in rewardsList)
                    {
                        List<string> keyAmount = s.Split(':').ToList();
                        rewardTypes.Add(keyAmount[0]);
                        int amount = Convert.ToInt32(keyAmount[1]);

                        if (keyAmount[0].Equals("InfinityLives"))
                        {
                            amount = amount * 60;
                        }

                        rewardAmounts.Add(amount);
                    }

                    QuateLio.Reward reward = new QuateLio.Reward(rewardTypes, rewardAmounts);
                    videoRewardList.Add(reward);
                }

                // The version passed in by SettingsSetDailyPrizeVersion is stored, not a value
                // from the reply.
                myUser.dailyPrize = new QuateLio.DailyPrize(version, rewardList, videoRewardList);
            }
        }
    }

    /// <summary>
    /// Parses a built-in daily-prize payload with the same reward format, taking the version from
    /// the payload's Version field.
    /// </summary>
    public void GetDailyPrizeTest()
    {
        const string notessString =
            @"{""Table"":[{""Version"":2,""Day1"":""Lives:1,Refill:1,1"",""Day2"":""Lives:1,Refill:1,1"",""Day3"":""Lives:1,Refill:1,1"",""Day4"":""Lives:1,Refill:1,1"",""Day5"":""Lives:1,Refill:1,1"",""Video1"":""Lives:1,Refill:1,1"",""Video2"":""Lives:1,Refill:1,1"",""Video3"":""Lives:1,Refill:1,1"",""Video4"":""Lives:1,Refill:1,1"",""Video5"":""Lives:1,Refill:1,1""}],""Request"":[{""Status"":""success""}]}";

        string deserializeRes = notessString;
        CylevexDebug.Log("GetDailyPrize SUCCESS: \n" + deserializeRes);

        Dictionary<string, object> resultSet =
            (Dictionary<string, object>) Json.Deserialize(deserializeRes);

        if (JsonCheckIsRequestSuccess(resultSet))
        {
            var tableList = (List<object>) resultSet["Table"];
            var tableData = (Dictionary<string, object>) tableList[0];

            int version = Convert.ToInt32(tableData["Version"]);
            int days = 5;

            List<QuateLio.Reward> rewardList = new List<QuateLio.Reward>();

            for (int i = 0; i < days; i++)
            {
                List<string> rewardTypes = new List<string>();
                List<int> rewardAmounts = new List<int>();

                string rewards = Convert.ToString(tableData["Day" + (i + 1)]).Replace(" ", string.Empty);
                List<string> rewardsList = rewards.Split(',').ToList();

                foreach (string s in rewardsList)
                {
                    List<string> keyAmount = s.Split(':').ToList();
                    rewardTypes.Add(keyAmount[0]);
                    int amount = Convert.ToInt32(keyAmount[1]);

                    if (keyAmount[0].Equals("InfinityLives"))
                    {
                        amount = amount * 60;
                    }

                    rewardAmounts.Add(amount);
                }

                QuateLio.Reward reward = new QuateLio.Reward(rewardTypes, rewardAmounts);
                rewardList.Add(reward);
            }

            List<QuateLio.Reward> videoRewardList = new List<QuateLio.Reward>();
            // The video-reward type list is created once, outside the day loop, and each Reward is
            // given that same list object.
            List<string> videoRewardTypes = new List<string>();

            for (int i = 0; i < days; i++)
            {
                List<int> rewardAmounts = new List<int>();

                string rewards = Convert.ToString(tableData["Video" + (i + 1)]).Replace(" ", string.Empty);
                List<string> rewardsList = rewards.Split(',').ToList();

                foreach (string s in rewardsList)
                {
                    List<string> keyAmount = s.Split(':').ToList();
                    videoRewardTypes.Add(keyAmount[0]);
                    int amount = Convert.ToInt32(keyAmount[1]);

                    if (keyAmount[0].Equals("InfinityLives"))
                    {
                        amount = amount * 60;
                    }

                    rewardAmounts.Add(amount);
                }

                QuateLio.Reward reward = new QuateLio.Reward(videoRewardTypes, rewardAmounts);
                videoRewardList.Add(reward);
            }

            myUser.dailyPrize = new QuateLio.DailyPrize(version, rewardList, videoRewardList);
        }
    }

    /// <summary>
    /// Returns true when no reward indexes are listed, meaning every reward is allowed, or when the
    /// index is among those listed. Example: {} with 4 gives true; {1, 3} with 2 gives false.
    /// </summary>
    private bool CheckSpecialOfferReward(int rewardIndex, int[] rewards)
    {
        if (rewards.Length == 0)
            return true;

        if (rewards.Contains(rewardIndex))
            return true;
        else
            return false;
    }
    
    /// <summary>
    /// Feeds a built-in super-sale row through JsonCheckIsRequestSuccess and SetSuperSale, so the
    /// sale can be built without a network call.
    /// </summary>
    public void WGetSuperSaleTEST()
    {
        string notessString =
           "{\"Table\":[{\"SecondsLeft\":10000,\"ID\":3,\"Type\":\"3\",\"DateStart\":\"2018-07-02 19:36:00.000\",\"DateExpire\":\"2018-07-18 10:00:00.000\",\"Booster1\":\"1\",\"Booster2\":0,\"Booster3\":\"0\",\"Booster4\":\"0\",\"Booster5\":0,\"SuperBall1\":\"0\",\"SuperBall2\":\"0\",\"Gold\":20,\"RefillPack\":0,\"Price\":5.22,\"InfinityLives\":180,\"BrFails\":7,\"Countdown\":30}],\"Request\":[{\"Status\":\"success\"}]}";

        string deserializeRes = notessString;

        Dictionary<string, object> resultSet =
            (Dictionary<string, object>) Json.Deserialize(deserializeRes);
        if (JsonCheckIsRequestSuccess(resultSet))
        {
            var tableList = (List<object>) resultSet["Table"];
            var tableData = (Dictionary<string, object>) tableList[0];
            SetSuperSale(tableData);
        }
    }

    /// <summary>
    /// Feeds a built-in Table1 row to SetSpecialOffer. Its ShowOnLevels of 0 yields an empty level
    /// list.
    /// </summary>
    public void WGetSpecialOfferTEST()
    {
        var notessString =
            @"{""Table1"":[{""SecondsLeft"":10000,""ID"":2,""Type"":""1"",""DateStart"":""2018-07-24 22:00:00.000"",""DateEnd"":""2018-07-26 22:00:00.000"",""Booster1"":""0"",""Booster2"":0,""Booster3"":""0"",""Booster4"":""0"",""Booster5"":0,""SuperBall1"":""0""" +
            @",""SuperBall2"":""0"",""Gold"":0,""RefillPack"":1,""Price"":0.99,""InfinityLives"":0,""BrFails"":5,""ShowOnLevels"":0,""ZeroLives"":""False"",""Rewards"":0}],""Request"":[{""Status"":""success""}]}";

        var deserializeRes = notessString;

        var resultSet = (Dictionary<string, object>) Json.Deserialize(deserializeRes);
        if (JsonCheckIsRequestSuccess(resultSet))
        {
            var tableList = (List<object>) resultSet["Table1"];
            var tableData = (Dictionary<string, object>) tableList[0];
            SetSpecialOffer(tableData);
        }
    }

    /// <summary>
    /// Feeds a built-in Table2 row to SetRewindRewards, which applies it only if rewind rewards are
    /// not already active.
    /// </summary>
    public void WGetRewindRewardTEST()
    {
        const string notessString =
            "{\"Table\":[],\"Table1\":[],\"Table2\":[{\"SecondsLeft\":129804,\"ID\":2,\"AppVersion\":1325,\"DateStart\":\"2018-07-01T19:00:00\",\"DateEnd\":\"2018-07-18T01:00:00\",\"Rewards\":\"Lives:3\",\"FailsOnLastLevel\":0,\"FailsInSession\":0,\"RewindsInLevel\":0,\"RewindsInSession\":0}],\"Table3\":[],\"Table4\":[],\"Request\":[{\"Status\":\"success\"}]}";

        var deserializeRes = notessString;

        Dictionary<string, object> resultSet =
            (Dictionary<string, object>) Json.Deserialize(deserializeRes);
        if (JsonCheckIsRequestSuccess(resultSet))
        {
            var tableList = (List<object>) resultSet["Table2"];
            var tableData = (Dictionary<string, object>) tableList[0];
            SetRewindRewards(tableData);
        }
    }

    /// <summary>
    /// Builds treasure chests from a built-in payload with the same steps as WGetTreasureChests,
    /// then replaces myUser.TreasureChests.
    /// </summary>
    public void WGetTreasureChestsTEST()
    {
        string notessString = "{\"Table\":[{\"ID\":4,\"Version\":34,\"StartDate\":\"2018-09-19T14:23:00\"," +
                              "\"EndDate\":\"2018-09-22T08:00:00\",\"Rewards1\":\"SuperBall2\"," +
                              "\"RewardAmounts1\":\"1\",\"Level1\":1,\"Rewards2\":\"Booster2\"," +
                              "\"RewardAmounts2\":\"1\",\"Level2\":2,\"Rewards3\":\"InfinityLives\"," +
                              "\"RewardAmounts3\":\"30\",\"Level3\":3,\"MinutesLeft\":1440,\"Countdown\":7800}],\"Request\":[{\"Status\":\"success\"}]}";

        string deserializeRes = notessString;
        CylevexDebug.Log("GetTreasureChests SUCCESS: \n" + deserializeRes);

        Dictionary<string, object> resultSet =
            (Dictionary<string, object>) Json.Deserialize(deserializeRes);
        if (JsonCheckIsRequestSuccess(resultSet))
        {
            var tableList = (List<object>) resultSet["Table"];
            var tableData = (Dictionary<string, object>) tableList[0];

            int minutesLeft = Convert.ToInt32(tableData["MinutesLeft"]);
            int version = Convert.ToInt32(tableData["Version"]);
            // Convert.ToDateTime parses the ISO-style text with the current culture.
            DateTime startDate = (Convert.ToDateTime(tableData["StartDate"]));
            int chestNo = Treasures.numberOfChests;

            List<List<string>> rewardTypes = new List<List<string>>();

            for (int i = 0; i < chestNo; i++)
            {
                string rewards = Convert.ToString(tableData["Rewards" + (i + 1)]).Replace(" ", string.Empty);
                List<string> rewardsList = rewards.Split(',').ToList();
                rewardTypes.Add(rewardsList);
            }

            List<List<int>> rewardAmounts = new List<List<int>>();

            for (int i = 0; i < chestNo; i++)
            {
                string rewards = Convert.ToString(tableData["RewardAmounts" + (i + 1)]).Replace(" ", string.Empty);
                // Amounts are comma-separated integers parsed with int.Parse; chest i pairs the
                // i-th type list with the i-th amount list.
                List<int> amounts = new List<int>(rewards.Split(',').Select(int.Parse));
                rewardAmounts.Add(amounts);
            }

            int[] levels = new int[chestNo];

            for (int i = 0; i < chestNo; i++)
            {
                levels[i] = Convert.ToInt32(tableData["Level" + (i + 1)]);
            }

            List<Chest> myChests = new List<Chest>();

            for (int i = 0; i < chestNo; i++)
            {
                Chest tempChest = new Chest(rewardTypes[i], rewardAmounts[i], levels[i], false);
                myChests.Add(tempChest);
            }

            // A started event ends minutesLeft after now; one that has not started ends
            // minutesLeft after its start. Example: 1440 minutes with a start in the past ends 24
            // hours from now.
            DateTime endDate = DateTime.Now > startDate
                ? DateTime.Now.AddMinutes(minutesLeft)
                : startDate.AddMinutes(minutesLeft);

            myUser.TreasureChests = new TreasureChests(version, startDate, endDate, minutesLeft, myChests,
                DateTime.Now >= startDate ? TreasureChests.State.NEW : TreasureChests.State.COUNTDOWN);
        }
    }

    /// <summary>
    /// Builds an arena from a built-in payload following the WGetArena steps, except that the
    /// chests are created in the READY state.
    /// </summary>
    public void GetArenaCoroutineTest()
    {
        string notessString =
            "{\"Table\":[{\"ID\":4,\"Version\":18,\"MaxLvl\":980,\"DateStart\":\"2018-09-19T14:27:00\",\"DateEnd\":\"2018-09-22T08:00:00\",\"MinutesLeft\":2880,\"Mode\":1,\"Levels\":\"605,416,428,700,756,545,691,812,484,669\",\"Rewards1\":\"Booster1,SuperBall1\",\"RewardAmounts1\":\"1,3\",\"Level1\":2,\"Rewards2\":\"Booster4,Booster5\",\"RewardAmounts2\":\"1,1\",\"Level2\":5,\"Rewards3\":\"InfinityLives,Booster3,Booster2\",\"RewardAmounts3\":\"30,1,1\",\"Level3\":9,\"Countdown\":1,\"MinutesLeftDif\":60}],\"Request\":[{\"Status\":\"success\"}]}";

        string deserializeRes = notessString;
        CylevexDebug.Log("GetArena SUCCESS: \n" + deserializeRes);

        Dictionary<string, object> resultSet =
            (Dictionary<string, object>) Json.Deserialize(deserializeRes);
        if (JsonCheckIsRequestSuccess(resultSet))
        {
            var tableList = (List<object>) resultSet["Table"];
            var tableData = (Dictionary<string, object>) tableList[0];

            int version = Convert.ToInt32(tableData["Version"]);
            int minutesLeft = Convert.ToInt32(tableData["MinutesLeftDif"]);
            DateTime startDate = (Convert.ToDateTime(tableData["DateStart"]));
            Arena.ArenaMode arenaMode = (Arena.ArenaMode) Convert.ToInt32(tableData["Mode"]);

            List<int> levelsList = new List<int>();
            var tempString = Convert.ToString(tableData["Levels"]).Replace(" ", string.Empty);
            levelsList = (new List<int>(tempString.Split(',').Select(int.Parse)));

            DateTime endDate = DateTime.Now > startDate
                ? DateTime.Now.AddMinutes(minutesLeft)
                : startDate.AddMinutes(minutesLeft);

            int numberOfChests = Arena.GetNumberOfChests((int) arenaMode);

            List<List<string>> rewardTypes = new List<List<string>>();

            for (int i = 0; i < numberOfChests; i++)
            {
                tempString = Convert.ToString(tableData["Rewards" + (i + 1)]).Replace(" ", string.Empty);
                List<string> rewardsList = tempString.Split(',').ToList();
                rewardTypes.Add(rewardsList);
            }

            List<List<int>> rewardAmounts = new List<List<int>>();

            for (int i = 0; i < numberOfChests; i++)
            {
                tempString = Convert.ToString(tableData["RewardAmounts" + (i + 1)]).Replace(" ", string.Empty);
                List<int> amounts = new List<int>(tempString.Split(',').Select(int.Parse));
                rewardAmounts.Add(amounts);
            }

            int[] levels = new int[numberOfChests];

            for (int i = 0; i < numberOfChests; i++)
            {
                levels[i] = Convert.ToInt32(tableData["Level" + (i + 1)]);
            }

            List<Chest> myChests = new List<Chest>();

            for (int i = 0; i < numberOfChests; i++)
            {
                Chest tempChest = new Chest(rewardTypes[i], rewardAmounts[i], levels[i], false);
                myChests.Add(tempChest);
            }

            TreasureChests myArenaChests = new TreasureChests(version, startDate, endDate, minutesLeft,
                myChests, TreasureChests.State.READY);
            myUser.arena = Arena.NewArena(version, DateTime.Now >= startDate ? Arena.ArenaState.READY : Arena.ArenaState.COUNTDOWN,
                startDate, endDate, minutesLeft, arenaMode, levelsList, myArenaChests, null);
        }
    }

    /// <summary>
    /// Same as GetArenaCoroutineTest but forces Halloween mode, whatever the payload's Mode field
    /// says, which also sets the chest count.
    /// </summary>
    public void GetHalloweenArenaCoroutineTest()
    {
        string notessString =
            "{\"Table\":[{\"ID\":4,\"Version\":18,\"MaxLvl\":980,\"DateStart\":\"2018-09-19T14:27:00\",\"DateEnd\":\"2018-09-22T08:00:00\",\"MinutesLeft\":2880,\"Mode\":4,\"Levels\":\"805,574,295,533,776,141,832,773,566,582,400,546,269,636,354,794,342,277,873,159,850,571,825,447,880\",\"Rewards1\":\"Booster1,SuperBall1\",\"RewardAmounts1\":\"1,3\",\"Level1\":2,\"Rewards2\":\"Booster4,Booster5\",\"RewardAmounts2\":\"1,1\",\"Level2\":5,\"Rewards3\":\"InfinityLives,Booster3,Booster2\",\"RewardAmounts3\":\"30,1,1\",\"Level3\":9,\"Countdown\":1,\"MinutesLeftDif\":120}],\"Request\":[{\"Status\":\"success\"}]}";

        string deserializeRes = notessString;
        CylevexDebug.Log("GetArena SUCCESS: \n" + deserializeRes);

        Dictionary<string, object> resultSet =
            (Dictionary<string, object>) Json.Deserialize(deserializeRes);
        if (JsonCheckIsRequestSuccess(resultSet))
        {
            var tableList = (List<object>) resultSet["Table"];
            var tableData = (Dictionary<string, object>) tableList[0];

            int version = Convert.ToInt32(tableData["Version"]);
            int minutesLeft = Convert.ToInt32(tableData["MinutesLeftDif"]);
            DateTime startDate = (Convert.ToDateTime(tableData["DateStart"]));
            Arena.ArenaMode arenaMode = Arena.ArenaMode.HALLOWEEN;

            List<int> levelsList = new List<int>();
            var tempString = Convert.ToString(tableData["Levels"]).Replace(" ", string.Empty);
            levelsList = (new List<int>(tempString.Split(',').Select(int.Parse)));

            DateTime endDate = DateTime.Now > startDate
                ? DateTime.Now.AddMinutes(minutesLeft)
                : startDate.AddMinutes(minutesLeft);

            int numberOfChests = Arena.GetNumberOfChests((int) arenaMode);

            List<List<string>> rewardTypes = new List<List<string>>();

            for (int i = 0; i < numberOfChests; i++)
            {
                tempString = Convert.ToString(tableData["Rewards" + (i + 1)]).Replace(" ", string.Empty);
                List<string> rewardsList = tempString.Split(',').ToList();
                rewardTypes.Add(rewardsList);
            }

            List<List<int>> rewardAmounts = new List<List<int>>();

            for (int i = 0; i < numberOfChests; i++)
            {
                tempString = Convert.ToString(tableData["RewardAmounts" + (i + 1)]).Replace(" ", string.Empty);
                List<int> amounts = new List<int>(tempString.Split(',').Select(int.Parse));
                rewardAmounts.Add(amounts);
            }

            int[] levels = new int[numberOfChests];

            for (int i = 0; i < numberOfChests; i++)
            {
                levels[i] = Convert.ToInt32(tableData["Level" + (i + 1)]);
            }

            List<Chest> myChests = new List<Chest>();

            for (int i = 0; i < numberOfChests; i++)
            {
                Chest tempChest = new Chest(rewardTypes[i], rewardAmounts[i], levels[i], false);
                myChests.Add(tempChest);
            }

            TreasureChests myArenaChests = new TreasureChests(version, startDate, endDate, minutesLeft,
                myChests, TreasureChests.State.READY);
            myUser.arena = Arena.NewArena(version, DateTime.Now >= startDate ? Arena.ArenaState.READY : Arena.ArenaState.COUNTDOWN,
                startDate, endDate, minutesLeft, arenaMode, levelsList, myArenaChests, null);
        }
    }

    /// <summary>
    /// Another built-in arena payload run through the same steps, with its mode taken from the Mode
    /// field.
    /// </summary>
    public void GetArenaChallengeCoroutineTest()
    {
        string notessString =
            "{\"Table\":[{\"ID\":4,\"Version\":19,\"MaxLvl\":830,\"DateStart\":\"2018-09-19T14:33:00\",\"DateEnd\":\"2018-09-22T08:00:00\",\"MinutesLeft\":2880,\"Mode\":3,\"Levels\":\"797,598,545\",\"Rewards1\":\"InfinityLives,Booster1,Booster2,Booster5\",\"RewardAmounts1\":\"60,1,1,1\",\"Level1\":2,\"Rewards2\":\"Booster4,Booster5\",\"RewardAmounts2\":\"1,1\",\"Level2\":5,\"Rewards3\":\"InfinityLives,Booster3,Booster2\",\"RewardAmounts3\":\"30,1,1\",\"Level3\":9,\"Countdown\":1,\"MinutesLeftDif\":60}],\"Request\":[{\"Status\":\"success\"}]}";

        string deserializeRes = notessString;
        CylevexDebug.Log("GetArena SUCCESS: \n" + deserializeRes);

        Dictionary<string, object> resultSet =
            (Dictionary<string, object>) Json.Deserialize(deserializeRes);
        if (JsonCheckIsRequestSuccess(resultSet))
        {
            var tableList = (List<object>) resultSet["Table"];
            var tableData = (Dictionary<string, object>) tableList[0];

            int version = Convert.ToInt32(tableData["Version"]);
            int minutesLeft = Convert.ToInt32(tableData["MinutesLeftDif"]);
            DateTime startDate = (Convert.ToDateTime(tableData["DateStart"]));
            Arena.ArenaMode arenaMode = (Arena.ArenaMode) Convert.ToInt32(tableData["Mode"]);

            List<int> levelsList = new List<int>();
            var tempString = Convert.ToString(tableData["Levels"]).Replace(" ", string.Empty);
            levelsList = (new List<int>(tempString.Split(',').Select(int.Parse)));

            DateTime endDate = DateTime.Now > startDate
                ? DateTime.Now.AddMinutes(minutesLeft)
                : startDate.AddMinutes(minutesLeft);

            int numberOfChests = Arena.GetNumberOfChests((int) arenaMode);

            List<List<string>> rewardTypes = new List<List<string>>();

            for (int i = 0; i < numberOfChests; i++)
            {
                tempString = Convert.ToString(tableData["Rewards" + (i + 1)]).Replace(" ", string.Empty);
                List<string> rewardsList = tempString.Split(',').ToList();
                rewardTypes.Add(rewardsList);
            }

            List<List<int>> rewardAmounts = new List<List<int>>();

            for (int i = 0; i < numberOfChests; i++)
            {
                tempString = Convert.ToString(tableData["RewardAmounts" + (i + 1)]).Replace(" ", string.Empty);
                List<int> amounts = new List<int>(tempString.Split(',').Select(int.Parse));
                rewardAmounts.Add(amounts);
            }

            int[] levels = new int[numberOfChests];

            for (int i = 0; i < numberOfChests; i++)
            {
                levels[i] = Convert.ToInt32(tableData["Level" + (i + 1)]);
            }

            List<Chest> myChests = new List<Chest>();

            for (int i = 0; i < numberOfChests; i++)
            {
                Chest tempChest = new Chest(rewardTypes[i], rewardAmounts[i], levels[i], false);
                myChests.Add(tempChest);
            }

            TreasureChests myArenaChests = new TreasureChests(version, startDate, endDate, minutesLeft,
                myChests, TreasureChests.State.READY);
            myUser.arena = Arena.NewArena(version, DateTime.Now >= startDate ? Arena.ArenaState.READY : Arena.ArenaState.COUNTDOWN,
                startDate, endDate, minutesLeft, arenaMode, levelsList, myArenaChests, null);
        }
    }

    /// <summary>
    /// Fetches the current arena event definition and rebuilds myUser.arena from it.
    /// </summary>
    public void GetArenaData()
    {
        Instance.StartCoroutine(WGetArena());
    }

    /// <summary>
    /// Posts the game's level count and builds the arena from the first row. That means levels,
    /// per-chest reward lists and amounts, unlock levels and start and end times. An empty Table
    /// leaves the current arena untouched.
    /// </summary>
    private IEnumerator WGetArena()
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        // Sent as an int, so the JSON holds a number rather than a string.
        dicTemp.Add("maxLvl", MetaData.GetNumberOfAllLevels());

        string url = webServiceUrl + "GetArenaData";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            CylevexDebug.LogWarning("www error GetArena: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);
            if (JsonCheckIsRequestSuccess(resultSet))
            {
                var tableList = (List<object>) resultSet["Table"];
                // No active arena event on the server: nothing is replaced.
                if (tableList.Count == 0)
                    yield break;

                var tableData = (Dictionary<string, object>) tableList[0];

                int version = Convert.ToInt32(tableData["Version"]);
                // The duration comes from MinutesLeftDif, not MinutesLeft, and sets the end time
                // below.
                int minutesLeft = Convert.ToInt32(tableData["MinutesLeftDif"]);
                DateTime startDate = (Convert.ToDateTime(tableData["DateStart"]));
                // Mode is an integer cast straight to the enum; values outside the enum are not
                // rejected here.
                Arena.ArenaMode arenaMode = (Arena.ArenaMode) Convert.ToInt32(tableData["Mode"]);

                List<int> levelsList = new List<int>();
                var tempString = Convert.ToString(tableData["Levels"]).Replace(" ", string.Empty);
                // Example: "605, 416,428" becomes {605, 416, 428} once spaces are stripped;
                // int.Parse throws on an empty or non-numeric piece.
                levelsList = (new List<int>(tempString.Split(',').Select(int.Parse)));

                DateTime endDate = DateTime.Now > startDate
                    ? DateTime.Now.AddMinutes(minutesLeft)
                    : startDate.AddMinutes(minutesLeft);

                // The mode sets how many chests there are, so the row must contain Rewards1…N,
                // RewardAmounts1…N and Level1…N for that count.
                int numberOfChests = Arena.GetNumberOfChests((int) arenaMode);

                List<List<string>> rewardTypes = new List<List<string>>();

                for (int i = 0; i < numberOfChests; i++)
                {
                    tempString = Convert.ToString(tableData["Rewards" + (i + 1)]).Replace(" ", string.Empty);
                    List<string> rewardsList = tempString.Split(',').ToList();
                    rewardTypes.Add(rewardsList);
                }

                List<List<int>> rewardAmounts = new List<List<int>>();

                for (int i = 0; i < numberOfChests; i++)
                {
                    tempString = Convert.ToString(tableData["RewardAmounts" + (i + 1)]).Replace(" ", string.Empty);
                    List<int> amounts = new List<int>(tempString.Split(',').Select(int.Parse));
                    rewardAmounts.Add(amounts);
                }

                int[] levels = new int[numberOfChests];

                for (int i = 0; i < numberOfChests; i++)
                {
                    levels[i] = Convert.ToInt32(tableData["Level" + (i + 1)]);
                }

                List<Chest> myChests = new List<Chest>();

                for (int i = 0; i < numberOfChests; i++)
                {
                    Chest tempChest = new Chest(rewardTypes[i], rewardAmounts[i], levels[i], false);
                    myChests.Add(tempChest);
                }

                // The arena's chest set starts INACTIVE.
                TreasureChests myArenaChests = new TreasureChests(version, startDate, endDate, minutesLeft,
                    myChests, TreasureChests.State.INACTIVE);
                // The arena is READY once its start time has passed and in COUNTDOWN before that.
                myUser.arena = Arena.NewArena(version,
                    DateTime.Now >= startDate ? Arena.ArenaState.READY : Arena.ArenaState.COUNTDOWN, startDate,
                    endDate, minutesLeft, arenaMode, levelsList, myArenaChests, null);
            }
        }
    }

    /// <summary>
    /// GETs the treasure-chest event and replaces myUser.TreasureChests with the parsed chests,
    /// times and state. SetTreasureChests starts it only after Treasures.CheckActivation allows it.
    /// </summary>
    private IEnumerator WGetTreasureChests()
    {
        WWW www = GetWWWRequest(GetUrlRequestString("GetTreasureChestsV2"));

        while (!www.isDone)
        {
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            CylevexDebug.LogWarning("www error GetTreasureChestsV2: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("GetTreasureChestsV2 SUCCESS: \n" + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);
            if (JsonCheckIsRequestSuccess(resultSet))
            {
                var tableList = (List<object>) resultSet["Table"];
                // The first row is read without a count check, so an empty Table throws and ends
                // the coroutine.
                var tableData = (Dictionary<string, object>) tableList[0];

                int minutesLeft = Convert.ToInt32(tableData["MinutesLeft"]);
                int version = Convert.ToInt32(tableData["Version"]);
                DateTime startDate = (Convert.ToDateTime(tableData["StartDate"]));
                // The chest count comes from Treasures.numberOfChests, not from the reply, so the
                // row needs Rewards, RewardAmounts and Level columns for each index up to that
                // count.
                int chestNo = Treasures.numberOfChests;

                List<List<string>> rewardTypes = new List<List<string>>();

                for (int i = 0; i < chestNo; i++)
                {
                    string rewards = Convert.ToString(tableData["Rewards" + (i + 1)]).Replace(" ", string.Empty);
                    List<string> rewardsList = rewards.Split(',').ToList();
                    rewardTypes.Add(rewardsList);
                }

                List<List<int>> rewardAmounts = new List<List<int>>();

                for (int i = 0; i < chestNo; i++)
                {
                    string rewards = Convert.ToString(tableData["RewardAmounts" + (i + 1)]).Replace(" ", string.Empty);
                    List<int> amounts = new List<int>(rewards.Split(',').Select(int.Parse));
                    rewardAmounts.Add(amounts);
                }

                int[] levels = new int[chestNo];

                for (int i = 0; i < chestNo; i++)
                {
                    levels[i] = Convert.ToInt32(tableData["Level" + (i + 1)]);
                }

                List<Chest> myChests = new List<Chest>();

                for (int i = 0; i < chestNo; i++)
                {
                    Chest tempChest = new Chest(rewardTypes[i], rewardAmounts[i], levels[i], false);
                    myChests.Add(tempChest);
                }

                // A started event ends minutesLeft after now; a future event ends minutesLeft
                // after its start.
                DateTime endDate = DateTime.Now > startDate
                    ? DateTime.Now.AddMinutes(minutesLeft)
                    : startDate.AddMinutes(minutesLeft);

                // The state is NEW once the start time has passed and COUNTDOWN before it.
                myUser.TreasureChests = new TreasureChests(version, startDate, endDate, minutesLeft, myChests,
                    DateTime.Now >= startDate ? TreasureChests.State.NEW : TreasureChests.State.COUNTDOWN);
            }
        }
    }

    /// <summary>
    /// Fetches all server settings and applies each one it recognises.
    /// </summary>
    public void GetSettingsAll()
    {
        Instance.StartCoroutine(WSGetSettingsAll());
    }

    /// <summary>
    /// GETs a list of Key/Value rows and sends each value to its setter by key.
    /// </summary>
    private IEnumerator WSGetSettingsAll()
    {
        int metaDataLevelVersion = -1;

        WWW www = GetWWWRequest(GetUrlRequestString("SettingsGetAll"));

        while (!www.isDone)
        {
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            CylevexDebug.LogWarning("www error SettingsGetAll: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("SettingsGetAll SUCCESS: \n" + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                var tableList = (List<object>) resultSet["Table"];

                foreach (var t in tableList)
                {
                    var tableData = (Dictionary<string, object>) t;

                    // Example row {"Key":"adsRndFactor","Value":"0.3"} reaches
                    // SettingsSetAdsRndFactor, which stores 0.3. The key comparison is
                    // case-sensitive.
                    switch (tableData["Key"].ToString())
                    {
                        case "adsRndFactor":
                            SettingsSetAdsRndFactor(tableData["Value"]);
                            break;
                        case "lastVersionAnd":
                            SettingsSetLastAvailableVersion(tableData["Value"]);
                            break;
                        case "questsVersion":
                            SettingsSetQuestsVersion(tableData["Value"]);
                            break;
                        case "startUnlimitedLives":
                            SettingsSetUnlimitedLivesOnStart(tableData["Value"]);
                            break;
                        case "bundleVersion":
                            SettingsSetLevelsVersion(tableData["Value"]);
                            break;
                        case "payingPlayerAdWatch":
                            SettingsSetAdsForPayingUsers(tableData["Value"]);
                            break;
                        case "initialSpecialOffer":
                            SettingsSetPackageForInitialOffer(tableData["Value"]);
                            break;
                        case "skinTheme":
                            SettingsSetSkinTheme(tableData["Value"]);
                            break;
                        // "dailyPrizeVer" and any unknown key fall through without effect;
                        // SettingsSetDailyPrizeVersion is public and not called from this switch.
                        case "dailyPrizeVer":
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stores the theme number in PlayerPrefs under "w_skinTheme". A value that is not an integer
    /// is logged and ignored.
    /// </summary>
    private void SettingsSetSkinTheme(object data)
    {
        try
        {
            var skinTheme = Convert.ToInt32(data);
            PlayerPrefs.SetInt("w_skinTheme", skinTheme);
        }
        catch
        {
            CylevexDebug.LogError("DBService - SettingsSetSkinTheme fail");
        }
    }

    /// <summary>
    /// Converts the value through double to float and stores it on the user; a bad value is logged
    /// and the old factor kept.
    /// </summary>
    private void SettingsSetAdsRndFactor(object data)
    {
        try
        {
            float value = (float) Convert.ToDouble(data);
            myUser.AdsRndFactor = value;
        }
        catch
        {
            CylevexDebug.LogError("DBService - SettingsSetAdsRndFactor fail");
        }
    }

    /// <summary>
    /// A quests version newer than the local one starts a quest-list download and stores the new
    /// version at once. The version is recorded before that download finishes, whatever its result.
    /// </summary>
    private void SettingsSetQuestsVersion(object data)
    {
        try
        {
            int questsVersionToDB = Convert.ToInt32(data);

            if (questsVersionToDB > myUser.QuestsVersion)
            {
                GetQuestsList();
                myUser.QuestsVersion = questsVersionToDB;
            }
        }
        catch
        {
            CylevexDebug.LogError("DBService - SettingsSetQuestsVersion fail");
        }
    }

    /// <summary>
    /// Starts a daily-prize download when the server version is higher than the stored one. A null
    /// dailyPrize or a non-numeric value is caught and logged.
    /// </summary>
    public void SettingsSetDailyPrizeVersion(object data)
    {
        try
        {
            int version = Convert.ToInt32(data);

            if (version > myUser.dailyPrize.version)
            {
                StartCoroutine(WGetDailyPrize(version));
            }
        }
        catch
        {
            CylevexDebug.LogError("DBService - SettingsSetDailyPrizeVersion fail");
        }
    }

    /// <summary>
    /// Stores the newest store version as text and lets the user object decide whether to show the
    /// update prompt.
    /// </summary>
    private void SettingsSetLastAvailableVersion(object data)
    {
        try
        {
            myUser.storeApplicationVersion = Convert.ToString(data);
            myUser.ShowUpdatePopup();
        }
        catch
        {
            CylevexDebug.LogError("DBService - SettingsSetLastAvailableVersion fail");
        }
    }

    /// <summary>
    /// Stores the server's unlimited-lives-on-start value as an integer on the user.
    /// </summary>
    private void SettingsSetUnlimitedLivesOnStart(object data)
    {
        try
        {
            myUser.twoHoursFlagFromDBWebService = Convert.ToInt32(data);
        }
        catch
        {
            CylevexDebug.LogError("DBService - SettingsSetUnlimitedLivesOnStart fail");
        }
    }

    /// <summary>
    /// Stores the server's value for paying players' ads as an integer in myUser.hasPayed.
    /// </summary>
    private void SettingsSetAdsForPayingUsers(object data)
    {
        try
        {
            myUser.hasPayed = Convert.ToInt32(data);
        }
        catch
        {
            CylevexDebug.LogError("DBService - SettingsSetAdsForPayingUsers fail");
        }
    }

    /// <summary>
    /// Starts a level bundle download when the server version is newer than the one recorded in
    /// PlayerPrefs. -1 stands for a value that could not be read.
    /// </summary>
    private void SettingsSetLevelsVersion(object data)
    {
        int dataVersion = -1;

        try
        {
            dataVersion = Convert.ToInt32(data);
        }
        catch
        {
            CylevexDebug.LogError("DBService - SettingsSetLevelsVersion fail");
        }

        // With nothing recorded yet, the stored version counts as 6. Example: server value 7 with
        // nothing stored triggers a download; 6 does not.
        if (dataVersion != -1 && dataVersion > PlayerPrefs.GetInt("AssetMetaDataLoaded",6))
        {
            Instance.StartCoroutine(UpdateLevelsVersion(dataVersion));
        }
    }

    /// <summary>
    /// Updates the initial-offer package name in GameSettings and PlayerPrefs only when it differs,
    /// so an unchanged value writes nothing.
    /// </summary>
    private void SettingsSetPackageForInitialOffer(object data)
    {
        try
        {
            var initialOfferPackage = Convert.ToString(data);

            if (GameSettings.initialOfferPackage != initialOfferPackage)
            {
                GameSettings.initialOfferPackage = initialOfferPackage;
                PlayerPrefs.SetString("w_initialOfferPackage", initialOfferPackage);
            }
        }
        catch
        {
            CylevexDebug.LogError("DBService - SettingsSetAdsForPayingUsers fail");
        }
    }

    /// <summary>
    /// Downloads the levels asset bundle, or takes it from Unity's cache, keyed by levelVersion.
    /// After a successful load, the bundle is unloaded along with its loaded objects and the
    /// version is recorded. That recorded version is what SettingsSetLevelsVersion compares against
    /// next time.
    /// </summary>
    private IEnumerator UpdateLevelsVersion(int levelVersion)
    {
        CylevexDebug.Log("skini i sacuvaj assset bundle za levele1");
        using (WWW wwwBundle =
            WWW.LoadFromCacheOrDownload("http://assets.example/AssetsBundle/v2.0.01/Android/levels",
                levelVersion))
        {
            // Yielding the WWW waits until the download or cache lookup completes.
            yield return wwwBundle;
            if (wwwBundle.error != null)
            {
                wwwBundle.Dispose();
            }
            else
            {
                try
                {
                    AssetBundle bundle = wwwBundle.assetBundle;
                    wwwBundle.Dispose();
                    // Unload(true) also frees any assets already loaded from the bundle; the
                    // cached file stays for later loads.
                    bundle.Unload(true);

                    // Only reached when loading and unloading did not throw. A failure leaves the
                    // old version recorded, so the next settings fetch tries again.
                    PlayerPrefs.SetInt("AssetMetaDataLoaded", levelVersion);
                }
                catch
                {
                }
            }
        }
    }

    /// <summary>
    /// Sends player attributes and A/B test requests to the server; the results come back through
    /// ABTesting.FetchAsyncCallback.
    /// </summary>
    public void ABFetchAsync(Dictionary<string, string> playerData, Dictionary<string, string> abTestdata)
    {
        Instance.StartCoroutine(WSABFetchAsync(playerData, abTestdata));
    }

    /// <summary>
    /// Both dictionaries are sent as lists of {"Key","Value"} objects. The reply is a list of
    /// result sets, one per test, each holding the result and test name in Table and the test's
    /// data in Table1.
    /// </summary>
    private IEnumerator WSABFetchAsync(Dictionary<string, string> playerData, Dictionary<string, string> abTestdata)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("playerData", DictionaryWebServiceFormat<string>(playerData));
        dicTemp.Add("abTestsData", DictionaryWebServiceFormat<string>(abTestdata));

        string url = webServiceUrl + "ABFetchValueV2";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error RegisterForABTesting: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("RegisterForABTesting SUCCESS" + deserializeRes);

            try
            {
                // This reply is a list, not the usual object with a Request status, so it is not
                // checked with JsonCheckIsRequestSuccess.
                var tablesList = (List<object>) Json.Deserialize(deserializeRes);

                for (int i = 0; i < tablesList.Count; i++)
                {
                    int result = -1;
                    string abTestName = string.Empty;

                    // Each test has its own try block, so a malformed result set is logged and the
                    // rest are still processed.
                    try
                    {
                        var resultSet = (Dictionary<string, object>) tablesList[i];
                        var table0 = (List<object>) resultSet["Table"];

                        if (table0.Count > 0)
                        {
                            var table0Data = (Dictionary<string, object>) table0[0];
                            result = Convert.ToInt32(table0Data["Result"]);
                            abTestName = table0Data["ABTestName"].ToString();
                        }

                        // -1 means the test gave no result, or the row was missing; only a real
                        // result passes Table1's first row to the callback.
                        if (result != -1)
                        {
                            var table1 = (List<object>) resultSet["Table1"];
                            var table1Data = (Dictionary<string, object>) table1[0];
                            ABTesting.FetchAsyncCallback(abTestName, result, table1Data);
                        }
                    }
                    catch
                    {
                        CylevexDebug.Log("WS ABTest: Exception");
                    }
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Sends the player's Google email to the server by device ID.
    /// </summary>
    public void UpdateGoogleEmail()
    {
        Instance.StartCoroutine(WSUpdateGoogleEmail());
    }

    public IEnumerator WSUpdateGoogleEmail()
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("googleEmail", myUser.GoogleEmail);

        string url = webServiceUrl + "UpdateGoogleEmail";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error UpdateGoogleEmail: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("UpdateGoogleEmail SUCCESS: " + deserializeRes);
        }
    }

    /// <summary>
    /// Records an opened deep link. Non-WebGL builds are identified by device and WebGL by Facebook
    /// ID.
    /// </summary>
    public void RecordDeepLink(string deepLink)
    {
        if (Application.platform != RuntimePlatform.WebGLPlayer)
        {
            Instance.StartCoroutine(WSRecordDeepLink(deepLink, true));
        }
        else
        {
            Instance.StartCoroutine(WSRecordDeepLink(deepLink, false));
        }
    }

    /// <summary>
    /// The side that does not apply is sent as "-1": mobile sends its device ID with FBID "-1", and
    /// WebGL sends deviceID "-1" with the Facebook ID.
    /// </summary>
    public IEnumerator WSRecordDeepLink(string deepLink, bool isMobile)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        if (isMobile)
        {
            dicTemp.Add("deviceID", myUser.DeviceID);
            dicTemp.Add("FBID", "-1");
        }
        else
        {
            dicTemp.Add("deviceID", "-1");
            dicTemp.Add("FBID", myUser.FBID);
        }

        dicTemp.Add("deepLink", deepLink);

        string url = webServiceUrl + "RecordDeepLink";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error RecordDeepLink: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("RecordDeepLink SUCCESS: " + deserializeRes);
        }
    }

    /// <summary>
    /// Stores a purchase record on the server. The WebGL path sends an empty campaign ID.
    /// </summary>
    public void SaveInAppPurchase(string inAppRecord, string package, string campaignID)
    {
        if (Application.platform != RuntimePlatform.WebGLPlayer)
        {
            Instance.StartCoroutine(WSSaveInAppPurchase(inAppRecord, true, package, campaignID));
        }
        else
        {
            Instance.StartCoroutine(WSSaveInAppPurchase(inAppRecord, false, package, string.Empty));
        }
    }

    /// <summary>
    /// The mobile path sends the device ID and the Facebook ID; the other path replaces the device
    /// ID with "-1". The package, campaign ID and country are added to both.
    /// </summary>
    public IEnumerator WSSaveInAppPurchase(string inAppRecord, bool isMobile, string package, string campaignID = "")
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        if (isMobile)
        {
            dicTemp.Add("deviceID", myUser.DeviceID);
            dicTemp.Add("FBID", myUser.FBID);
        }
        else
        {
            dicTemp.Add("deviceID", "-1");
            dicTemp.Add("FBID", myUser.FBID);
        }

        dicTemp.Add("inAppRecord", inAppRecord);
        dicTemp.Add("package", package);
        dicTemp.Add("campaignID", campaignID);
        dicTemp.Add("country", myUser.countryLocation);

        string url = webServiceUrl + "SaveInAppPurchase";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error SaveInAppPurchase: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("SaveInAppPurchase SUCCESS: " + deserializeRes);
        }
    }

    /// <summary>
    /// Uploads the push-notification token only on non-WebGL builds that report an internet
    /// connection.
    /// </summary>
    public void SavePushwooshToken(string token)
    {
        if (Application.platform != RuntimePlatform.WebGLPlayer && Loading.CheckInternetConnectivity())
        {
            Instance.StartCoroutine(WSSavePushwooshToken(token));
        }
    }

    public IEnumerator WSSavePushwooshToken(string token)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("pwToken", token);

        string url = webServiceUrl + "SavePushwooshToken";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error SavePushwooshToken: " + www.error);
        }
    }

    public void SendPushBetten(string FBID)
    {
        Instance.StartCoroutine(WSSendPushNotification(FBID));
    }

    /// <summary>
    /// Asks the server to push a fixed message naming the current player to the given Facebook
    /// user.
    /// </summary>
    public IEnumerator WSSendPushNotification(string FBID)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBID", FBID);
        dicTemp.Add("text", "UH - OH! " + myUser.FBName + " has just passed you! Play and catch up!");

        string url = webServiceUrl + "SendPushNotification";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error WSSendPushNotification: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("WSSendPushNotification SUCCESS: " + deserializeRes);
        }
    }

    /// <summary>
    /// Starts a download of the quest list.
    /// </summary>
    public void GetQuestsList()
    {
        Instance.StartCoroutine(WSGetQuestsList());
    }

    /// <summary>
    /// Removes quests that are inactive and not yet completed, then appends every quest from the
    /// reply as a new, inactive, zero-progress quest.
    /// </summary>
    private IEnumerator WSGetQuestsList()
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        string url = webServiceUrl + "GetQuestsList";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error GetQuestsList: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("GetQuestsList SUCCESS" + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                var tableList = (List<object>) resultSet["Table"];

                CylevexDebug.Log("dosao do izbacivanja neaktivnih iz liste");
                // After RemoveAt the index is stepped back so the element that moved into slot i
                // is checked too. Example: [A inactive and unfinished, B] removes A, and i returns
                // to 0 to check B.
                for (int i = 0; i < myUser.MyQuests.Count; i++)
                {
                    if (!myUser.MyQuests[i].isActive && myUser.MyQuests[i].completedCount < myUser.MyQuests[i].questCount)
                    {
                        CylevexDebug.Log("izbacuje iz liste");
                        CylevexDebug.Log(myUser.MyQuests[i].questText);
                        myUser.MyQuests.RemoveAt(i);
                        i--;
                    }
                }

                for (var i = 0; i < tableList.Count; i++)
                {
                    var tableData = (Dictionary<string, object>) tableList[i];

                    string questText = tableData["QuestText"].ToString();
                    int questCount = Convert.ToInt32(tableData["QuestCount"]);
                    string questReward = tableData["Reward"].ToString();
                    int questRewardCount = Convert.ToInt32(tableData["RewardCount"]);
                    int questBoosterType = Convert.ToInt32(tableData["BoosterType"]);

                    // Each server row becomes a Quest with no progress, an empty string field and
                    // false flags; rows are added without checking for quests already in the list.
                    Quest temp = new Quest(questText, questCount, 0, string.Empty, false,
                        questReward, questRewardCount, questBoosterType, false, false);
                    myUser.MyQuests.Add(temp);
                }
            }
        }
    }

    /// <summary>
    /// Passes the server's UTC time text to the callback. On a network error or a failed reply, the
    /// callback receives DateTime.MinValue formatted with the current culture instead.
    /// </summary>
    public IEnumerator WSGetUTCTime(System.Action<string> callback)
    {
        DateTime utcTimeServer = DateTime.MinValue;

        string utcTime = utcTimeServer.ToString();

        WWW www = GetWWWRequest(GetUrlRequestString("GetUTCTime"));

        while (!www.isDone)
        {
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            CylevexDebug.LogWarning("www error GetUTCTime: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("GetUTCTime SUCCESS: \n" + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);
            if (JsonCheckIsRequestSuccess(resultSet))
            {
                // The time is read from Table1, not Table.
                var tableList = (List<object>) resultSet["Table1"];
                var tableData = (Dictionary<string, object>) tableList[0];
                utcTime = Convert.ToString(tableData["UTCTime"]);
            }
        }

        // The callback runs once at the end unless an exception was thrown earlier; a null
        // callback throws here.
        callback.Invoke(utcTime);
    }

    /// <summary>
    /// Asks one or more friends for a gate key, sending the local time as culture-formatted text.
    /// </summary>
    public void InsertRequestGateKey(string FBUsersIDTo, string description)
    {
        Instance.StartCoroutine(WSInsertRequestGateKey(FBUsersIDTo, description));
    }

    private IEnumerator WSInsertRequestGateKey(string FBUsersIDTo, string description)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        dicTemp.Add("FBUserIDFrom", myUser.FBID);
        dicTemp.Add("FBUsersIDTo", FBUsersIDTo);
        dicTemp.Add("date", DateTime.Now.ToString());
        dicTemp.Add("description", description);

        string url = webServiceUrl + "InsertRequestGateKey";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error InsertRequestGateKey: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("InsertRequestGateKey SUCCESS: " + deserializeRes);
        }
    }

    public void GetWaitingKeyRequests()
    {
        Instance.StartCoroutine(WSGetWaitingKeyRequests());
    }

    /// <summary>
    /// Fetches gate-key requests addressed to this player and adds new "keyRequest" messages. It
    /// then tells the server, through KeyRequestsAreReceived, which senders' requests were read.
    /// </summary>
    public IEnumerator WSGetWaitingKeyRequests()
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        dicTemp.Add("FBUserID", myUser.FBID);

        string url = webServiceUrl + "GetWaitingKeyRequests";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error GetWaitingKeyRequests: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("GetWaitingKeyRequests SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                var tableList = (List<object>) resultSet["Table"];

                // An empty list ends the coroutine early, so nothing is acknowledged.
                if (tableList.Count == 0)
                {
                    yield break;
                }

                List<Message> messageListTemp = new List<Message>();
                List<Message> messageListToAdd = new List<Message>();
                bool isExist = false;
                var fbIdsToList = string.Empty;

                for (var i = 0; i < tableList.Count; i++)
                {
                    var live = (Dictionary<string, object>) tableList[i];
                    string messageSender = Convert.ToString(live["FBUserIDFrom"]);
                    messageListTemp.Add(new Message("keyRequest", messageSender, string.Empty, "Asked you for key!"));

                    // Senders from every row, whether new or already stored, go into the
                    // acknowledgement request.
                    fbIdsToList += messageSender;
                }

                foreach (Message msgTemp in messageListTemp)
                {
                    isExist = false;

                    foreach (Message msg in myUser.ListOfReceivedMessages)
                    {
                        if (msgTemp.Equals(msg))
                        {
                            isExist = true;
                        }
                    }

                    if (!isExist)
                    {
                        messageListToAdd.Add(msgTemp);
                    }
                }

                if (messageListToAdd.Count > 0)
                {
                    myUser.AddRangeMessageOfMessage(messageListToAdd);
                    SingletoneAnalytics.Instance.EventSocialEngagement("FBKeyRequestReceved");
                    SaveLoadData.Instance.SaveUserDataInstance("WSGetWaitingKeyRequests", true);
                }

                // The acknowledgement is sent even when every message was already known locally.
                KeyRequestsAreReceived(fbIdsToList);
            }
        }
    }

    /// <summary>
    /// Tells the server which senders' key requests were received, by Facebook ID.
    /// </summary>
    private void KeyRequestsAreReceived(string FBUsersIDFrom)
    {
        Instance.StartCoroutine(WSKeyRequestsAreReceived(FBUsersIDFrom));
    }

    public IEnumerator WSKeyRequestsAreReceived(string FBUsersIDFrom)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        dicTemp.Add("FBUserID", myUser.FBID);
        dicTemp.Add("FBUsersIDFrom", FBUsersIDFrom);

        string url = webServiceUrl + "KeyRequestsAreReceived";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error KeyRequestsAreReceived: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("KeyRequestsAreReceived SUCCESS: " + deserializeRes);
        }
    }

    /// <summary>
    /// Sends a gate key to a friend with the current local time as text.
    /// </summary>
    public void SendKeyToFriend(string FBUsersIDTo, string description)
    {
        Instance.StartCoroutine(WSSendKeyToFriend(FBUsersIDTo, description));
    }

    public IEnumerator WSSendKeyToFriend(string FBUserIDTo, string description)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        dicTemp.Add("FBUserIDFrom", myUser.FBID);
        dicTemp.Add("FBUserIDTo", FBUserIDTo);
        dicTemp.Add("date", DateTime.Now.ToString());
        dicTemp.Add("description", description);

        string url = webServiceUrl + "SendKeyToFriend";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error SendKeyToFriend: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("SendKeyToFriend SUCCESS: " + deserializeRes);
        }
    }

    /// <summary>
    /// Fetches gate keys sent to this player.
    /// </summary>
    public void GetWaitingKeys()
    {
        Instance.StartCoroutine(WSGetWaitingKeys());
    }

    /// <summary>
    /// Turns each row into a "gateKey" message, adds those not already stored, saves when something
    /// was added, and then acknowledges through KeysAreReceived.
    /// </summary>
    public IEnumerator WSGetWaitingKeys()
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        dicTemp.Add("FBUserID", myUser.FBID);

        string url = webServiceUrl + "GetWaitingKeys";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error GetWaitingKeys: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("GetWaitingKeys SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                var tableList = (List<object>) resultSet["Table"];

                if (tableList.Count == 0)
                {
                    yield break;
                }

                List<Message> messageListTemp = new List<Message>();
                List<Message> messageListToAdd = new List<Message>();
                bool isExist = false;
                var fbIdsToList = string.Empty;

                for (var i = 0; i < tableList.Count; i++)
                {
                    var tableData = (Dictionary<string, object>) tableList[i];
                    // The FBUserIDTo column is what becomes the message sender here.
                    string messageSender = Convert.ToString(tableData["FBUserIDTo"]);
                    messageListTemp.Add(new Message("gateKey", messageSender, string.Empty, "Sent you a gate key!"));

                    fbIdsToList += messageSender;
                }

                foreach (Message msgTemp in messageListTemp)
                {
                    isExist = false;

                    foreach (Message msg in myUser.ListOfReceivedMessages)
                    {
                        if (msgTemp.Equals(msg))
                        {
                            isExist = true;
                        }
                    }

                    if (!isExist)
                    {
                        messageListToAdd.Add(msgTemp);
                    }
                }

                if (messageListToAdd.Count > 0)
                {
                    myUser.AddRangeMessageOfMessage(messageListToAdd);
                    SingletoneAnalytics.Instance.EventSocialEngagement("FBKeyReceved");
                    SaveLoadData.Instance.SaveUserDataInstance("WSGetWaitingKeys", true);
                }

                KeysAreReceived(fbIdsToList);
            }
        }
    }

    /// <summary>
    /// Reports to the server which senders' keys were received.
    /// </summary>
    private void KeysAreReceived(string FBUsersIDFrom)
    {
        Instance.StartCoroutine(WSKeysAreReceived(FBUsersIDFrom));
    }

    public IEnumerator WSKeysAreReceived(string FBUsersIDFrom)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        dicTemp.Add("FBUserID", myUser.FBID);
        dicTemp.Add("FBUsersIDFrom", FBUsersIDFrom);

        string url = webServiceUrl + "KeysAreReceived";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error KeysAreReceived: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("KeysAreReceived SUCCESS: " + deserializeRes);
        }
    }

    /// <summary>
    /// Tells the server that the key from the given friend has been used.
    /// </summary>
    public void KeyIsUsed(string FBUserIDFrom)
    {
        Instance.StartCoroutine(WSKeyIsUsed(FBUserIDFrom));
    }

    private IEnumerator WSKeyIsUsed(string FBUserIDFrom)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        dicTemp.Add("FBUserID", myUser.FBID);
        dicTemp.Add("FBUserIDFrom", FBUserIDFrom);

        string url = webServiceUrl + "KeyIsUsed";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error KeyIsUsed: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("KeyIsUsed SUCCESS: " + deserializeRes);
        }
    }

    /// <summary>
    /// Asks the server to deactivate all gate-key messages for this Facebook user.
    /// </summary>
    public void DeactiveAllGateKeyMsgs()
    {
        Instance.StartCoroutine(WSDeactiveAllGateKeyMsgs());
    }

    private IEnumerator WSDeactiveAllGateKeyMsgs()
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        dicTemp.Add("FBUserID", myUser.FBID);

        string url = webServiceUrl + "DeactiveAllGateKeyMsgs";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error DeactiveAllGateKeyMsgs: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("DeactiveAllGateKeyMsgs SUCCESS: " + deserializeRes);
        }
    }

    /// <summary>
    /// Probes the service with the UTC-time endpoint. The callback receives "1" when the request
    /// finished without an error within four seconds, and "0" on timeout or error.
    /// </summary>
    public IEnumerator WSCheckServerConnection(Action<string> callback)
    {
        float timer = 0f;
        bool failed = false;

        string result = "0";

        WWW www = GetWWWRequest(GetUrlRequestString("GetUTCTime"));

        while (!www.isDone)
        {
            if (timer > 4f)
            {
                failed = true;
                break;
            }

            timer += Time.deltaTime;
            yield return null;
        }

        // The timeout path aborts the request and reports "0" immediately.
        if (failed)
        {
            www.Dispose();
            callback.Invoke(result);
            yield break;
        }
        else
        {
            if (www.error == null)
            {
                result = "1";
            }

            callback.Invoke(result);
        }
    }

    /// <summary>
    /// Facebook-ID version of WSGetAllUserData with a sixty-second limit. It also records the
    /// server row ID in myUser.IDDB, which later requests send as "userID". The merged or default
    /// user is written to tempUserFromDBWeb.
    /// </summary>
    public IEnumerator WSGetAllUserDataByFBID()
    {
        SaveLoadData.Instance.isUserLoadedFromDB = false;
        float timer = 0f;
        bool failed = false;

        User userTemp = new User();
        var tempBoosters = new int[5];
        var tempSuperBalls = new int[2];
        var levelsScore = new Dictionary<int, int>();
        var challengeStarLevels = new List<int>();

        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("FBID", myUser.FBID);
        dicTemp.Add("deviceModel", SystemInfo.deviceModel);
        dicTemp.Add("deviceName", SystemInfo.deviceName);
        dicTemp.Add("deviceType", SystemInfo.deviceType.ToString());
        dicTemp.Add("operatingSystem", SystemInfo.operatingSystem);
        dicTemp.Add("maxlevel", MetaData.GetNumberOfAllLevels().ToString());

        string url = webServiceUrl + "GetAllUserDataByFBID";

        byte[] requestData = GetDataFromJson(dicTemp);

        CylevexDebug.Log("Start web service, GetAllUserDataByFBID, FBID: " + dicTemp["FBID"]);
        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            if (timer > 60f)
            {
                failed = true;
                break;
            }

            timer += Time.deltaTime;
            yield return null;
        }

        // On timeout the default user is stored before returning, so a reader of tempUserFromDBWeb
        // still gets a value.
        if (failed)
        {
            CylevexDebug.LogWarning("www error timeout GetAllUserDataByFBID FALSE");
            userTemp = User.ReturnDefaultUser();
            SaveLoadData.Instance.tempUserFromDBWeb = userTemp;
            www.Dispose();

            yield break;
        }
        else
        {
            if (www.error != null)
            {
                CylevexDebug.LogWarning("www error GetAllUserDataByFBID FALSE: " + www.error);
                userTemp = User.ReturnDefaultUser();
            }
            else
            {
                string deserializeRes = (string) Json.Deserialize(www.text);
                CylevexDebug.Log("GetAllUserDataByFBID SUCCESS: " + deserializeRes);

                Dictionary<string, object> resultSet =
                    (Dictionary<string, object>) Json.Deserialize(deserializeRes);
                if (JsonCheckIsRequestSuccess(resultSet))
                {
                    var tableList = (List<object>) resultSet["Table"];
                    var userTable = (Dictionary<string, object>) tableList[0];

                    // The server row ID is stored straight onto myUser; save and binary-file
                    // requests send it back as "userID".
                    myUser.IDDB = Convert.ToInt32(userTable["ID"]);
                        
                    userTemp.FBID = userTable["FBUserID"].ToString();
                    userTemp.Lives = Convert.ToInt32((userTable["Lives"]));
                    userTemp.Gold = Convert.ToInt32((userTable["Gold"]));
                    userTemp.PurpleStars = Convert.ToInt32((userTable["PurpleStars"]));

                    for (int j = 0; j < tempBoosters.Length; j++)
                    {
                        tempBoosters[j] = Convert.ToInt32((userTable["Booster" + (j + 1)]));
                    }

                    for (int j = 0; j < tempSuperBalls.Length; j++)
                    {
                        var superBall = Convert.ToInt32((userTable["SuperBall" + (j + 1)]));

                        // As in the device version, -1 keeps the local super ball count.
                        if (superBall == -1)
                        {
                            tempSuperBalls[j] = myUser.SuperBalls[j];
                        }
                        else
                        {
                            tempSuperBalls[j] = superBall;
                        }
                    }

                    userTemp.ArenaLives = myUser.GetArenaLives();
                    userTemp.Boosters = tempBoosters;
                    userTemp.SuperBalls = tempSuperBalls;
                    userTemp.LastSaveTime = userTable["LastSaveTime"].ToString();

                    userTemp.Last5LivesTime = myUser.Last5LivesTime;
                    userTemp.Last5ArenaLivesTime = myUser.Last5ArenaLivesTime;
                    userTemp.LevelChanged = new Dictionary<int, int>();
                    userTemp.DailyPrizeCounter = myUser.DailyPrizeCounter;
                    userTemp.DailyPrizeLastDate = myUser.DailyPrizeLastDate;
                    userTemp.RateItLastDate = myUser.RateItLastDate;
                    userTemp.ListOfReceivedMessages = myUser.ListOfReceivedMessages;
                    userTemp.SoundMusicSettings = new bool[] {myUser.SoundSettings, myUser.MusicSettings};
                    userTemp.GoogleServiceID = myUser.GoogleServiceID;
                    userTemp.TutorialWatched = myUser.TutorialWatched;
                    userTemp.GoldPurchased = myUser.GoldPurchased;
                    userTemp.DaysPlayedRowCounter = myUser.DaysPlayedRowCounter;
                    userTemp.DaysPlayedRowLastDate = myUser.DaysPlayedRowLastDate;
                    userTemp.GateStartDate = myUser.GateStartDate;
                    userTemp.GatesPassed = myUser.GatesPassed;
                    userTemp.LastLevelFailCounter = myUser.LastLevelFailCounter;
                    userTemp.LastArenaLevelFailCounter = myUser.LastArenaLevelFailCounter;
                    userTemp.LevelFailCounter = myUser.LevelFailCounter;
                    userTemp.BannedFreindsSendLives = myUser.bannedFriendsSendLives;
                    userTemp.LevelFailPassHistory = myUser.levelFailPassHistoryByLvl;
                    userTemp.InfinityLivesPlayTimeEnd = myUser.InfinityLivesPlayTimeEnd.ToString();
                    userTemp.InfinityArenaLivesPlayTimeEnd = myUser.InfinityArenaLivesPlayTimeEnd.ToString();

                    userTemp.MyQuests = myUser.MyQuests;
                    userTemp.QuestsVersion = myUser.QuestsVersion;
                    userTemp.ModelData = myUser.userModel;
                    userTemp.BeginnerInfinityLifesState = myUser.BeginnerInfinityLifesState;
                    userTemp.TreasureChests = myUser.TreasureChests;
                    userTemp.InitialOfferShowCounter = myUser.InitialOfferShowCounter;
                    userTemp.InstalledVersion = myUser.InstalledVersion;
                    userTemp.InitialFirstTimeUnder6 = myUser.InitialFirstTimeUnder6;
                    userTemp.questsOnHold = myUser.questsOnHold;
                    userTemp.arena = myUser.arena;
                    userTemp.privacyPolicyAccepted = myUser.privacyPolicyAccepted;
                    userTemp.wheelOfFortune = myUser.wheelOfFortune;
                    userTemp.starsCollected = myUser.starsCollected;

                    userTemp.piggyProgress = myUser.PiggyProgress;
                    userTemp.piggyState = myUser.PiggyState;
                    userTemp.piggyTimer = myUser.PiggyTimer;
                    userTemp.piggyLevelActivated = myUser.PiggyLevelActivated;

                    userTemp.pumpkinCounter = myUser.PumpkinCounter;
                    userTemp.pumpkinTimerStart = myUser.PumpkinTimerStart;
                    userTemp.pumpkinAdWatched = myUser.PumpkinAdWatched;

                    // Table1 gives per-level scores and challenge-star flags; a repeated level
                    // number makes Add throw.
                    var levelsSet = (List<object>) resultSet["Table1"];
                    for (int i = 0; i < levelsSet.Count; i++)
                    {
                        var resultRow = (Dictionary<string, object>) levelsSet[i];

                        levelsScore.Add(Convert.ToInt32(resultRow["LVL"]), Convert.ToInt32(resultRow["LVLScore"]));

                        if (Convert.ToBoolean(resultRow["ChallengeStar"]))
                        {
                            challengeStarLevels.Add(Convert.ToInt32(resultRow["LVL"]));
                        }
                    }

                    userTemp.LevelsScores = levelsScore;
                    userTemp.LevelPurpleStar = challengeStarLevels;
                    myUser.LevelsScoresFromDB = levelsScore;
                    myUser.AreLevelsFromDBLoaded = true;

                    myUser.DateCreated = userTable["DateCreated"].ToString();
                    myUser.DateNowFromServer = userTable["DateFromServer"].ToString();

                    SaveLoadData.Instance.isUserLoadedFromDB = true;
                }
                else
                {
                    CylevexDebug.LogWarning("GetAllUserDataByFBID FALSE: " + www.text);
                    userTemp = User.ReturnDefaultUser();
                }
            }
        }

        SaveLoadData.Instance.tempUserFromDBWeb = userTemp;
    }


    /// <summary>
    /// Fetches the player's full saved data string by Facebook ID and makes it the current user
    /// through SaveLoadData.SetMyUserClass. When the server has no record, or an empty one, a
    /// default user is used and marked as new.
    /// </summary>
    public IEnumerator WSGetBinaryFileByFBID()
    {
        SaveLoadData.Instance.isUserLoadedFromDevice = false;
        float timer = 0f;
        bool failed = false;
        bool isNewUser = false;
        User returnUser = new User();

        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("FBID", myUser.FBID);

        string url = webServiceUrl + "GetBinaryFileByFBID";

        byte[] requestData = GetDataFromJson(dicTemp);

        CylevexDebug.Log("Start web service, GetBinaryFileByFBID, FBID: " + dicTemp["FBID"]);
        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            if (timer > 60f)
            {
                failed = true;
                break;
            }

            timer += Time.deltaTime;
            yield return null;
        }

        // Timeout: the default user is applied and stored, but it is not marked as new and
        // isUserLoadedFromDevice stays false.
        if (failed)
        {
            returnUser = User.ReturnDefaultUser();
            www.Dispose();
            SaveLoadData.SetMyUserClass(returnUser, returnUser);
            SaveLoadData.Instance.tempUserFromDeviceWebByFB = returnUser;

            yield break;
        }
        else
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                CylevexDebug.LogWarning("www error GetBinaryFileByFBID FALSE");
                returnUser = User.ReturnDefaultUser();
            }
            else
            {
                string deserializeRes = (string) Json.Deserialize(www.text);
                CylevexDebug.Log("GetBinaryFileByFBID SUCCESS: \n" + deserializeRes);

                Dictionary<string, object> resultSet =
                    (Dictionary<string, object>) Json.Deserialize(deserializeRes);

                if (JsonCheckIsRequestSuccess(resultSet))
                {
                    var tableList = (List<object>) resultSet["Table"];
                    var userTable = (Dictionary<string, object>) tableList[0];

                    // A resultNumber of 0 means the server has no record for this player.
                    if (Convert.ToInt32(userTable["resultNumber"]) == 0)
                    {
                        returnUser = User.ReturnDefaultUser();
                        isNewUser = true;
                        CylevexDebug.Log("nema nista - vrati default");
                    }
                    else
                    {
                        tableList = (List<object>) resultSet["Table1"];
                        userTable = (Dictionary<string, object>) tableList[0];

                        // Table1's StringData holds the serialised user, which
                        // SaveLoadData.FromStringToUser turns back into a User.
                        string stringData = Convert.ToString(userTable["StringData"]);

                        if (string.IsNullOrEmpty(stringData))
                        {
                            returnUser = User.ReturnDefaultUser();
                            isNewUser = true;
                            CylevexDebug.Log("prazno vrati default");
                        }
                        else
                        {
                            CylevexDebug.Log("IMA STRING DATA ");
                            returnUser = SaveLoadData.FromStringToUser(stringData);
                        }

                        // Set whenever the server reported a record, even when its string was
                        // empty and the default user was used.
                        SaveLoadData.Instance.isUserLoadedFromDevice = true;
                    }
                }
                else
                {
                    CylevexDebug.LogWarning("GetBinaryFileByFBID FALSE: " + www.text);
                    returnUser = User.ReturnDefaultUser();
                }
            }
        }

        // The same user object is passed as both arguments and also kept in
        // tempUserFromDeviceWebByFB.
        SaveLoadData.SetMyUserClass(returnUser, returnUser);
        SaveLoadData.Instance.tempUserFromDeviceWebByFB = returnUser;

        // SetNewUser runs after the user has been applied, and only when the record was missing or
        // empty.
        if (isNewUser)
        {
            myUser.SetNewUser();
        }
    }

    /// <summary>
    /// Uploads the serialised user string for this Facebook account.
    /// </summary>
    public void SaveBinaryFileByFBID(string userDict)
    {
        Instance.StartCoroutine(WSSaveBinaryFileByFBID(userDict));
    }

    /// <summary>
    /// Sends the string with the device ID, Facebook ID and server row ID; an unsuccessful reply is
    /// only logged.
    /// </summary>
    public IEnumerator WSSaveBinaryFileByFBID(string userDict)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("FBID", myUser.FBID);
        dicTemp.Add("stringData", userDict);
        dicTemp.Add("userID", myUser.IDDB.ToString());

        string url = webServiceUrl + "SaveBinaryFileByFBID";

        byte[] requestData = GetDataFromJson(dicTemp);

        CylevexDebug.Log("Start web service, SaveBinaryFileByFBID, FBID: " + dicTemp["FBID"]);
        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            CylevexDebug.LogWarning("www error SaveBinaryFileByFBID: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("SaveBinaryFileByFBID SUCCESS: \n" + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (!JsonCheckIsRequestSuccess(resultSet))
            {
                CylevexDebug.LogWarning("SaveBinaryFileByFBID: " + www.text);
            }
        }
    }

    /// <summary>
    /// Facebook-ID counterpart of WSSaveUserData. It also sends the serialised user, the saveOnDb
    /// text and the server row ID, and can attach level-effect data. It updates the same
    /// saveSuccess flag and queue head, and clears saveingInProgress at the end.
    /// </summary>
    private IEnumerator WSSaveUserDataByFBID(string lastSaveTime, string log, string saveOnDB, string userDict)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBID", myUser.FBID);
        dicTemp.Add("lives", myUser.GetLives().ToString());
        dicTemp.Add("gold", myUser.Gold.ToString());

        dicTemp.Add("booster1", myUser.Boosters[0].ToString());
        dicTemp.Add("booster2", myUser.Boosters[1].ToString());
        dicTemp.Add("booster3", myUser.Boosters[2].ToString());
        dicTemp.Add("booster4", myUser.Boosters[3].ToString());
        dicTemp.Add("booster5", myUser.Boosters[4].ToString());

        // The time text is sent exactly as queued, without the reformatting done in
        // WSSaveUserData.
        dicTemp.Add("lastSaveTime", lastSaveTime);
        dicTemp.Add("log", log);
        dicTemp.Add("purpleStars", myUser.PurpleStars.ToString());

        dicTemp.Add("superBall1", myUser.SuperBalls[0].ToString());
        dicTemp.Add("superBall2", myUser.SuperBalls[1].ToString());

        dicTemp.Add("userID", myUser.IDDB.ToString());
        

        if (log.Contains("ArenaLevelPassed") && myUser.FBID != "0" && myUser.arena.DBSync())
        {
            Instance.StartCoroutine(WSSyncArenaLevelData());
        }


        // When the flag is set, the next level number, balls in play, balls still to create and
        // time left are joined with ";", and the flag is cleared. Example: current level 9, 3
        // balls, 2 to create and 15 seconds gives "10;3;2;15".
        if (myUser.fEffect)
        {
            dicTemp.Add("feffectdata", string.Empty + (MetaData.currentLevel + 1) + ";" + myUser.ballsInGame + ";" +
                                       myUser.ballsToCreate + ";" + myUser.timeLeft);
            myUser.fEffect = false;
        }

        dicTemp.Add("deviceID", myUser.DeviceID);
        dicTemp.Add("stringData", userDict);
        dicTemp.Add("saveOnDb", saveOnDB);

        string url = webServiceUrl + "SaveUserDataByFBID";

        byte[] requestData = GetDataFromJson(dicTemp);

        CylevexDebug.Log("Start web service, SaveUserDataByFBID, FBID: " + dicTemp["FBID"]);
        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error SaveUserDataByFBID: " + www.error);
            saveSuccess = false;
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("SaveUserDataByFBID SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);
            // Success removes the queue head, as in WSSaveUserData; any other reply keeps it for a
            // retry.
            if (JsonCheckIsRequestSuccess(resultSet))
            {
                saveSuccess = true;
                RemoveSaveFromList();
            }
            else
            {
                CylevexDebug.LogWarning("SaveUserDataByFBID: " + www.text);
                saveSuccess = false;
            }
        }

        saveingInProgress = false;
    }

    /// <summary>
    /// Registers a deep link with the server; reachNo defaults to "0".
    /// </summary>
    public void InsertDeepLink(string deepLinkId, string deepLinksType, string reachNo = "0")
    {
        Instance.StartCoroutine(WSInsertDeepLinkData(deepLinkId, deepLinksType, reachNo));
    }

    /// <summary>
    /// The reply's resultNumber decides the local effect: 1 sets the link flags for deepLinksType,
    /// and 2 or 3 are copied into LinkPartInfoPopupShow. deepLinksType itself is not sent.
    /// </summary>
    public IEnumerator WSInsertDeepLinkData(string deepLinkId, string deepLinksType, string reachNo = "0")
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();

        // WebGL and Windows builds are identified by Facebook ID with DeviceID "-1"; other
        // platforms send the device ID with FBID "-1".
        if (Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            dicTemp.Add("DeviceID", "-1");
            dicTemp.Add("FBID", myUser.FBID);
        }
        else
        {
            dicTemp.Add("DeviceID", myUser.DeviceID);
            dicTemp.Add("FBID", "-1");
        }

        dicTemp.Add("DeepLinkID", deepLinkId);
        dicTemp.Add("ReachNo", reachNo);

        string url = webServiceUrl + "SaveDeepLinkData";

        byte[] requestData = GetDataFromJson(dicTemp);

        CylevexDebug.Log("Start web service, SaveDeepLinkData, DeepLinkID: " + deepLinkId);
        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error WSInsertDeepLinkData: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);

            CylevexDebug.Log("wwwJsonRespons: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                CylevexDebug.Log("WSInsertDeepLinkData SUCCESS: " + deserializeRes);

                var tableList = (List<object>) resultSet["Table"];
                var tableData = (Dictionary<string, object>) tableList[0];

                if (Convert.ToInt32(tableData["resultNumber"]) == 1)
                {
                    // The second argument of SetFlags tells whether the link data came as JSON
                    // (true) or as a URL (false). With neither present, no flag is set.
                    if (DeepLinksController.dataJSON != null)
                    {
                        DeepLinksController.SetFlags(deepLinksType, true);
                    }
                    else if (DeepLinksController.dataURL != null)
                    {
                        DeepLinksController.SetFlags(deepLinksType, false);
                    }

                    CylevexDebug.Log("Setting flags for executing deeplink on scene: " +
                                  SceneManager.GetActiveScene().name);
                }
                else if (Convert.ToInt32(tableData["resultNumber"]) == 2)
                {
                    DeepLinksController.LinkPartInfoPopupShow = 2;
                }
                else if (Convert.ToInt32(tableData["resultNumber"]) == 3)
                {
                    DeepLinksController.LinkPartInfoPopupShow = 3;
                }
            }
            else
            {
                CylevexDebug.Log("Some error happend on WebService or SP, so DeepLink is not going to be executed (on scene: " +
                              SceneManager.GetActiveScene().name + ")");
            }
        }
    }

    /// <summary>
    /// Facebook-ID counterpart of WSSyncLevelData, using the same "level-score-star" encoding and
    /// the same success, failure and queue handling.
    /// </summary>
    private IEnumerator WSSyncLevelDataByFBID(Dictionary<int, int> levelsDiefference)
    {
        string levelData = string.Empty;
        int firstIteration = 0;
        foreach (var level in levelsDiefference)
        {
            int levelPurple;
            if (myUser.IsLevelChallengePassed(Convert.ToInt32(level.Key)))
            {
                levelPurple = 1;
            }
            else
            {
                levelPurple = 0;
            }

            if (firstIteration == 0)
            {
                levelData += level.Key + "-" + level.Value + "-" + levelPurple;
            }
            else
            {
                levelData += ";" + level.Key + "-" + level.Value + "-" + levelPurple;
            }

            firstIteration++;
        }

        string logDescription = "Lives: " + myUser.GetLives() + "ArenaLives: " + myUser.GetArenaLives() + ";Gold: " +
                                myUser.Gold + ";Booster1: " + myUser.Boosters[0] + ";Booster2: " + myUser.Boosters[1]
                                + ";Booster3: " + myUser.Boosters[2] + ";Booster4: " + myUser.Boosters[3]
                                + ";Booster5: " + myUser.Boosters[4] + ";LastSaveTime: " + myUser.Last5LivesTime
                                + ";Platform: " + SaveLoadData.Instance.GetPlayingPlatform() +
                                ";Point: LevelPassed;AppVersion: " + myUser.applicationVersion
        ;
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBID", myUser.FBID);
        dicTemp.Add("levelData", levelData);
        dicTemp.Add("log", logDescription);

        string url = webServiceUrl + "SyncLevelDataByFBID";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            syncLevelSuccess = false;
            CylevexDebug.Log("www error SyncLevelData: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("SyncLevelData SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                syncLevelSuccess = true;
                RemoveSyncingLevelFromList();
            }
            else
            {
                syncLevelSuccess = false;
            }
        }

        syncingLevelInProgress = false;
    }

    public void UpdateFacebookAccountByFBID(string FBemail)
    {
        Instance.StartCoroutine(WSUpdateFacebookAccountByFBID(FBemail));
    }

    /// <summary>
    /// Sends the Facebook email and the stored Facebook name for this account; an unsuccessful
    /// reply is only logged.
    /// </summary>
    public IEnumerator WSUpdateFacebookAccountByFBID(string FBemail)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBID", myUser.FBID);
        dicTemp.Add("FBEmail", FBemail);
        dicTemp.Add("FBName", myUser.FBName);
        string url = webServiceUrl + "UpdateFacebookAccountByFBID";

        byte[] requestData = GetDataFromJson(dicTemp);


        CylevexDebug.Log("Start web service, UpdateFacebookAccountByFBID, FBID: " + dicTemp["FBID"]);
        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error WSUpdateFacebookAccountByFBID: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("WSUpdateFacebookAccountByFBID SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (!JsonCheckIsRequestSuccess(resultSet))
            {
                CylevexDebug.LogWarning("WSUpdateFacebookAccountByFBID: " + www.text);
            }
        }
    }

    /// <summary>
    /// Facebook-ID version of the Monday message check. Here the save happens once after the loop,
    /// when a message was added.
    /// </summary>
    private IEnumerator WSCheckRecevingMessagesByFBID()
    {
        DateTime nowDate = DateTime.Now;

        if (string.Format("{0:d}", nowDate.DayOfWeek) != "1")
        {
            yield break;
        }

        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBID", myUser.FBID);
        dicTemp.Add("date", nowDate.Date.ToString());

        string url = webServiceUrl + "GetCylevexMessagesByFBID";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error GetWaitingMessagesByFBID: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                var messageListToAdd = new List<Message>();

                var table = (List<object>) resultSet["Table"];
                var messageTable = (Dictionary<string, object>) table[0];

                messageListToAdd.Add(new Message(messageTable["MessageType"].ToString(),
                    "CylevexCylevex" + DateTime.Now, "1", Language.Get("free_3lives_received")));

                bool isFound = false;

                foreach (Message msg in messageListToAdd)
                {
                    bool isExist = false;

                    foreach (Message msgTemp in myUser.ListOfReceivedMessages)
                    {
                        if (msgTemp.Equals(msg))
                        {
                            isExist = true;
                        }
                    }

                    if (!isExist)
                    {
                        Map.wokaMessageRecived = true;
                        myUser.AddMessageToList(msg);
                        isFound = true;
                    }
                }

                if (isFound)
                {
                    SaveLoadData.Instance.SaveUserDataInstance("AddMessageToList", true);
                }
            }
        }
    }

    /// <summary>
    /// Uploads the avatar as base64 keyed by Facebook ID and logs an unsuccessful reply.
    /// </summary>
    private IEnumerator WSUpdateFacebookImageByFBID(byte[] imageData)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBID", myUser.FBID);
        dicTemp.Add("imageData", GetImageStringFromBytes(imageData));

        string url = webServiceUrl + "UpdateFacebookImageByFBID";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error UpdateFacebookImageByFBID: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("UpdateFacebookImageByFBID SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (!JsonCheckIsRequestSuccess(resultSet))
            {
                CylevexDebug.LogWarning("UpdateFacebookImageByFBID: " + www.text);
            }
        }
    }

    /// <summary>
    /// Confirms a handled message type by Facebook ID.
    /// </summary>
    private IEnumerator WSConfirmMessageByFBID(string messageType)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBID", myUser.FBID);
        dicTemp.Add("messageType", messageType);

        string url = webServiceUrl + "ConfirmMessageByFBID";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error ConfirmMessageByFBID: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("ConfirmMessageByFBID SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (!JsonCheckIsRequestSuccess(resultSet))
            {
                CylevexDebug.LogWarning("ConfirmMessageByFBID: " + www.text);
            }
        }
    }

    /// <summary>
    /// Facebook-ID version of the leaderboard fetch, with the same ranking rule as
    /// WSGetLeaderboardRanking.
    /// </summary>
    private IEnumerator WSGetLeaderboardRankingByFBID()
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBID", myUser.FBID);
        string url = webServiceUrl + "GetLeaderboardRankingByFBID";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error GetLeaderboardRankingByFBID: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("GetLeaderboardRankingByFBID SUCCESS" + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                myUser.ListLeaderboardPlayers = new List<LeaderboardPlayer>();
                // The rank is set to 1 and then to the 100 marker a few lines later, so the value
                // used while scanning is 100.
                myUser.RankOnLeaderboardList = 1;

                List<object> tempList = (List<object>) resultSet["Table"];
                myUser.RankOnLeaderboardList = 100;

                for (int i = 0; i < tempList.Count; i++)
                {
                    var tempDictionary = (Dictionary<string, object>) tempList[i];

                    int tempRank = i + 1;
                    int maxLvl = Convert.ToInt32(tempDictionary["MaxLVL"]);
                    int maxXp = Convert.ToInt32(tempDictionary["XPSum"]);
                    string fbuserId = tempDictionary["FBUserID"].ToString();
                    
                    // A direct string cast: a JSON null gives null, which Convert.FromBase64String
                    // rejects. GetImageBytesFromString catches that and returns its four-byte
                    // result, giving a random avatar. A non-string value throws
                    // InvalidCastException here.
                    string fbAvatarString = (string) tempDictionary["FBImage"];

                    Sprite fbAvatarSprite = GetSpriteFromBinary(GetImageBytesFromString(fbAvatarString));
                    string tempUserName = tempDictionary["PublicName"].ToString();
                    LeaderboardPlayer tempPlayer =
                        new LeaderboardPlayer(tempRank, maxLvl, maxXp, fbuserId, fbAvatarSprite, tempUserName);

                    myUser.ListLeaderboardPlayers.Add(tempPlayer);

                    if (maxXp <= myUser.GetXPForUser() && myUser.RankOnLeaderboardList == 100)
                    {
                        myUser.RankOnLeaderboardList = i + 1;
                    }
                }
            }
            else
            {
                CylevexDebug.LogWarning("GetLeaderboardRankingByFBID: " + www.text);
            }
        }
    }

    /// <summary>
    /// Records a life request by Facebook IDs only, without the device ID.
    /// </summary>
    private IEnumerator WSInsertAskByFBID(string dateNow, string fbFriendId, string description)
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("date", dateNow);
        dicTemp.Add("FBUserIDFrom", myUser.FBID);
        dicTemp.Add("FBUserIDTo", fbFriendId);
        dicTemp.Add("desription", description);

        string url = webServiceUrl + "InsertAskByFBID";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error GetLeaderboardRankingByFBID: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("InsertAskByFBID SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (!JsonCheckIsRequestSuccess(resultSet))
            {
                CylevexDebug.LogWarning("GetLeaderboardRankingByFBID: " + www.text);
            }
        }
    }

    /// <summary>
    /// Checks for custom rewards granted to this player, matched by both Facebook and device ID.
    /// </summary>
    public void GetCustomReward()
    {
        Instance.StartCoroutine(WSGetCustomRewardAll());
    }

    /// <summary>
    /// Reads a single gold amount from the first row, flags the reward popup, and shows it at once
    /// if the map scene is active and no popup is open. A parse failure resets the amount and the
    /// flag.
    /// </summary>
    private IEnumerator WSGetCustomReward()
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBID", myUser.FBID);

        string url = webServiceUrl + "GetCustomRewardFBID";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error InsertAsk: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("InsertAsk SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                try
                {
                    var tableList = (List<object>) resultSet["Table"];

                    if (tableList.Count > 0)
                    {
                        var tableData = (Dictionary<string, object>) tableList[0];

                        string goldAmount = Convert.ToString(tableData["GoldAmount"]);

                        myUser.CustomRewardAmountToGive = Convert.ToInt32(goldAmount);

                        Map.showCustomRewardPopup = true;

                        if (SceneManager.GetActiveScene().name == "SceneMap" &&
                            !SingletonePopupMain.Instance.IsAnyPopupOpened())
                        {
                            SingletonePopupMain.Instance.ShowCustomRewardPopup();
                        }
                    }
                }
                catch
                {
                    myUser.CustomRewardAmountToGive = 0;
                    Map.showCustomRewardPopup = false;
                }
            }
        }
    }


    /// <summary>
    /// Reads a row of reward columns and offers only the first one with a positive amount. It sets
    /// the amount and type on myUser, raises the map's popup flag, and opens the popup immediately
    /// when the map scene is active and no popup is open.
    /// </summary>
    private IEnumerator WSGetCustomRewardAll()
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("FBID", myUser.FBID);
        dicTemp.Add("DeviceID", myUser.DeviceID);

        string url = webServiceUrl + "GetCustomRewardAll";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error GetCustomRewardAll: " + www.error);
        }
        else
        {
            string deserializeRes = (string) Json.Deserialize(www.text);
            CylevexDebug.Log("GetCustomRewardAll SUCCESS: " + deserializeRes);

            Dictionary<string, object> resultSet =
                (Dictionary<string, object>) Json.Deserialize(deserializeRes);

            if (JsonCheckIsRequestSuccess(resultSet))
            {
                try
                {
                    var tableList = (List<object>) resultSet["Table"];

                    if (tableList.Count > 0)
                    {
                        var tableData = (Dictionary<string, object>) tableList[0];

                        // Every column must be present; a missing one throws KeyNotFoundException,
                        // which the catch turns into "no reward".
                        var wonRewards = new Dictionary<string, int>
                        {
                            {"GoldAmount", Convert.ToInt32(tableData["GoldAmount"])},
                            {"Booster1", Convert.ToInt32(tableData["Booster1"])},
                            {"Booster2", Convert.ToInt32(tableData["Booster2"])},
                            {"Booster3", Convert.ToInt32(tableData["Booster3"])},
                            {"Booster4", Convert.ToInt32(tableData["Booster4"])},
                            {"Booster5", Convert.ToInt32(tableData["Booster5"])},
                            {"SuperBall1", Convert.ToInt32(tableData["SuperBall1"])},
                            {"SuperBall2", Convert.ToInt32(tableData["SuperBall2"])},
                            {"RefillPack", Convert.ToInt32(tableData["RefillPack"])},
                            {"InfinityLifes", Convert.ToInt32(tableData["InfinityLifes"])},
                        };

                        // The loop stops at the first positive amount, so one reply offers at most
                        // one reward type.
                        foreach (KeyValuePair<string, int> rewardPair in wonRewards)
                        {
                            if (rewardPair.Value > 0)
                            {
                                myUser.CustomRewardAmountToGive = rewardPair.Value;
                                myUser.CustomRewardPriceType = rewardPair.Key;

                                Map.showCustomRewardPopup = true;

                                if (SceneManager.GetActiveScene().name == "SceneMap" &&
                                    !SingletonePopupMain.Instance.IsAnyPopupOpened())
                                {
                                    SingletonePopupMain.Instance.ShowCustomRewardPopup();
                                }

                                CylevexDebug.Log("GetCustomRewardAll SUCCESS2: " + myUser.CustomRewardAmountToGive);
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    myUser.CustomRewardAmountToGive = 0;
                    Map.showCustomRewardPopup = false;
                }
            }
        }
    }

    public void SaveModelDataByFBID()
    {
    }

    /// <summary>
    /// Posts the user model's statistics fields as strings together with the server row ID; the
    /// reply is only checked for a transport error.
    /// </summary>
    private IEnumerator WSSaveModelDataByFBID()
    {
        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("UserID", myUser.IDDB.ToString());
        dicTemp.Add("DaysPlayed", myUser.userModel.DaysPlayed.ToString());
        dicTemp.Add("ModelRes", myUser.userModel.ModelRes.ToString());
        dicTemp.Add("BR_FAIL1", myUser.userModel.BR_FAIL1.ToString());
        dicTemp.Add("BR_FAIL2", myUser.userModel.BR_FAIL2.ToString());
        dicTemp.Add("BR_PASS1", myUser.userModel.BR_PASS1.ToString());
        dicTemp.Add("BR_PASS2", myUser.userModel.BR_PASS2.ToString());
        dicTemp.Add("BR_SES1", myUser.userModel.BR_SES1.ToString());
        dicTemp.Add("BR_SES2", myUser.userModel.BR_SES2.ToString());
        dicTemp.Add("BR_REW", myUser.userModel.BR_REW.ToString());
        dicTemp.Add("BR_REF", myUser.userModel.BR_REF.ToString());
        dicTemp.Add("BR_BOOST", myUser.userModel.BR_BOOST.ToString());
        dicTemp.Add("BR_SUPER_BALL", myUser.userModel.BR_SUPER_BALL.ToString());

        string url = webServiceUrl + "SaveModelDataByFBID";

        byte[] requestData = GetDataFromJson(dicTemp);

        CylevexDebug.Log("Start web service, SaveModelDataByFBID");
        WWW www = new WWW(url, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            CylevexDebug.LogWarning("www error SaveModelDataByFBID: " + www.error);
        }
        else
        {
            CylevexDebug.Log("SaveModelDataByFBID SUCCESS");
        }
    }

    public void SendExceptionData(string exceptionData, int counter)
    {
    }

    /// <summary>
    /// Builds an error report from the exception text, the current user serialised by SaveLoadData
    /// and the app version. It posts the report with a procedure name made of "FromGameException"
    /// and the platform name.
    /// </summary>
    private IEnumerator SendException(string exceptionData)
    {
        User tempUser = SaveLoadData.Instance.GetCurrentLoadedUser();
            
        var data = new StringBuilder();
        data.Append(exceptionData);
        data.Append("\n\n\n");
        data.Append("User data: ");
        data.Append(SaveLoadData.FromUserToString(tempUser));
        data.Append("\n\n");
        data.Append("AppVersion: ");
        data.Append(myUser.applicationVersion);

        Dictionary<string, object> dicTemp = new Dictionary<string, object>();
        dicTemp.Add("storeProcedure", "FromGameException" + Application.platform);
        dicTemp.Add("userID", "0");
        dicTemp.Add("userFBID", myUser.FBID);
        dicTemp.Add("errorDesc", data.ToString());

        string urlWebService = webServiceUrl + "CreateLogError";

        byte[] requestData = GetDataFromJson(dicTemp);

        WWW www = new WWW(urlWebService, requestData, GetHttpHeaderJson());

        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            CylevexDebug.LogWarning("www error CreateLogError: " + www.error + www.text + www.url);
        }
        else
        {
            CylevexDebug.Log("CreateLogError SENT");
        }
    }

    /// <summary>
    /// Turns a dictionary into a list of {"Key","Value"} string objects for the service. Example:
    /// {"lang":"en"} becomes [{"Key":"lang","Value":"en"}]. A null value makes ToString throw.
    /// </summary>
    public List<Dictionary<string, string>> DictionaryWebServiceFormat<T>(Dictionary<string, T> data)
    {
        List<Dictionary<string, string>> reformated = new List<Dictionary<string, string>>();
        foreach (KeyValuePair<string, T> pair in data)
        {
            var tempDic = new Dictionary<string, string>();
            tempDic.Add("Key", pair.Key.ToString());
            tempDic.Add("Value", pair.Value.ToString());
            reformated.Add(tempDic);
        }

        return reformated;
    }

    /// <summary>
    /// Returns the stored value, or defaultValue when the key is absent. A key present with a null
    /// value returns null, which Convert.ToInt32 turns into 0 and Convert.ToDateTime into
    /// DateTime.MinValue.
    /// </summary>
    private object GetValue(Dictionary<string, object> dic, string key, object defaultValue)
    {
        return dic.ContainsKey(key) ? dic[key] : defaultValue;
    }
}
