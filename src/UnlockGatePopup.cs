using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gate on the map. While it is closed it shows the time left (myUser.gateUnlockDuration, which
/// the map keeps from the server clock), the keys friends sent (three open it), and offers to open
/// it now for gold or to ask friends for keys. Once it is open it says so.
/// </summary>
public class UnlockGatePopup : Popup
{
    public GameObject lockedRoot;
    public GameObject unlockedRoot;
    public Text timeLeftText;
    public Text keysText;
    public Text priceText;

    private Coroutine countdown;

    public void OnShow()
    {
        // The automatic show after the gate level is won happens once.
        Map.isPopupGateShowing = false;
        priceText.text = GameSettings.gateGoldToUnlock.ToString();
        SetState();
        GetComponent<Animator>().Play("Popup_template_in");
    }

    private void SetState()
    {
        bool gateClosed = myUser.IsSomeGateActivated();
        lockedRoot.SetActive(gateClosed);
        unlockedRoot.SetActive(!gateClosed);

        if (countdown != null)
        {
            StopCoroutine(countdown);
            countdown = null;
        }
        if (gateClosed)
        {
            keysText.text = GetAcceptedKeys() + "/3";
            countdown = StartCoroutine(GateCountdown());
        }
    }

    private int GetAcceptedKeys()
    {
        int keys = 0;
        foreach (Message message in myUser.ListOfReceivedMessages)
        {
            if (message.messageType == "gateKeyAccepted")
            {
                keys++;
            }
        }
        return keys;
    }

    private IEnumerator GateCountdown()
    {
        while (true)
        {
            TimeSpan timeLeft = myUser.gateUnlockDuration;
            if (timeLeft.TotalSeconds < 0)
            {
                timeLeft = TimeSpan.Zero;
            }
            timeLeftText.text = (int)timeLeft.TotalHours + Language.Get("date_format_hour") + " : " + timeLeft.Minutes + Language.Get("date_format_minute") + " : " + timeLeft.Seconds + Language.Get("date_format_secunde");
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Too little gold opens the gold shop and leaves the gate closed.
    /// </summary>
    public void BtnUnlockWithGold()
    {
        if (myUser.Gold < GameSettings.gateGoldToUnlock)
        {
            SingletonePopupMain.Instance.ShowBuyGoldPopup();
            return;
        }

        // Read before the unlock: the gate waiting at the current number of cleared levels.
        int gateIndex = GameSettings.gateOnLevels.IndexOf(myUser.LevelsScores.Count);
        myUser.RemoveUserGold(GameSettings.gateGoldToUnlock, GameSettings.logGateUnlockGold, SingletoneAnalytics.EnumEventGoldWhereSpent.Gate);
        myUser.UnlockGate(-1);
        SaveLoadData.Instance.SaveUserDataInstance(GameSettings.logGateUnlockGold, false);
        SingletoneAnalytics.Instance.EventGate(gateIndex, SingletoneAnalytics.EnumEventGateUnlock.Gold);
        SetState();
    }

    /// <summary>
    /// Sends a key request to every friend who plays; their answers arrive as gateKey messages.
    /// </summary>
    public void BtnAskFriends()
    {
        if (!Loading.CheckInternetConnectivity())
        {
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
            return;
        }
        if (!SingletoneFacebook.fbInstance.IsFbLoggedIn())
        {
            SingletoneFacebook.fbInstance.CallFBLoginAndroid();
            return;
        }

        foreach (FBUser friend in myUser.ListFBUFrindsUsingApp)
        {
            SingletoneDBWebService.Instance.InsertRequestGateKey(friend.FBID, Language.Get(GameSettings.fbAskForKeyText));
        }
        ClosePopup();
    }

    public override void ClosePopup()
    {
        GetComponent<Animator>().Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        SingletonePopupMain.Instance.HideUnlockGatePopup();
    }
}
