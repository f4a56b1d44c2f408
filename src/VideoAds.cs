/*
 * A popup that plays the in-house video ad and reports progress to UnityAds by calling the same
 * handlers that the AdMob SDK triggers, so UnityAds.Update completes the reward or cancel flow for
 * both kinds of ad. OnShow picks the store badge and the video source, then playVideo prepares the
 * player within a ten-second limit, mutes game audio and starts playback with a seek-bar
 * coroutine. Reaching the end marks the video finished, so closing then grants the reward. Closing
 * early pauses and offers resume or stop, and stopping reports a close without a reward.
 */
using System;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoAds : Popup
{
	public void OnShow(string place)
	{
		this.storeBadges[0].SetActive(false);
		this.storeBadges[1].SetActive(false);
		this.storeBadges[2].SetActive(false);
		this.coverImage.SetActive(false);
		// One badge ends up active: index 2 on Android when Util.IsAmazon() is true, 0 on other
		// Android builds and 1 elsewhere.
		if (Util.IsAndroid())
		{
			if (Util.IsAmazon())
			{
				this.storeBadges[0].SetActive(false);
				this.storeBadges[1].SetActive(false);
				this.storeBadges[2].SetActive(true);
			}
			else
			{
				this.storeBadges[0].SetActive(true);
				this.storeBadges[1].SetActive(false);
				this.storeBadges[2].SetActive(false);
			}
		}
		else
		{
			this.storeBadges[0].SetActive(false);
			this.storeBadges[1].SetActive(true);
			this.storeBadges[2].SetActive(false);
		}
		this.SetAppStoreLink();
		this.placement = place;
		SingletoneAnalytics.Instance.FbEventViolaAdPlayed(this.placement);
		if (Util.IsEditor())
		{
			this.videoPlayer.url = Application.dataPath + "/ResourcesBundle/VideoAd/ViolaAd1.mp4";
		}
		else if (UnityAds.Instance.HouseAdIsRemoteLoadedURL())
		{
			this.videoPlayer.url = UnityAds.Instance.HouseAdGetHouseAdURL();
		}
		this.videoPlayer.loopPointReached += this.AdFinished;
		base.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -100f);
		this.videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
		this.audioSource = base.gameObject.GetComponent<AudioSource>();
		this.videoPlayer.EnableAudioTrack(0, true);
		this.videoPlayer.SetTargetAudioSource(0, this.audioSource);
		this.videoPlayer.source = VideoSource.Url;
		base.StartCoroutine(this.playVideo());
		// Sets the shared CanvasScaler to match width; OnDestroy later calls FixCanvas.
		SingletonePopupMain.Instance.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
	}

	/// <summary>
	/// Unmutes both channels; UnityAds.FixSoundMusicSettings later reapplies the user's saved
	/// choices.
	/// </summary>
	public override void ClosePopup()
	{
		this.UnMuteAllSounds();
		SingletonePopupMain.Instance.HideVideoAdsPopup();
	}

	private void SetAppStoreLink()
	{
		this.appStoreLink = "market://details?id=com.example.housegame";
	}

	public void CloseVideo()
	{
		// Closing before the end pauses the video and shows the confirm objects instead of
		// closing.
		if (this.videoFinished)
		{
			this.FinishVideo();
		}
		else
		{
			this.PauseVideo();
		}
	}

	private IEnumerator playVideo()
	{
		// Reports the open first so UnityAds tags this watch as ViolaAd, because PlayInHouseAd set
		// violaAd.
		UnityAds.Instance.HandleRewardBasedVideoOpened(new object(), new Reward());
		this.videoFinished = false;
		this.videoPlayer.playOnAwake = false;
		this.videoPlayer.Prepare();
		this.MuteAllSounds();
		float counter = 0f;
		// Preparation gets up to 10 seconds of frame time. On timeout it reports a load failure
		// and then a close without a reward, so Update runs the cancel callback.
		while (!this.videoPlayer.isPrepared)
		{
			yield return null;
			counter += Time.deltaTime;
			if (counter >= 10f)
			{
				AdFailedToLoadEventArgs e = new AdFailedToLoadEventArgs();
				e.Message = "Viola videoPlayer.isPrepared FAIL";
				UnityAds.Instance.HandleRewardBasedVideoFailedToLoad(new object(), e);
				this.StopVideo();
				yield break;
			}
		}
		UnityAds.Instance.HandleRewardBasedVideoLoaded(new object(), new Reward());
		this.image.gameObject.SetActive(true);
		this.PlayVideo();
		UnityAds.Instance.HandleRewardBasedVideoStarted(new object(), new EventArgs());
		yield break;
	}

	public IEnumerator seekVideoBar()
	{
		while (this.videoPlayer.isPlaying)
		{
			if (this.videoPlayer.frame != 0L)
			{
				// The fill is the played fraction; for example, frame 150 of 600 gives 0.25. Frame
				// 0 leaves the bar unchanged.
				this.seekBar.fillAmount = (float)this.videoPlayer.frame / (float)this.videoPlayer.frameCount;
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Only marks completion; the reward is reported when the player then closes through
	/// CloseVideo.
	/// </summary>
	private void AdFinished(VideoPlayer player)
	{
		this.videoFinished = true;
		this.coverImage.SetActive(true);
	}

	public void PlayVideo()
	{
		this.videoPlayer.Play();
		this.audioSource.Play();
		base.StartCoroutine(this.seekVideoBar());
	}

	public void PauseVideo()
	{
		this.videoPlayer.Pause();
		this.closeVideoPop[0].SetActive(true);
		this.closeVideoPop[1].SetActive(true);
		base.StopCoroutine(this.seekVideoBar());
	}

	/// <summary>
	/// A close without a reward sends Update down the cancel path.
	/// </summary>
	public void StopVideo()
	{
		UnityAds.Instance.HandleRewardBasedVideoClosed(new object(), new EventArgs());
		this.videoPlayer.Stop();
		this.ClosePopup();
	}

	/// <summary>
	/// The reward is reported before the close, so Update sees both flags and takes the finished
	/// path.
	/// </summary>
	public void FinishVideo()
	{
		UnityAds.Instance.HandleRewardBasedVideoRewarded(new object(), new Reward());
		UnityAds.Instance.HandleRewardBasedVideoClosed(new object(), new EventArgs());
		this.ClosePopup();
	}

	public void GoToStore()
	{
		SingletoneAnalytics.Instance.FbEventViolaInstallClicked(this.placement);
		Application.OpenURL(this.appStoreLink);
	}

	public void CloseVideoButton()
	{
		this.StopVideo();
		if (this.closeVideoPop[0].activeSelf)
		{
			this.closeVideoPop[0].SetActive(false);
			this.closeVideoPop[1].SetActive(false);
		}
	}

	public void ResumeVideoButton()
	{
		this.PlayVideo();
		if (this.closeVideoPop[0].activeSelf)
		{
			this.closeVideoPop[0].SetActive(false);
			this.closeVideoPop[1].SetActive(false);
		}
	}

	private void MuteAllSounds()
	{
		SingletoneFXManager.instance.MuteMusic();
		SingletoneFXManager.instance.MuteSound();
	}

	private void OnDestroy()
	{
		SingletonePopupMain.Instance.FixCanvas();
	}

	private void UnMuteAllSounds()
	{
		SingletoneFXManager.instance.UnMuteMusic();
		SingletoneFXManager.instance.UnMuteSound();
	}

	public override void OnClosePopup()
	{
	}

	public VideoPlayer videoPlayer;

	private AudioSource audioSource;

	public RawImage image;

	public GameObject[] closeVideoPop;

	public Image seekBar;

	public GameObject[] storeBadges;

	public GameObject coverImage;

	private string appStoreLink;

	private string placement;

	private bool videoFinished;
}
