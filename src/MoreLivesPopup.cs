using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Out of lives (map or arena lives, by the scene): refill all five for gold or for a rewarded
/// video, or ask Facebook friends for lives.
/// </summary>
public class MoreLivesPopup : Popup
{
    public Text refillPriceText;
    public GameObject watchVideoRoot;

    private AdService adType;

    /// <summary>
    /// openedFrom names the flow that opened it (Pop_play, SelectLevel, Pop_lvlFailed).
    /// </summary>
    public void OnShow(string openedFrom)
    {
        // The service is picked once, so the readiness check and the ad shown use the same one.
        adType = UnityAds.Instance.GetNextService();
        refillPriceText.text = GameSettings.goldsRefillLives.ToString();
        watchVideoRoot.SetActive(UnityAds.Instance.IsRefillAdReady(adType, AdPlacement.refillVideo));
        GetComponent<Animator>().Play("Popup_template_in");
    }

    /// <summary>
    /// Too little gold opens the gold shop and leaves this popup open.
    /// </summary>
    public void BtnRefillWithGold()
    {
        if (myUser.Gold < GameSettings.goldsRefillLives)
        {
            SingletonePopupMain.Instance.ShowBuyGoldPopup();
            return;
        }

        myUser.RemoveUserGold(GameSettings.goldsRefillLives, GameSettings.logRefillLives, SingletoneAnalytics.EnumEventGoldWhereSpent.RefillLives);
        RefillLives(GameSettings.logRefillLives);
    }

    public void BtnWatchAd()
    {
        SingletoneAnalytics.Instance.FbEventAdAvailable(AdPlacement.refillVideo.ToString(), true);

        if (adType == AdService.ADMOB)
        {
            UnityAds.Instance.ShowAd(RefillWithAd, AdPlacement.refillVideo);
        }
        else if (adType == AdService.VUNGLE)
        {
            UnityAds.Instance.ShowVungle(RefillWithAd);
        }
    }

    /// <summary>
    /// The rewarded-video callback; the refill ad then waits for its cooldown.
    /// </summary>
    public void RefillWithAd()
    {
        UnityAds.Instance.SetRefillAdTime();
        RefillLives(GameSettings.logRefillLivesVideo);
    }

    public void BtnAskFriends()
    {
        if (!SingletoneFacebook.fbInstance.IsFbLoggedIn())
        {
            SingletoneFacebook.fbInstance.CallFBLoginAndroid();
            return;
        }

        if (SceneArena.inArenaFlag)
        {
            SceneArena._instance.ShowSendLives(false, true, false, false);
        }
        else
        {
            Map._instance.ShowSendLives(false, true, false, false);
        }
    }

    /// <summary>
    /// Lives are full again, so the regeneration timer starts over and the scene no longer needs
    /// to offer this popup on entry.
    /// </summary>
    private void RefillLives(string logAction)
    {
        if (SceneArena.inArenaFlag)
        {
            myUser.SetUserArenaLives(5);
            myUser.Last5ArenaLivesTime = DateTime.Now.ToString();
            SceneArena.showingMoreLivesPopup = false;
        }
        else
        {
            myUser.SetUserLives(5);
            myUser.Last5LivesTime = DateTime.Now.ToString();
            Map.showingMoreLivesPopup = false;
        }
        SaveLoadData.Instance.SaveUserDataInstance(logAction, false);
        ClosePopup();
    }

    public override void ClosePopup()
    {
        GetComponent<Animator>().Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        SingletonePopupMain.Instance.HideMoreLivesPopup();
    }
}
