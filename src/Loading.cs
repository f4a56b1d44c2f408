using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text;
using System;

public class Loading : MonoBehaviour
{
    private float _startTime;
    public static bool dataLoaded;

    private float timeoutDuration = 2.0f;
    private float yieldTime = 0.2f;

    public AWSNotificator awsNotificator;
    public UnityEngine.UI.Text tipsText;

    void Awake()
    {
        UnityAds.Instance.Init();
        Language.InitLanguage(Application.systemLanguage);
    }

    // Start is called before the first frame update
    private void Start()
    {
        ShowTips();

        #if UNITY_WEBGL && !UNITY_EDITOR
            StartCoroutine(StartLoadingWeb());
        #else
            StartCoroutine(StartLoadingAnroid());
        #endif
    }

    private IEnumerator StartLoadingAnroid()
    {
        SetFrameRate();
        SetDeviceID();
        SetApplicationVersion();
        yield return StartCoroutine(LoadAllLevelsOnMobilePlatform());
        
        yield return StartCoroutine(SaveLoadData.Instance.LoadUserDataMobileCoroutine());

        // Privacy policy popup
        if (!myUser.privacyPolicyAccepted){
            SingletonePopupMain.Instance.ShowPrivacyPolicyPopup();

            while(!myUser.privacyPolicyAccepted){
                yield return new WaitForSeconds(0.1f);
            }
        }

        ABTesting.InitABTestDefaults();

        try
        {
            Quests.Instance.setThreeActiveQuests();
        }
        catch (Exception) { }

        myUser.SetBeginnerInfinityLifesStateFirstTime();
        myUser.GetLevelsVersionFromPlayerPrefs();

        LoadUserMessages();
        LoadSuperSale();
        LoadLeaderbord();
        LoadSettingsWoka();

        SetMusicAndSound();

        SingletoneStore.storeInstance.StartInit();
        SingletoneFacebook.fbInstance.StartInit();
        InitAnalitics();
        
        myUser.SysLvlCalculateScores();

        try
        {
            awsNotificator.StartInit();
        }
        catch (Exception) { }

        LogInstallEvent();
        SceneManager.LoadSceneAsync("ScenePlay");
    }

    public static IEnumerator LoadNewLevels()
    {
        if (myUser.levelsVersion < 0)
        {
            var go = GameObject.Find("LevelsLoader"); // Allways must exist
	        var levelsLoader = (LoadLevels)go.GetComponent(typeof(LoadLevels));

            yield return levelsLoader.StartLoading();
        }
    }

    private IEnumerator LoadAllLevelsOnMobilePlatform()
    {
        bool levelsLoadedFromWWW = false;
        float timer = 0f;
        bool failed = false;

        #if ENABLE_ASSET_BUNDLE_FOR_MOBILE_YES

            if (PlayerPrefs.GetInt("AssetMetaDataLoaded", 6) == 6)
            {
                PlayerPrefs.SetInt("AssetMetaDataLoaded", 6);
            }
            else
            {
                CylevexDebug.Log("Prefs " + PlayerPrefs.GetInt("AssetMetaDataLoaded"));

                using (WWW wwwBundle = WWW.LoadFromCacheOrDownload("http://levels.example/AssetsBundle/v2.0.01/Android/levels",
                                                                    PlayerPrefs.GetInt("AssetMetaDataLoaded", 6)))
                {
                    while (!wwwBundle.isDone)
                    {
                        if (timer > 3f)
                        { 
                            failed = true;
                            break;
                        }

                        timer += Time.deltaTime;
                        yield return null;
                    }

                    if (failed)
                    {
                        wwwBundle.Dispose();
                        CylevexDebug.Log("ucitavanje iz kesa nije uspelo");
                    }
                    else if (wwwBundle.error != null)
                    {
                        CylevexDebug.Log("ucitavanje iz kesa nije uspelo " + wwwBundle.error);
                        wwwBundle.Dispose();
                    }
                    else
                    {
                        try
                        {
                            var bundle = wwwBundle.assetBundle;
                            wwwBundle.Dispose();
                            var metaData = bundle.LoadAsset<TextAsset>("levelsData.json");
                            MetaData.LoadAllLevels(metaData);

                            TextAsset[] textAssets = new TextAsset[MetaData.GetNumberOfAllLevels()];

                            for (int i = 0; i < textAssets.Length; i++)
                            {
                                textAssets[i] = bundle.LoadAsset<TextAsset>("level" + (i+1) + ".json");
                            }

                            MetaData.LoadAllLevelsData(textAssets);
                            
                            bundle.Unload(true);
                            levelsLoadedFromWWW = true;

                            CylevexDebug.Log("ucitan bundle sa www");
                        }
                        catch (Exception)
                        {
                            CylevexDebug.Log("ucitavanje iz kesa nije uspelo EXC");
                        }
                    }   
                }
            }

        #endif

        if (levelsLoadedFromWWW)
        {
            CylevexDebug.Log("ucitan sa WWW");
        }
        else
        {
            MetaData.LoadAllLevels(null);
            MetaData.LoadAllLevelsData(null);
        }

        yield break;
    }
    
    private IEnumerator StartLoadingWeb()
    {
        SetDeviceID();
        SaveLoadData.SetMyUserClass(User.ReturnDefaultUser(), User.ReturnDefaultUser());

        myUser.FBProfileImage = SingletoneFacebook.fbInstance.GetRandomAvatarImage();
        myUser.FBName = string.Empty;
        myUser.FBID = "0";

        SetFrameRate();
        SetApplicationVersion();

        MetaData.LoadAllLevels(null);
        SingletoneFacebook.fbInstance.StartInit();

        while (!SingletoneFacebook.fbInstance.IsFbLoggedIn() || myUser.FBID == "0"){
            yield return new WaitForSeconds(yieldTime);
        }

        if (Util.IsWebGL())
        {
            var go = GameObject.Find("LanguageLoader"); // Allways must exist
	        var langLoader = (LoadLanguages)go.GetComponent(typeof(LoadLanguages));

            yield return langLoader.StartLoading();
        }

        yield return StartCoroutine(SaveLoadData.Instance.LoadUserDataWebCoroutine());

        #region GDPR Privacy policy popup
        if (!myUser.privacyPolicyAccepted)
        {
            SingletonePopupMain.Instance.ShowPrivacyPolicyPopup();

            while(!myUser.privacyPolicyAccepted)
                yield return new WaitForSeconds(0.1f);
        }
        #endregion

        Quests.Instance.setThreeActiveQuests();

        myUser.SetBeginnerInfinityLifesStateFirstTime();
        
        InitAnalitics();

        LoadUserMessages();
        LoadSuperSale();
        LoadLeaderbord();
        LoadSettingsWoka();

        SetMusicAndSound();
        myUser.SysLvlCalculateScores();   
        
        if (Util.IsWebGL())
        {
            var go = GameObject.Find("MapLoader"); // Allways must exist
	        var mapLoader = (LoadMaps)go.GetComponent(typeof(LoadMaps));

            yield return mapLoader.StartLoading();
        }
        
        LogInstallEvent();
        dataLoaded = true;
        SceneManager.LoadSceneAsync("SceneMap");
    }

    private static void SetSkinTheme()
    {
        GameSettings.halloweenEdition = false;
        GameSettings.summerEdition = false;
        GameSettings.winterEdition = false;
        GameSettings.valentinesEdition = false;
        GameSettings.easterEdition = false;
    }

    private void InitAnalitics()
    {
        SingletoneAnalytics.Instance.Init();
        UnityRemoteSettings.Init();
        SingletoneFocusChange.instance.GetLocation();
    }

    private void SetDeviceID()
	{
#if (UNITY_EDITOR || UNITY_IOS)
        myUser.DeviceID = SystemInfo.deviceUniqueIdentifier;

#else
        string deviceId = string.Empty;

        try{
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass contextClass = new AndroidJavaClass("android.content.Context");
			string TELEPHONY_SERVICE = contextClass.GetStatic<string>("TELEPHONY_SERVICE");
			AndroidJavaObject telephonyManager = currentActivity.Call<AndroidJavaObject>("getSystemService", TELEPHONY_SERVICE);
			deviceId = telephonyManager.Call<string>("getDeviceId");
        }
        catch {
            // ignore
        }

        if (string.IsNullOrEmpty(deviceId))
        {
            myUser.DeviceID = SystemInfo.deviceUniqueIdentifier;
        }
        else 
        {
            myUser.DeviceID = GetMd5Hash(deviceId);
        }
#endif
    }

    private static string GetMd5Hash(string input)
    {
        if (input == string.Empty)
            return string.Empty;

        MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
        byte[] bs = System.Text.Encoding.Default.GetBytes(input);
        bs = x.ComputeHash(bs);
        StringBuilder s = new StringBuilder();
        foreach (byte b in bs)
        {
            s.Append(b.ToString("x2").ToLower());
        }

        return s.ToString();
    }

    private void SetApplicationVersion()
    {
        myUser.applicationVersion = Application.version;
        myUser.storeApplicationVersion = Application.version;
    }

    public static void LoadUserMessages()
    {
        if (CheckInternetConnectivity())
        {
            SingletoneDBWebService.Instance.GetWaitingMessages();
        }
    }

    public static void LoadSuperSale()
    {
        if (CheckInternetConnectivity() && (DateTime.Now > myUser.superSaleCheckTimer))
        {
            SingletoneDBWebService.Instance.GetSuperSale();
        }
    }

    public static void LoadLeaderbord()
    {
       if (CheckInternetConnectivity())
       {
            SingletoneDBWebService.Instance.GetLeaderboardRanking();
       }
    }

    public static void LoadSettingsWoka()
    {
        SetSkinTheme();

        if (CheckInternetConnectivity())
        {
            SingletoneDBWebService.Instance.GetSettingsAll();
        }
    }

     private static void SetMusicAndSound()
    {
        if (myUser.SoundSettings)
        {
            SingletoneFXManager.instance.UnMuteSound();
        }
        else
        {
            SingletoneFXManager.instance.MuteSound();
        }

        if (myUser.MusicSettings)
        {
            SingletoneFXManager.instance.UnMuteMusic();
        }
        else
        {
            SingletoneFXManager.instance.MuteMusic();
        }
    }

    public static bool CheckInternetConnectivity()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }

    private void LogInstallEvent()
    {
        if (myUser.IsNewUser)
        {
            SingletoneAnalytics.Instance.EvFbInstallApp();
        }
    }

    private void SetFrameRate()
    {
        FrameRateUIRun();
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 200;
        Screen.sleepTimeout = 120;
    }

    public static void FrameRateUIRun()
    {
        try
        {
            AndroidJavaClass _jc = new AndroidJavaClass("vojpushplugin.ixtatec.com.vojpushpluginlib.UIRepeat");
            _jc.CallStatic("RunTaks");
        }
        catch {}
    }

    public static void FrameRateUIPause()
    {
        try
        {
            AndroidJavaClass _jc = new AndroidJavaClass("vojpushplugin.ixtatec.com.vojpushpluginlib.UIRepeat");
            _jc.CallStatic("PauseTaks");
        }
        catch {}
    }

    public static void FrameRateUIResume()
    {
        try
        {
            AndroidJavaClass _jc = new AndroidJavaClass("vojpushplugin.ixtatec.com.vojpushpluginlib.UIRepeat");
            _jc.CallStatic("ResumeTaks");
        }
        catch {}
    }

    private void ShowTips()
    {
        tipsText.text = Language.Get("tip_" + UnityEngine.Random.Range(1, Language.CountNodesStartWith("tip_")+1));
    }
}
