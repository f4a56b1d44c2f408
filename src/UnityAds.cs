/*
 * Runs rewarded-video ads through the Google Mobile Ads RewardBasedVideoAd object with Vungle and
 * AppLovin mediation, and falls back to an in-house video shown by the VideoAds popup when no
 * AdMob ad is loaded. The SDK event handlers only set flags. Update polls those flags each frame
 * to run the caller's finished or canceled action, send analytics, request the next ad and restore
 * sound settings. ShowAd stores the callbacks and placement before an ad starts, so Update can use
 * them when the close flag arrives. Per-feature cooldowns compare last-watch times, kept in
 * PlayerPrefs as strings, against GameSettings intervals. Init must run before the readiness or
 * show methods, because they dereference rewardBasedVideo.
 */
using System;
using System.Collections;
using System.IO;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.AppLovin;
using GoogleMobileAds.Api.Mediation.Vungle;
using UnityEngine;
using UnityEngine.Video;

public class UnityAds : MonoBehaviour
{
	/// <summary>
	/// Instances come from AddComponent in Instance or from the platform subclasses, not from
	/// direct construction.
	/// </summary>
	protected UnityAds()
	{
	}

	/// <summary>
	/// Initializes the SDKs, starts the first ad load and reloads the saved cooldown timestamps. It
	/// must run once before IsServiceReady or ShowAd.
	/// </summary>
	public void Init()
	{
		MobileAds.Initialize(this.appId);
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		VungleRewardedVideoMediationExtras vungleRewardedVideoMediationExtras = new VungleRewardedVideoMediationExtras();
		// The Vungle placement is listed in mediation extras attached to the request; InitVideoAd
		// builds the same request for later loads.
		vungleRewardedVideoMediationExtras.SetAllPlacements(new string[]
		{
			this.vunglePlacement
		});
		AdRequest request = new AdRequest.Builder().AddMediationExtras(vungleRewardedVideoMediationExtras).Build();
		AppLovin.Initialize();
		AppLovin.SetHasUserConsent(true);
		this.rewardBasedVideo.LoadAd(request, this.adUnitId);
		// RewardBasedVideoAd.Instance is a shared object, so the handlers are attached only once;
		// a second Init without this guard would fire each handler twice per event.
		if (!this.rewardBasedEventHandlersSet)
		{
			this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
			this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
			this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
			this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
			this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
			this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
			this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
			this.rewardBasedEventHandlersSet = true;
		}
		this.LoadAdWatchedDate();
	}

	/// <summary>
	/// Called by the SDK and also by VideoAds for the in-house video. Clears both failure flags so
	/// that GetNextService stops forcing a reload and Update has nothing to log.
	/// </summary>
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		this.videoIsFailLoad = false;
		this.videoFailedToLoadLog = false;
	}

	/// <summary>
	/// Only records the message and raises flags; Update sends the analytics event later, and
	/// videoIsFailLoad makes the next GetNextService call request a fresh ad.
	/// </summary>
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		this.videoFailedToLoadMessage = args.Message.ToString();
		this.videoFailedToLoadLog = true;
		this.videoIsFailLoad = true;
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		// Captures the adapter name while this ad is current, for the watched event in Update;
		// in-house videos set violaAd beforehand in PlayInHouseAd, so they are tagged ViolaAd
		// instead.
		this.mediation = ((!this.violaAd) ? this.rewardBasedVideo.MediationAdapterClassName() : "ViolaAd");
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward arg)
	{
		// Only marks the reward; Update picks finished or canceled once the close flag also
		// arrives.
		this.videoIsWatched = true;
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		// A close can arrive without a reward, as when an ad is skipped; Update then reads
		// videoIsWatched to choose the callback.
		this.videoClosed = true;
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
	}

	/// <summary>
	/// Runs the work that the event handlers only flagged, from Unity's frame loop.
	/// </summary>
	private void Update()
	{
		if (this.videoFailedToLoadLog)
		{
			// The failure event is sent only when online, but the message and flag are cleared
			// either way, so a failure is reported at most once.
			if (Loading.CheckInternetConnectivity())
			{
				SingletoneAnalytics.Instance.FbEventAdFailedToLoad(this.videoFailedToLoadMessage, this.currentPlacement.ToString());
			}
			this.videoFailedToLoadMessage = string.Empty;
			this.videoFailedToLoadLog = false;
		}
		if (this.videoClosed)
		{
			// Reward plus close means finished, and close alone means canceled. Both branches send
			// the watched event, request a new ad, clear the in-house and mediation state and
			// reapply the user's sound settings.
			if (this.videoIsWatched)
			{
				SingletonePopupMain.Instance.HideLoadingPopup();
				if (this.adMob_handleFinished != null)
				{
					// Exceptions from the caller's action are swallowed, so the flag reset and ad
					// reload below still run.
					try
					{
						this.adMob_handleFinished();
						CylevexDebug.Log("UPDATE TRY adMob_handleFinished.Invoke();");
					}
					catch
					{
					}
				}
				// Both flags are cleared here so the next frame does not handle the same close
				// again.
				this.videoIsWatched = false;
				this.videoClosed = false;
				SingletoneAnalytics.Instance.FbEventAdWatched(this.currentPlacement.ToString(), true, this.mediation);
				this.InitVideoAd();
				this.violaAd = false;
				this.mediation = string.Empty;
				this.FixSoundMusicSettings();
			}
			else
			{
				SingletonePopupMain.Instance.HideLoadingPopup();
				if (this.adMob_handleCanceled != null)
				{
					try
					{
						this.adMob_handleCanceled();
						CylevexDebug.Log("UPDATE TRY adMob_handleCanceled.Invoke();");
					}
					catch
					{
					}
				}
				// videoIsWatched is already false on this path, so only videoClosed needs
				// clearing.
				this.videoClosed = false;
				SingletoneAnalytics.Instance.FbEventAdWatched(this.currentPlacement.ToString(), false, this.mediation);
				this.InitVideoAd();
				this.violaAd = false;
				this.mediation = string.Empty;
				this.FixSoundMusicSettings();
			}
		}
	}

	/// <summary>
	/// Reapplies myUser's saved sound and music choices after an ad; VideoAds unmutes both channels
	/// on close regardless of those choices.
	/// </summary>
	private void FixSoundMusicSettings()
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

	/// <summary>
	/// Requests the next ad with the same Vungle-extras request as Init, without touching the event
	/// handlers; videoIsFailLoad is cleared so that only a new failure sets it again.
	/// </summary>
	private void InitVideoAd()
	{
		this.videoIsFailLoad = false;
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		VungleRewardedVideoMediationExtras vungleRewardedVideoMediationExtras = new VungleRewardedVideoMediationExtras();
		vungleRewardedVideoMediationExtras.SetAllPlacements(new string[]
		{
			this.vunglePlacement
		});
		AdRequest request = new AdRequest.Builder().AddMediationExtras(vungleRewardedVideoMediationExtras).Build();
		CylevexDebug.Log("AdMob Video Started Loading");
		this.rewardBasedVideo.LoadAd(request, this.adUnitId);
	}

	private void LoadAdWatchedDate()
	{
		// An absent key defaults to MinValue's string, and any unparsable value also maps to
		// MinValue, so the cooldown counts as already passed.
		this.lastTimeRewindAdWatched = this.ConvertDateTimeFromString(PlayerPrefs.GetString("w_rewindDate", DateTime.MinValue.ToString()));
		this.lastTimeRefillAdWatched = this.ConvertDateTimeFromString(PlayerPrefs.GetString("w_refillDate", DateTime.MinValue.ToString()));
		this.lastTimeShopCoinAdWatched = this.ConvertDateTimeFromString(PlayerPrefs.GetString("w_shopCoinlDate", DateTime.MinValue.ToString()));
	}

	/// <summary>
	/// Writes all three timestamps together in the current culture's default format, the format
	/// Convert.ToDateTime reads back in LoadAdWatchedDate.
	/// </summary>
	private void SaveAdWatchedDate()
	{
		try
		{
			PlayerPrefs.SetString("w_rewindDate", this.lastTimeRewindAdWatched.ToString());
			PlayerPrefs.SetString("w_refillDate", this.lastTimeRefillAdWatched.ToString());
			PlayerPrefs.SetString("w_shopCoinlDate", this.lastTimeShopCoinAdWatched.ToString());
			PlayerPrefs.Save();
		}
		catch
		{
			CylevexDebug.LogError("ADS: Unable to save last ads watched dateTime");
		}
	}

	/// <summary>
	/// Any string that fails to parse is logged and mapped to DateTime.MinValue instead of
	/// throwing.
	/// </summary>
	private DateTime ConvertDateTimeFromString(string dateTime)
	{
		try
		{
			return Convert.ToDateTime(dateTime);
		}
		catch
		{
			CylevexDebug.LogError("ADS: Unable to convert dateTime");
		}
		return DateTime.MinValue;
	}

	/// <summary>
	/// Ready means an AdMob ad is loaded, or the in-house fallback is enabled remotely and the
	/// device is online; off the editor, the downloaded in-house video file must also exist.
	/// </summary>
	public bool IsServiceReady(AdService adType, AdPlacement placement)
	{
		if (Util.IsEditor())
		{
			if (!this.rewardBasedVideo.IsLoaded())
			{
				if (GameSettings.adViolaEnabled && Loading.CheckInternetConnectivity())
				{
					return true;
				}
				return false;
			}
			else
			{
				return true;
			}
		}
		else
		{
			// Facebook builds report not ready; UWP readiness comes only from the static
			// MSAdsReady flag.
			if (Util.IsFacebook())
			{
				return false;
			}
			if (Util.IsUWP())
			{
				return UnityAds.MSAdsReady;
			}
			if (!this.rewardBasedVideo.IsLoaded())
			{
				if (GameSettings.adViolaEnabled && Loading.CheckInternetConnectivity() && this.HouseAdIsRemoteLoadedURL())
				{
					return true;
				}
				return false;
			}
			else
			{
				return true;
			}
		}
	}

	public bool IsRewindAdReady(AdService adType, AdPlacement placement)
	{
		// The cooldown check runs first through short-circuit &&, and it can itself reset and save
		// a timestamp before service readiness is checked.
		return this.IsRewindAdTimePassed() && this.IsServiceReady(adType, placement);
	}

	public bool IsRefillAdReady(AdService adType, AdPlacement placement)
	{
		return this.IsRefillAdTimePased() && this.IsServiceReady(adType, placement);
	}

	public bool IsCoinShopAdReady(AdService adType, AdPlacement placement)
	{
		// Coin-shop ads also need the remote videoShop_enabled switch held in
		// GameSettings.shopCoinAdsEnabled.
		return this.IsCoinShopAdTimePased() && GameSettings.shopCoinAdsEnabled && this.IsServiceReady(adType, placement);
	}

	public bool IsWOFAdReady(AdService adType, AdPlacement placement)
	{
		// Wheel-of-fortune ads have no cooldown in this class.
		return this.IsServiceReady(adType, placement);
	}

	/// <summary>
	/// Starts the rewind cooldown from now and persists all three timestamps.
	/// </summary>
	public void SetRewindAdTime()
	{
		this.lastTimeRewindAdWatched = DateTime.Now;
		this.videoWatchedOnContinue = true;
		this.SaveAdWatchedDate();
	}

	public void SetRefillAdTime()
	{
		this.lastTimeRefillAdWatched = DateTime.Now;
		this.videoWatchedOnRefillLives = true;
		this.SaveAdWatchedDate();
	}

	public void SetCoinShopAdTime()
	{
		this.lastTimeShopCoinAdWatched = DateTime.Now;
		this.videoWatchedOnCoinShop = true;
		this.SaveAdWatchedDate();
	}

	public bool IsRewindAdTimePassed()
	{
		// A stored time in the future, as after the clock moves back, is reset to now and saved,
		// so the cooldown restarts instead of staying blocked. Example: with notificationAdsTime
		// 300, a watch 200 s ago gives 200 > 300, which is false; at 301 s the result is true.
		if (this.GetLastTimeRewindAdWatched() > DateTime.Now)
		{
			this.lastTimeRewindAdWatched = DateTime.Now;
			this.SaveAdWatchedDate();
			return false;
		}
		TimeSpan timeSpan = DateTime.Now - this.GetLastTimeRewindAdWatched();
		return timeSpan.TotalSeconds > (double)GameSettings.notificationAdsTime;
	}

	public bool IsRefillAdTimePased()
	{
		// Applies the same rule as the rewind check to the refill timestamp and
		// notificationAdsTime.
		if (this.GetLastTimeRefillAdWatched() > DateTime.Now)
		{
			this.lastTimeRefillAdWatched = DateTime.Now;
			this.SaveAdWatchedDate();
			return false;
		}
		TimeSpan timeSpan = DateTime.Now - this.GetLastTimeRefillAdWatched();
		return timeSpan.TotalSeconds > (double)GameSettings.notificationAdsTime;
	}

	public bool IsCoinShopAdTimePased()
	{
		// Applies the same rule with the coin-shop timestamp and its own interval,
		// shopCoinAdsTime.
		if (this.GetLastTimeCoinShopAdWatched() > DateTime.Now)
		{
			this.lastTimeShopCoinAdWatched = DateTime.Now;
			this.SaveAdWatchedDate();
			return false;
		}
		TimeSpan timeSpan = DateTime.Now - this.GetLastTimeCoinShopAdWatched();
		return timeSpan.TotalSeconds > (double)GameSettings.shopCoinAdsTime;
	}

	private DateTime GetLastTimeRewindAdWatched()
	{
		return this.lastTimeRewindAdWatched;
	}

	private DateTime GetLastTimeRefillAdWatched()
	{
		return this.lastTimeRefillAdWatched;
	}

	private DateTime GetLastTimeCoinShopAdWatched()
	{
		return this.lastTimeShopCoinAdWatched;
	}

	/// <summary>
	/// Returns the seconds elapsed since the more recent of the rewind and refill watches, which is
	/// the smaller elapsed time. Example: rewind 500 s ago and refill 120 s ago give 120. The cast
	/// truncates fractions.
	/// </summary>
	public int GetTimeFromLastNotificationWatched()
	{
		int result = 0;
		TimeSpan timeSpan = DateTime.Now - this.GetLastTimeRewindAdWatched();
		double rewindSeconds = timeSpan.TotalSeconds;
		timeSpan = DateTime.Now - this.GetLastTimeRefillAdWatched();
		double refillSeconds = timeSpan.TotalSeconds;
		if (rewindSeconds == refillSeconds)
		{
			result = (int)rewindSeconds;
		}
		else if (rewindSeconds > refillSeconds)
		{
			result = (int)refillSeconds;
		}
		else
		{
			result = (int)rewindSeconds;
		}
		return result;
	}

	/// <summary>
	/// Returns VUNGLE on UWP and ADMOB everywhere else; on other devices it first re-requests an ad
	/// if the last load failed.
	/// </summary>
	public AdService GetNextService()
	{
		if (Util.IsEditor() || Util.IsFacebook())
		{
			return AdService.ADMOB;
		}
		if (Util.IsUWP())
		{
			return AdService.VUNGLE;
		}
		if (this.videoIsFailLoad)
		{
			this.InitVideoAd();
		}
		return AdService.ADMOB;
	}

	/// <summary>
	/// Stores the callbacks on Instance for Update to run after close and shows the loading popup,
	/// which Update hides. It plays the AdMob ad if loaded and otherwise the in-house popup; when
	/// IsServiceReady is false, neither starts.
	/// </summary>
	public void ShowAd(Action handleFinished, AdPlacement placement, Action handleCanceled = null)
	{
		this.currentPlacement = placement;
		Instance.adMob_handleFinished = null;
		Instance.adMob_handleFinished = handleFinished;
		Instance.adMob_handleCanceled = handleCanceled;
		SingletonePopupMain.Instance.ShowLoadingPopup(true);
		if (this.IsServiceReady(AdService.ADMOB, placement))
		{
			if (this.rewardBasedVideo.IsLoaded())
			{
				this.rewardBasedVideo.Show();
			}
			else
			{
				this.PlayInHouseAd(placement.ToString());
			}
		}
	}

	/// <summary>
	/// Skips the readiness check and the cooldowns, and picks the path from
	/// rewardBasedVideo.IsLoaded() alone.
	/// </summary>
	public void ShowAdTest(Action handleFinished, AdPlacement placement, Action handleCanceled = null)
	{
		this.currentPlacement = placement;
		Instance.adMob_handleFinished = null;
		Instance.adMob_handleFinished = handleFinished;
		Instance.adMob_handleCanceled = handleCanceled;
		SingletonePopupMain.Instance.ShowLoadingPopup(true);
		if (!this.rewardBasedVideo.IsLoaded())
		{
			this.rewardBasedVideo.Show();
		}
		else
		{
			this.PlayInHouseAd(placement.ToString());
		}
	}

	public void ShowVungle(Action handleFinished, Action handleCanceled = null)
	{
		SingletonePopupMain.Instance.ShowLoadingPopup(false);
	}

	/// <summary>
	/// violaAd makes HandleRewardBasedVideoOpened tag this watch as ViolaAd. VideoAds then calls
	/// the same handlers as the SDK, so Update finishes the flow the same way.
	/// </summary>
	private void PlayInHouseAd(string placement)
	{
		this.violaAd = true;
		SingletonePopupMain.Instance.ShowVideoAdsPopup(placement);
	}

	public void HosueAdSetVideoClip(int remoteVersion)
	{
		// The in-progress flag drops repeated requests until the running download coroutine ends,
		// whether it succeeds or fails.
		if (!this.houseAdLoadingInProgress)
		{
			this.houseAdLoadingInProgress = true;
			base.StartCoroutine(this.HouseAdLoadVideoBundle(remoteVersion));
		}
	}

	/// <summary>
	/// Waits for Unity's cache system, downloads the versioned video and writes it to
	/// persistentDataPath as violaad.mp4. It records the version only on success, so after a
	/// failure the next remote update with a differing version tries again.
	/// </summary>
	private IEnumerator HouseAdLoadVideoBundle(int remoteVersion)
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		CylevexDebug.Log("HouseAdLoadVideoBundle: ");
		using (WWW www = new WWW("https://cdn.example/houseAds/Android/housead/" + remoteVersion + ".mp4"))
		{
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.Log("HouseAdLoadVideoBundle: " + www.error);
				www.Dispose();
			}
			else
			{
				byte[] bytes = www.bytes;
				string path = Path.Combine(Application.persistentDataPath, "violaad.mp4");
				File.WriteAllBytes(path, bytes);
				Debug.Log("HouseAdLoadVideoBundle downloaded");
				UnityRemoteSettings.SetLocalVideoAdVersion(remoteVersion);
			}
			this.houseAdLoadingInProgress = false;
		}
	}

	public bool HouseAdIsRemoteLoadedURL()
	{
		// In-house readiness rests only on the downloaded file existing; its contents are not
		// checked.
		string path = Path.Combine(Application.persistentDataPath, "violaad.mp4");
		return File.Exists(path);
	}

	public bool HouseAdIsRemoteLoaded()
	{
		return UnityAds.houseAdClip != null;
	}

	public string HouseAdGetHouseAdURL()
	{
		return Path.Combine(Application.persistentDataPath, "violaad.mp4");
	}

	public VideoClip HouseAdGetHouseAdClip()
	{
		return UnityAds.houseAdClip;
	}

	/// <summary>
	/// Finds an existing UnityAds in the scene, subclasses included, or creates a persistent
	/// GameObject with one. If more than one exists, the first one found is returned. After any
	/// OnDestroy it returns null, so callers during shutdown must handle null.
	/// </summary>
	public static UnityAds Instance
	{
		get
		{
			if (UnityAds.applicationIsQuitting)
			{
				return null;
			}
			lock (UnityAds._lock)
			{
				if (UnityAds._instance == null)
				{
					UnityAds._instance = (UnityAds)UnityEngine.Object.FindObjectOfType(typeof(UnityAds));
					if (UnityEngine.Object.FindObjectsOfType(typeof(UnityAds)).Length > 1)
					{
						return UnityAds._instance;
					}
					if (UnityAds._instance == null)
					{
						GameObject gameObject = new GameObject();
						UnityAds._instance = gameObject.AddComponent<UnityAds>();
						gameObject.name = "(singleton) " + typeof(UnityAds).ToString();
						// Keeps the created object across scene loads so the static reference
						// stays valid.
						UnityEngine.Object.DontDestroyOnLoad(gameObject);
					}
				}
				return UnityAds._instance;
			}
		}
	}

	public void OnDestroy()
	{
		// Any destroyed instance sets this static flag, and Instance then returns null for the
		// rest of the session.
		UnityAds.applicationIsQuitting = true;
	}

	public static string MsAppId = "YOUR_MS_APP_ID";

	public static string MsAdUnitId = "YOUR_MS_AD_UNIT_ID";

	public static string MsWin81UnitId = "YOUR_MS_WIN81_UNIT_ID";

	public static string MsWinPhone81UnitId = "YOUR_MS_WINPHONE81_UNIT_ID";

	public static string VungleAppId = "YOUR_VUNGLE_APP_ID";

	public static string VunglePlacement = "YOUR_VUNGLE_PLACEMENT";

	private Action vungle_handleFinished;

	private Action vungle_handleCanceled;

	public bool videoWatchedOnContinue;

	public bool videoWatchedOnRefillLives;

	public bool rewardedVideoAvailability;

	public bool videoWatchedOnCoinShop;

	/// <summary>
	/// Last watch time for each feature; MinValue means never watched. Loaded by LoadAdWatchedDate
	/// and saved by SaveAdWatchedDate.
	/// </summary>
	public DateTime lastTimeRewindAdWatched = DateTime.MinValue;

	public DateTime lastTimeRefillAdWatched = DateTime.MinValue;

	public DateTime lastTimeShopCoinAdWatched = DateTime.MinValue;

	private string appId = "YOUR_ADMOB_APP_ID";

	private string adUnitId = "YOUR_ADMOB_AD_UNIT_ID";

	private string vunglePlacement = "YOUR_VUNGLE_PLACEMENT_ID";

	public string xiaomiID = "YOUR_XIAOMI_ID";

	public string vungleAppId = "YOUR_VUNGLE_APP_ID";

	/// <summary>
	/// Taken from RewardBasedVideoAd.Instance, which the SDK shares across the process.
	/// </summary>
	private RewardBasedVideoAd rewardBasedVideo;

	public static Action MSAdsInit;

	public static Action MSAdsShow;

	public static Action MSAdsCompleted;

	public static Action MSAdsCanceled;

	public static bool MSAdsReady;

	private string mediation = string.Empty;

	private bool rewardBasedEventHandlersSet;

	/// <summary>
	/// Caller actions from ShowAd, run by Update after close; each ShowAd call replaces the
	/// previous pair.
	/// </summary>
	private Action adMob_handleFinished;

	private Action adMob_handleCanceled;

	/// <summary>
	/// Flags set by the event handlers and consumed and reset by Update.
	/// </summary>
	private bool videoIsWatched;

	private bool videoClosed;

	private bool videoIsFailLoad;

	private bool videoFailedToLoadLog;

	private string videoFailedToLoadMessage;

	public bool videoIsPlaying;

	/// <summary>
	/// Placement of the last ShowAd, reported in the analytics events.
	/// </summary>
	private AdPlacement currentPlacement;

	/// <summary>
	/// True while the in-house video is the current ad; Update clears it after close.
	/// </summary>
	private bool violaAd;

	public static VideoClip houseAdClip;

	private bool houseAdLoadingInProgress;

	private Action xiaomiHandleFinished;

	/// <summary>
	/// Singleton state for Instance; _lock serializes the lookup and creation.
	/// </summary>
	private static UnityAds _instance;

	private static object _lock = new object();

	private static bool applicationIsQuitting = false;
}
