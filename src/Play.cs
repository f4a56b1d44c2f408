/*
 * Runs the main menu screen. Awake adapts the canvas to narrow screens, sets the Facebook button
 * label and gold prize badge, starts the menu music and picks the normal or Halloween background.
 * It also plays a delayed voice line and an update popup, but only while the static firstEnter
 * flag is still false, which is once per run. Start does one-time social and analytics setup,
 * guarded by the shared Loading.dataLoaded flag, and acts on pending deep-link flags. OnEnable and
 * OnDisable hook the label refreshes to the Facebook login and logout delegates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class Play : MonoBehaviour
{
	public RectTransform uiButtonsRoot;
    public GameObject uiFBConnectButton;
    public Text fbConnectLE;
    public GameObject uiFBConnectGoldPrize;
    public GameObject arenaButton;
    public CanvasScaler uiCanvas;

    public GameObject normalBkg;
    public GameObject halloweenBkg;

    /// <summary>
    /// Static, so it keeps its value across reloads of this scene for the rest of the run.
    /// </summary>
    public static bool firstEnter = false;

    void Awake()
    {
        // On screens narrower than the minimum ratio, the scaler follows width only (0) and the
        // button root moves to x 512 while keeping its y.
        if (Maths.GetAspectRatio() < GameSettings.aspectRatioMin)
        {
            uiCanvas.matchWidthOrHeight = 0;
            uiButtonsRoot.anchoredPosition = new Vector2(512, uiButtonsRoot.anchoredPosition.y);
        }

        CheckFb();
        SetMusic();
        PlayWokaSound();
        SetUpdatePopup();
        // This must stay after SetUpdatePopup and PlayWokaSound, because both read firstEnter and
        // must see false on the first entry.
        SetFirstEnter();
        SetBkg();
    }

    private void SetBkg()
    {
        if (GameSettings.marbleweenEnabled)
        {
            normalBkg.SetActive(false);
            halloweenBkg.SetActive(true);
        }
        else
        {
            normalBkg.SetActive(true);
            halloweenBkg.SetActive(false);
        }
    }

    void Start()
    {
        // This static guard makes the social service and analytics start once per run, even if
        // this scene loads again.
        if (!Loading.dataLoaded)
        {
            SingletoneAchievements.gsInstance.StartInitSocialService();
            SingletoneAnalytics.Instance.EvFbStartApp();
            Loading.dataLoaded = true;
        }

        // The flag is cleared before acting, so coming back to this scene does not repeat the
        // action. ConnectToFB toggles, so a user who is already logged in is logged out.
        if (DeepLinksController.FacebookConnectFlag)
        {
            DeepLinksController.FacebookConnectFlag = false;
            ConnectToFB();
        }
        // None of these flags is cleared here; any one of them redirects straight to the map
        // scene.
        if (DeepLinksController.RewardPopupShow || 
            DeepLinksController.LinkPartShopShow || 
            DeepLinksController.LinkPartLeaderboardShow ||
            DeepLinksController.LinkPartSpecialOfferShow)
        {
            LoadingScene.LoadScene("SceneMap");
        }
    }

    private void SetUpdatePopup()
    {
        if (!firstEnter)
        {
            myUser.ShowUpdatePopup();
        }

    }

    private void SetMusic()
    {
        SingletoneFXManager.instance.PlayMusic("musicMap");
    }

    public void FinishedAd()
    {
        CylevexDebug.Log("Ad Finished");
    }

    private void CheckFb()
    {
        // CheckFbCoroutine is an ordinary method, so this runs at once. It is also the login
        // delegate handler.
        CheckFbCoroutine();
    }

    public void ConnectToFB()
    {
        if (!SingletoneFacebook.fbInstance.IsFbLoggedIn())
        {        
            SingletoneFacebook.fbInstance.CallFBLoginAndroid();
        }
        else
        {        
            SingletoneFacebook.fbInstance.CallFbLogout();
        }
    }

    private void CheckFbCoroutine()
    {
        if (!SingletoneFacebook.fbInstance.IsFbLoggedIn())
        {
            fbConnectLE.text = Language.Get("connect");
        }
        else
        {
            fbConnectLE.text = Language.Get("log_out");
        }

        // An FBID of "0" is taken to mean no linked account, and only then is the gold prize badge
        // shown.
        if (myUser.FBID != "0")
        {
            uiFBConnectGoldPrize.SetActive(false);
        }
        else
        {
            uiFBConnectGoldPrize.SetActive(true);
        }

    }

    /// <summary>
    /// The logout handler resets only the label; the prize badge keeps its state.
    /// </summary>
    private void FBLogOut()
    {
        fbConnectLE.text = Language.Get("connect");
    }

    private void PlayWokaSound()
    {
        if (!firstEnter)
        {
            StartCoroutine(WokaSoundDelay());
        }
    }

    private IEnumerator WokaSoundDelay()
    {
        yield return new WaitForSeconds(1f);
        SingletoneFXManager.instance.PlayVO("vo_wokawoka");
    }

    private static void SetFirstEnter()
    {
        firstEnter = true;
    }

    public void BtnGoToMapScene()
    {
        LoadingScene.LoadScene("SceneMap");
    }

    public void BtnGoToArenaScene()
    {
        LoadingScene.LoadScene("SceneArena");
    }

	public void btnSendFeedback()
	{
		// The feedback popup opens only with connectivity. Otherwise a localized info popup is
		// shown with the value 50.
		if (Loading.CheckInternetConnectivity())
		{
			SingletonePopupMain.Instance.ShowFeedbackPopup();

		}
		else
		{
			SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
			return;
		}
    }

    public void btnTestAds()
    {
        // The ad shows only when the AdMob service is ready for the wheel-of-fortune placement;
        // both callbacks just log.
        if (UnityAds.Instance.IsServiceReady(AdService.ADMOB, AdPlacement.wheelOfFortune))
        {
            UnityAds.Instance.ShowAd(testCallback, AdPlacement.wheelOfFortune, testCancel);
            Debug.Log("ADS show");
        }
        else {

            Debug.Log("ADS not ready");
        }
    }

    void testCallback() {
         Debug.Log("ADS callback");
    }

    void testCancel() {

        Debug.Log("ADS cancel");
    }
    /// <summary>
    /// This assumes the Facebook singleton exists. OnDisable removes the same handlers, so enabling
    /// again does not add them twice.
    /// </summary>
    private void OnEnable()
    {
        SingletoneFacebook.fbInstance.delegateLogIn += CheckFb;
        SingletoneFacebook.fbInstance.delegateLogOut += FBLogOut;
    }

    private void OnDisable()
    {
        // The null check lets disabling go ahead when the singleton is no longer there.
        if (SingletoneFacebook.fbInstance != null)
        {
            SingletoneFacebook.fbInstance.delegateLogIn -= CheckFb;
            SingletoneFacebook.fbInstance.delegateLogOut -= FBLogOut;
        }
    }

}
