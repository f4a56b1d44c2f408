/*
 * Wheel-of-fortune popup. OnShow builds the spin, ad or come-back UI from the user's wheel state
 * and lays the reward icons on the wheel. SpinTheWheel either runs a rewarded ad or plays a spin
 * clip. The prize is always rewardList[rewardIndex] from user data; it is shown, granted and
 * saved, then ShowNextSpin decides what follows. The icon layout is rotated so that entry sits in
 * slot reward, the random sector whose spin clip plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WheelOfFortunePopup : Popup
{
    /// <summary>
    /// Static, so it is shared by every instance. ClosePopup does nothing while it is true, and
    /// ShowNextSpin clears it when the wheel state still reads FreeSpin after a claim.
    /// </summary>
    public static bool freeSpin = false;

    /// <summary>
    /// Lerp state read only by WheelSpinning: while _isStarted is true, the wheel eases from
    /// _startAngle to _finalAngle over 4 seconds.
    /// </summary>
    private bool _isStarted;
    private float[] _sectorsAngles;
    private float _finalAngle;
    private float _startAngle;
    private float _currentLerpRotationTime;
    public Button TurnButton;
    public GameObject Circle;
    public List<GameObject> rewardRoots;
    public GameObject rewardPrefab;
    public GameObject comeBackLater;
    public Text comeBackLaterText;
    public TimerTextCountdown comeBackLaterTimeTxt;
    public GameObject prizePopup;
    public GameObject prizeRoot;
    private Animator rewardAnimator;
    public GameObject adSpinAddon;
    public GameObject spinRegulatTxt;
    public Text spinButtonText;

    /// <summary>
    /// rewardIndex is the rewardList entry that will be won; reward is the wheel slot (2 or 3) it
    /// is placed in, which also picks the spin clip.
    /// </summary>
    private int rewardIndex;
    private int reward;
    private bool adWatched;
    private bool isSpinning;
    /// <summary>
    /// Only ever set true, by SetState when an ad is ready. ClosePopup then sends the ad-available
    /// event with false, while ShowAdButton sends it with true.
    /// </summary>
    private bool adReady;

    public override void ClosePopup()
    {
        // Close requests are ignored mid-spin or while a free spin is pending. This also covers
        // VideoAdWatchFail and ShowNextSpin, which both close through here.
        if (isSpinning || freeSpin)
            return;

        if (adReady)
            SingletoneAnalytics.Instance.FbEventAdAvailable(AdPlacement.wheelOfFortune.ToString(),false);

        Map._instance.SetWheelOfFortuneIcon();
        Map._instance.CheckFirstEnteringPopups();
        SingletonePopupMain.Instance.HideWheelOfFortunePopup();
    }

    public void OnShow()
    {
        SetState();
        SetRewardPrefabs();
    }

    public void PlaySound(string soundFile)
    {
        SingletoneFXManager.instance.PlaySoundFX(soundFile);
    }

    private void SetState()
    {
        switch(myUser.wheelOfFortune.GetWheelState())
        {
            case QuateLio.WheelState.SpinAvailable:
                // Show spin button            
                spinButtonText.text = Language.Get("spin");                
                break;
            case QuateLio.WheelState.FreeSpin:
                // Show spin button            
                spinButtonText.text = Language.Get("free_spin");
                break;
            case QuateLio.WheelState.AdAvailable:
                // Show ad button
                bool isAdEnabled = UnityAds.Instance.IsWOFAdReady(AdService.ADMOB, AdPlacement.wheelOfFortune);
                // An ad spin needs a ready AdMob ad that has not already been watched. Failing
                // either check gives the same timed come-back message as Unavailable.
                if (isAdEnabled && myUser.wheelOfFortune.adAvailable != QuateLio.AdState.Watched)
                {
                    adReady = true;
                    SetAdSpin(true);
                }
                else
                {
                    SetComeBack(true, Language.Get("come_back_spin"), true);
                }
                break;
            case QuateLio.WheelState.Unavailable:
                SetComeBack(true, Language.Get("come_back_spin"), true);
                break;
            case QuateLio.WheelState.Locked:
                SetComeBack(true, Language.Get("spin_wheel_locked1") + " " + GameSettings.wheelOfFortuneUnlockLevel + " " + Language.Get("spin_wheel_locked2"), false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ad mode lives only in the UI: IsAdSpin reads whether adSpinAddon is active. Enabling also
    /// re-enables the button and restarts animator layer 1 at StartState; disabling leaves the
    /// button and animator as they are.
    /// </summary>
    private void SetAdSpin(bool isEnabled)
    {
        if (isEnabled)
        {
            adSpinAddon.SetActive(true);
            spinRegulatTxt.SetActive(false);
            TurnButton.interactable = true;
            TurnButton.GetComponent<Image>().color = new Color(255, 255, 255, 1f);
            gameObject.GetComponent<Animator>().Play("StartState", 1);

        }
        else
        {
            adSpinAddon.SetActive(false);
            spinRegulatTxt.SetActive(true);
        }
    }

    private bool IsAdSpin()
    {
        return adSpinAddon.activeInHierarchy;
    }

    /// <summary>
    /// With timer set, the countdown starts from GetTimeToNextSpin and is given EnableWheel, which
    /// only hides this panel again and does not touch the spin button.
    /// </summary>
    private void SetComeBack(bool visable, string txt, bool timer)
    {
        if (visable)
        {
            comeBackLater.SetActive(true);
            comeBackLaterText.text = txt;
            if (timer)
            {
                comeBackLaterTimeTxt.gameObject.SetActive(true);
                comeBackLaterTimeTxt.Set(myUser.wheelOfFortune.GetTimeToNextSpin(), EnableWheel);
            }
            else
            {
                comeBackLaterTimeTxt.gameObject.SetActive(false);
            }
        }
        else
        {
            comeBackLater.SetActive(false);
        }
    }

    private void EnableWheel()
    {
        SetComeBack(false, string.Empty, false);
    }

    private void SetRewardPrefabs()
    {
        ResetPrizes();

        // Random.Range with int bounds excludes the maximum, so reward is 2 or 3, one value for
        // each spin clip in SpinTheWheel.
        reward = UnityEngine.Random.Range(2, 4);
        rewardIndex = myUser.wheelOfFortune.GetRewardIndex();

        // Rotates the layout so entry rewardIndex lands in root slot reward, since at i =
        // rewardIndex the index is (reward + 8) % 8. Example: reward 3 and rewardIndex 5 give
        // rewardStart 6, and entry 5 goes to (6 + 5) % 8 = 3. This needs eight reward roots.
        int rewardStart = (reward + 8 - rewardIndex) % 8;
        for (int i =0; i <myUser.wheelOfFortune.rewardList.Count; i++)
        {
            int index = (rewardStart + i) % 8;
            GameObject prize = Instantiate(rewardPrefab);
            prize.transform.SetParent(rewardRoots[index].transform);
            prize.transform.localScale = new Vector3(1f, 1f, 1f);
            prize.transform.localPosition = new Vector3(0f, 0f, 0f);
            prize.transform.localRotation = new Quaternion(0f, 0f, 0f,0f);
            // An entry with several rewards shows the surprise-package icon with no count. A
            // single reward shows its own icon, plus a count label only when the count is above 1;
            // infinite lives are labelled in minutes.
            if(myUser.wheelOfFortune.rewardList[i].rewards.Count > 1)
            {
                prize.GetComponent<RewardPrefab>().image.sprite = Quests.rewards[QuateLio.WokaRewards.SurprisePackage.ToString()];
            }
            else
            {
                var pair = myUser.wheelOfFortune.rewardList[i].rewards.First();
                
                prize.GetComponent<RewardPrefab>().image.sprite = Quests.rewards[pair.Key.ToString()];
                if (pair.Value > 1)
                {
                    if(pair.Key == QuateLio.WokaRewards.InfinityLives || pair.Key == QuateLio.WokaRewards.InfinityArenaLives)
                    {
                        prize.GetComponent<RewardPrefab>().text.text = pair.Value + Language.Get("date_format_minute");
                    }
                    else
                    {
                        prize.GetComponent<RewardPrefab>().text.text = "x" + pair.Value;
                    }
                    prize.GetComponent<RewardPrefab>().text.gameObject.SetActive(true);
                }
            }
        }
    }

    private void ResetPrizes()
    {
        // Destroy is deferred to the end of the frame, so destroying children while iterating the
        // transform does not disturb the loop.
        foreach (Transform child in prizeRoot.transform)
        {
            Destroy(child.gameObject);
        }
        Circle.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        foreach (GameObject rewardRoot in rewardRoots)
        {
            foreach (Transform child in rewardRoot.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Entry point for the spin button. In ad mode it only starts the ad, and FreeSpin calls back
    /// here with ad mode cleared. Otherwise it locks the button and sets isSpinning, which only
    /// ShowPrizes clears, then plays the clip for slot reward on layer 1.
    /// </summary>
    public void SpinTheWheel()
    {
        if (IsAdSpin())
        {
            ShowAdButton();
        }
        else
        {
            TurnButton.interactable = false;
            TurnButton.GetComponent<Image>().color = new Color(255, 255, 255, 0.5f);
            isSpinning = true;
            gameObject.GetComponent<Animator>().StopPlayback();
            switch (reward)
            {
                case 2:
                    gameObject.GetComponent<Animator>().Play("WheelOfFortune_Spin_white", 1);
                    break;
                case 3:
                    gameObject.GetComponent<Animator>().Play("WheelOfFortune_Spin_red", 1);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Eases with smootherstep t³(6t² − 15t + 10): t = 0.25 gives about 0.104 and t = 0.5 gives
    /// 0.5, so the turn starts and ends slowly. After 4 seconds, or once the angle reaches
    /// _finalAngle, it clamps t to 1, keeps the final angle mod 360 as the next start and shows the
    /// prizes.
    /// </summary>
    private void WheelSpinning()
    {
        if (_isStarted)
        {
            TurnButton.interactable = false;
            TurnButton.GetComponent<Image>().color = new Color(255, 255, 255, 0.5f);
        }
        else
        {
            TurnButton.interactable = true;
            TurnButton.GetComponent<Image>().color = new Color(255, 255, 255, 1f);
        }

        if (!_isStarted)
            return;

        float duration = 4f;
        _currentLerpRotationTime += Time.deltaTime;
        if (_currentLerpRotationTime > duration || Circle.transform.eulerAngles.z == _finalAngle)
        {
            _currentLerpRotationTime = duration;
            _isStarted = false;
            _startAngle = _finalAngle % 360;
            ShowPrizes();
        }

        float t = _currentLerpRotationTime / duration;
        t = t * t * t * (t * (6f * t - 15f) + 10f);
        float angle = Mathf.Lerp(_startAngle, _finalAngle, t);
        Circle.transform.eulerAngles = new Vector3(0, 0, angle);
    }

    private void ShowPrizes()
    {
        // Clears isSpinning so the popup can close again, then builds the large icons for the same
        // entry that ClaimPrizeButton grants.
        isSpinning = false;
        var rewList = myUser.wheelOfFortune.rewardList[rewardIndex].rewards;
        CreatePrizes(rewList);
        prizePopup.SetActive(true);
        SingletoneFXManager.instance.PlaySoundFX("WheelOfFortune_showReward");
    }

    public void hideReward()
    {
        StartCoroutine(hideRewardC());
    }

    /// <summary>
    /// rewardAnimator is set inside the loop in CreatePrizes, so ShowPrizes must first have run
    /// with a non-empty entry. The 0.7 second wait lets the hide clip play before the prize is
    /// claimed.
    /// </summary>
    public IEnumerator hideRewardC()
    {
        rewardAnimator.Play("wheelHideReward");
        yield return new WaitForSeconds(0.7f);
        prizePopup.SetActive(false);
        ClaimPrizeButton();
    }


    public void ClaimPrizeButton()
    {
        var rewList = myUser.wheelOfFortune.rewardList[rewardIndex].rewards;
        SingletoneAnalytics.Instance.FbEventWheelOfFortunePrizeClaimed(rewList);
        // An ad spin only uses up the ad, changing Watched to Unavailable. Otherwise lastPrizeDate
        // is stamped with local time unless this was a free spin, so neither kind touches it.
        if (myUser.wheelOfFortune.adAvailable == QuateLio.AdState.Watched)
        {
            myUser.wheelOfFortune.adAvailable = QuateLio.AdState.Unavailable;
        }
        else if (!freeSpin)
        {
            myUser.wheelOfFortune.lastPrizeDate = DateTime.Now;
        }

        foreach (KeyValuePair<QuateLio.WokaRewards, int> reward in rewList)
        {
            RewardPlayer(reward);
        }
        SaveLoadData.Instance.SaveUserDataInstance("WOFPrizeCollected", false);
        ShowNextSpin();
    }

    public void ShowAdButton()
    {
        // GetNextService picks the ad service, and FreeSpin and VideoAdWatchFail are passed as the
        // success and failure callbacks. A service other than these two shows nothing.
        SingletoneAnalytics.Instance.FbEventAdAvailable(AdPlacement.wheelOfFortune.ToString(), true);
        var selectedService = UnityAds.Instance.GetNextService();
        if (selectedService == AdService.ADMOB)
        {
            UnityAds.Instance.ShowAd(FreeSpin, AdPlacement.wheelOfFortune, VideoAdWatchFail);
        }
        else if (selectedService == AdService.VUNGLE)
        {
            UnityAds.Instance.ShowVungle(FreeSpin, VideoAdWatchFail);
        }
    }

    private void FreeSpin()
    {
        // Ad mode must be cleared before SpinTheWheel, or IsAdSpin would send it straight back
        // into ShowAdButton.
        SetRewardPrefabs();
        adWatched = true;
        myUser.wheelOfFortune.adAvailable = QuateLio.AdState.Watched;
        SetAdSpin(false);
        SpinTheWheel();
    }

    private void VideoAdWatchFail()
    {
        ClosePopup();
    }

    public void ShowNextSpin()
    {
        // The FreeSpin state falls to the default branch, which calls ClosePopup, and ClosePopup
        // returns early while freeSpin is set, so freeSpin is cleared first.
        if(myUser.wheelOfFortune.GetWheelState() == QuateLio.WheelState.FreeSpin)
        {
            freeSpin = false;
        }

        switch (myUser.wheelOfFortune.GetWheelState())
        {
            // A normal spin gets a fresh layout and an enabled button, and a ready, unwatched
            // AdMob ad switches to ad mode. Every other state closes the popup.
            case QuateLio.WheelState.SpinAvailable:
                SetRewardPrefabs();
                // Show spin button
                TurnButton.interactable = true;
                TurnButton.GetComponent<Image>().color = new Color(255, 255, 255, 1f);
                spinButtonText.text = Language.Get("spin");
                break;
            case QuateLio.WheelState.AdAvailable:
                // Show ad button
                if (myUser.wheelOfFortune.adAvailable != QuateLio.AdState.Watched && UnityAds.Instance.IsWOFAdReady(AdService.ADMOB, AdPlacement.wheelOfFortune))
                {
                    SetAdSpin(true);
                }
                else
                {
                    ClosePopup();
                }
                break;
            default:
                ClosePopup();
                break;
        }
    }

    private void CreatePrizes(Dictionary<QuateLio.WokaRewards, int> rewDic)
    {
        float scale = 1f;
        // Fewer prizes are drawn larger: one at 2.5, two or three at 2.0, any other count at 1.
        switch (rewDic.Count)
        {
            case 1:
                scale = 2.5f;
                break;
            case 2:
                scale = 2.0f;
                break;
            case 3:
                scale = 2.0f;
                break;
            default:
                break;
        }
        foreach (KeyValuePair<QuateLio.WokaRewards, int> reward in rewDic)
        {
            GameObject prize = Instantiate(rewardPrefab);
            prize.transform.SetParent(prizeRoot.transform);            
            prize.transform.localScale = new Vector3(scale, scale, scale);
            prize.transform.localPosition = new Vector3(0f, 0f, 0f);
            prize.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
            RewardPrefab prizeD = prize.GetComponent<RewardPrefab>();
            prizeD.image.sprite = prizeD.switchImages(reward.Key);
            prizeD.image.gameObject.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            prizeD.rewardSparkle.gameObject.SetActive(true);
            // Each prize gets its own Canvas with overrideSorting on the Popup layer at order 5,
            // so its draw order no longer follows its parent canvas.
            prize.AddComponent<Canvas>();
            Canvas canvas = prize.GetComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "Popup";
            canvas.sortingOrder = 5;
            rewardAnimator = prizePopup.GetComponent<Animator>();

            if (reward.Value > 1)
            {
                if(reward.Key == QuateLio.WokaRewards.InfinityLives || reward.Key == QuateLio.WokaRewards.InfinityArenaLives)
                {
                    prize.GetComponent<RewardPrefab>().text.text = reward.Value + Language.Get("date_format_minute");
                }
                else
                {
                    prize.GetComponent<RewardPrefab>().text.text = "x" + reward.Value;
                }
                prize.GetComponent<RewardPrefab>().text.gameObject.SetActive(true);
            }
        }
    }

    private void RewardPlayer(KeyValuePair<QuateLio.WokaRewards, int> reward)
    {
        // Booster1–5 map to indices 0–4 and SuperBall1–2 to 0–1. Infinite-lives minutes are
        // multiplied by 60, so 15 becomes 900, and keys not listed grant nothing.
        switch (reward.Key)
        {
            case QuateLio.WokaRewards.Booster1:
                myUser.AddUserBooster(0, reward.Value, SingletoneAnalytics.EnumEventBoosterGet.WheelOfFortune);
                break;
            case QuateLio.WokaRewards.Booster2:
                myUser.AddUserBooster(1, reward.Value, SingletoneAnalytics.EnumEventBoosterGet.WheelOfFortune);
                break;
            case QuateLio.WokaRewards.Booster3:
                myUser.AddUserBooster(2, reward.Value, SingletoneAnalytics.EnumEventBoosterGet.WheelOfFortune);
                break;
            case QuateLio.WokaRewards.Booster4:
                myUser.AddUserBooster(3, reward.Value, SingletoneAnalytics.EnumEventBoosterGet.WheelOfFortune);
                break;
            case QuateLio.WokaRewards.Booster5:
                myUser.AddUserBooster(4, reward.Value, SingletoneAnalytics.EnumEventBoosterGet.WheelOfFortune);
                break;
            case QuateLio.WokaRewards.SuperBall1:
                myUser.AddUserSuperBall(0, reward.Value, SingletoneAnalytics.EnumEventBoosterGet.WheelOfFortune);
                break;
            case QuateLio.WokaRewards.SuperBall2:
                myUser.AddUserSuperBall(1, reward.Value, SingletoneAnalytics.EnumEventBoosterGet.WheelOfFortune);
                break;
            case QuateLio.WokaRewards.Gold:
                myUser.AddUserGold(reward.Value, "WheelOfFortune", SingletoneAnalytics.EnumEventGoldWhereSpent.WheelOfFortune);
                break;
            case QuateLio.WokaRewards.InfinityLives:
                myUser.SetInfinityLivesPlay(reward.Value * 60);
                break;
            case QuateLio.WokaRewards.InfinityArenaLives:
                myUser.SetInfinityArenaLivesPlay(reward.Value * 60);
                break;
            case QuateLio.WokaRewards.Lives:
                // One message is added per life, with i seconds added to the timestamp and i
                // appended so the ids differ. For example, a value of 3 adds three messages;
                // Refill below does the same using its i1 suffix.
                DateTime timeNow = DateTime.Now;
                string dateFormated;
                int i = 0;
                for (i = 0; i < reward.Value; i++)
                {
                    dateFormated = timeNow.AddSeconds(i).ToString();
                    Message message = new Message("daily_life", "WokaWoka" + dateFormated + i, "", Language.Get("free_life_received"));
                    myUser.AddMessageToList(message);
                }
                break;
            case QuateLio.WokaRewards.Refill:
                for (int i1 = 0; i1 < reward.Value; i1++)
                {
                    var dateNow = (DateTime.Now).ToString();
                    Message mess = new Message("pack_life", "Refill pack" + dateNow + i1, "", Language.Get("number_of_lives"));
                    myUser.AddMessageToList(mess);
                }
                break;
        }
    }

    public override void OnClosePopup()
    {
    }
}
