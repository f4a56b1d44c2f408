/*
 * Shows progress toward the next pumpkin chest and, while the pumpkin timer runs, offers two ways
 * to unlock it early: paying gold or watching a rewarded ad. OnShow fills the texts from the
 * user's current PumpkinState and starts a once-a-second coroutine that counts down the time left
 * and decides whether the ad button is shown. The buy and ad handlers change user state, save it,
 * and close the popup through the shared close animation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HalloweenStatusPopup : Popup
{
	public Animator animator;

	public Text statusText;

	public Text unlocksInText;

	public Text pumpkinAdNumText;

	public Text coinNumText;

	public Button buttonBuy;

	public Button buttonAd;

	private AdService adType;

	public void OnShow()
	{
		animator.Play("Welcome_in");
		PumpkinState pumpkinState = myUser.PumpkinState;
		// A completed chest leaves the texts as they are and starts no countdown.
		if (pumpkinState == PumpkinState.Complete)
		{
			return;
		}
		// PumpkinState's integer value is used as the index into the per-state chest and gate-cost
		// tables.
		statusText.text = myUser.PumpkinCounter + "/" + GameSettings.marbleweenChestValues[(int)pumpkinState];
		if (myUser.IsPumpkinTimerActive)
		{
			// The service is picked once here, and the coroutine keeps checking ad readiness
			// against it.
			adType = UnityAds.Instance.GetNextService();
			buttonBuy.gameObject.SetActive(value: true);
			StartCoroutine(CheckingTime());
			// Matches the 10 pumpkins that GivePumpkins grants after an ad.
			pumpkinAdNumText.text = "x10";
			coinNumText.text = "x" + GameSettings.marbleweenGateCosts[(int)pumpkinState];
		}
		else
		{
			buttonBuy.gameObject.SetActive(value: false);
			buttonAd.gameObject.SetActive(value: false);
		}
	}

	public void HidePopupHalloweenStatus()
	{
		SingletonePopupMain.Instance.HideHalloweenStatusPopup();
	}

	private IEnumerator CheckingTime()
	{
		while (true)
		{
			// Once PumpkinAdWatched is set, the ad button stays hidden however ready the ad is.
			buttonAd.gameObject.SetActive(!myUser.PumpkinAdWatched && Loading.CheckInternetConnectivity() && UnityAds.Instance.IsRewindAdReady(adType, AdPlacement.halloween));
			TimeSpan pumpkinTimeLeft = myUser.PumpkinTimeLeft;
			double totalSeconds = pumpkinTimeLeft.TotalSeconds;
			// The format is chosen by the size of the time left. For example, 90061 seconds is
			// over a day, so only days, hours and minutes are shown (1, 1, 1). Exactly 3600
			// seconds falls into the hours branch because that branch is tested first.
			if (totalSeconds > 86400.0)
			{
				unlocksInText.text = pumpkinTimeLeft.Days + Language.Get("date_format_day") + " : " + pumpkinTimeLeft.Hours + Language.Get("date_format_hour") + " : " + pumpkinTimeLeft.Minutes + Language.Get("date_format_minute");
			}
			else if (totalSeconds >= 3600.0 && totalSeconds <= 86400.0)
			{
				unlocksInText.text = pumpkinTimeLeft.Hours + Language.Get("date_format_hour") + " : " + pumpkinTimeLeft.Minutes + Language.Get("date_format_minute") + " : " + pumpkinTimeLeft.Seconds + Language.Get("date_format_secunde");
			}
			else if (totalSeconds >= 60.0 && totalSeconds <= 3600.0)
			{
				unlocksInText.text = pumpkinTimeLeft.Minutes + Language.Get("date_format_minute") + " : " + pumpkinTimeLeft.Seconds + Language.Get("date_format_secunde");
			}
			else
			{
				// Only a negative time left reaches this break; it ends the loop and closes the
				// popup.
				if (!(totalSeconds >= 0.0) || !(totalSeconds <= 60.0))
				{
					break;
				}
				unlocksInText.text = pumpkinTimeLeft.Seconds + Language.Get("date_format_secunde");
			}
			yield return new WaitForSeconds(1f);
		}
		ClosePopup();
	}

	public override void ClosePopup()
	{
		animator.Play("Popup_template_out");
	}

	public override void OnClosePopup()
	{
		HidePopupHalloweenStatus();
	}

	public void OnBuyClicked()
	{
		// The popup closes before the gold check, so it closes whether or not the purchase goes
		// through.
		ClosePopup();
		int pumpkinState = (int)myUser.PumpkinState;
		if (myUser.Gold < GameSettings.marbleweenGateCosts[pumpkinState])
		{
			SingletonePopupMain.Instance.ShowBuyGoldPopup();
			SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_buyGold, null, "Halloween");
			SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.Halloween, "clk_halloweenPurchaseNoGold");
		}
		else
		{
			myUser.RemoveUserGold(GameSettings.marbleweenGateCosts[pumpkinState], "spendGold", SingletoneAnalytics.EnumEventGoldWhereSpent.Halloween);
			SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.Halloween, "clk_halloweenPurchaseHaveGold");
			myUser.UnlockPumpkinChest();
			SaveLoadData.Instance.SaveUserDataInstance("HalloweenStatusGold");
		}
	}

	public void OnWatchAdClicked()
	{
		// Asks for the service again rather than using the one stored in OnShow; any service other
		// than these two shows nothing.
		AdService nextService = UnityAds.Instance.GetNextService();
		if (nextService == AdService.ADMOB)
		{
			UnityAds.Instance.ShowAd(GivePumpkins, AdPlacement.halloween);
		}
		else if (nextService == AdService.VUNGLE)
		{
			UnityAds.Instance.ShowVungle(GivePumpkins);
		}
	}

	private void GivePumpkins()
	{
		myUser.PumpkinCounter += 10;
		myUser.PumpkinAdWatched = true;
		ClosePopup();
		// Saves only on the device, unlike the gold purchase, which saves with the default
		// options.
		SaveLoadData.Instance.SaveUserDataInstance("HalloweenStatusAd", saveOnlyOnDevice: true);
	}
}
