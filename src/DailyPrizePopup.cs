/*
 * Shows the daily prize calendar and pays out the current day's prize, optionally with an extra
 * prize for watching a video ad. Awake picks an ad service and starts a loading state on the watch
 * button, and Update polls that service each frame, enabling the button once it is ready or after
 * about five seconds. OnShow lays out every reward up to the current day from myUser.dailyPrize,
 * using the 1-based DailyPrizeCounter as an index. The ad's reward callback sets videoWatched,
 * which later makes CollectDailyPrize merge the video rewards into the day's rewards before
 * granting them. Closing the popup always runs the collection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyPrizePopup : Popup
{
    public GameObject frame;
    public GameObject flare;
    public GameObject videoRewardRoot;
    public GameObject rewardPrefab;
    public GameObject videoLoadingIndicator;
    public GameObject videoAddons;
    public Transform[] prizesRoot;

    public GameObject[] coinsAdditionalOnDays;

    public List<GameObject> questionBoxes, rewardRoots, plusSigns;

    public Button collectPrizeButton, watchVideoButton, climReward;

    /// <summary>
    /// Set only by the parameterless GiveReward ad callback and never cleared, so it stops the
    /// countdown, keeps IsButtonReady false and makes CollectDailyPrize add the video rewards.
    /// </summary>
    private bool videoWatched = false;

    /// <summary>
    /// Chosen once in Awake; ShowAd and IsButtonReady both use this same service.
    /// </summary>
    private AdService adType;
    /// <summary>
    /// Filled by CollectDailyPrize and then passed to the quest reward popup, so they must be
    /// collected before that popup is shown.
    /// </summary>
    private List<string> rewards = new List<string>();
    private List<int> amounts = new List<int>();
    private int infinityLivesIndex = -1;
    /// <summary>
    /// Guards AdLoadingAnimStop so the per-frame calls from Update and DoCountdown only toggle the
    /// UI once per loading phase.
    /// </summary>
    private bool adloadinanim = false;
    /// <summary>
    /// Seconds spent waiting for an ad; reset to zero by AdCanceled so a cancelled ad gets a fresh
    /// five-second wait.
    /// </summary>
    private float countDownTimer = 0;

    private void Awake()
    {
        adType = UnityAds.Instance.GetNextService();
        CylevexDebug.Log("Ad service is " + adType.ToString());
        AdLoadingAnimStart();
    }


    /// <summary>
    /// While the ad is not ready, the countdown runs; once it is ready, the loading state ends at
    /// once.
    /// </summary>
    private void Update()
    {
        if (IsButtonReady() == false)
        {
            DoCountdown();
        }
        else
        {
            AdLoadingAnimStop();
        }
    }

    public void AdLoadingAnimStart()
    {
        // Without a connection the watch button is left as it is and no loading state starts, so
        // adloadinanim stays false.
        if (!Loading.CheckInternetConnectivity())
        {
            return;
        }

        adloadinanim = true;
        videoLoadingIndicator.SetActive(true);
        watchVideoButton.gameObject.SetActive(true);
        videoAddons.gameObject.SetActive(false);
        // The button is shown but disabled until AdLoadingAnimStop re-enables it.
        watchVideoButton.interactable = false;
    }

    public void AdLoadingAnimStop()
    {
        if (adloadinanim == false)
        {
            return;
        }
        adloadinanim = false;
        videoLoadingIndicator.SetActive(false);
        videoAddons.gameObject.SetActive(true);
        watchVideoButton.interactable = true;
    }

    public void DoCountdown()
    {
        if (videoWatched == true)
        {
            return;
        }

        // Adds frame time only while at or below 5, so the timer stops just above 5 instead of
        // growing without end.
        if (countDownTimer <= 5)
        {
            countDownTimer += Time.deltaTime;
        }

        // After five seconds the button is enabled even if the service still reports not ready.
        if (countDownTimer >= 5)
        {
            if (adloadinanim == true)
            {
                AdLoadingAnimStop();
            }
        }

    }

    public void OnShow()
    {
        SetQuestionBoxes();
        SetRewards();

        // DailyPrizeCounter is 1-based, so day 3 moves the frame and flare to prizesRoot[2].
        frame.transform.localPosition = prizesRoot[myUser.DailyPrizeCounter - 1].localPosition;
        flare.transform.localPosition = prizesRoot[myUser.DailyPrizeCounter - 1].localPosition;
    }

    void SetQuestionBoxes()
    {
        // Hides the question box for every day up to the current one, capped at four boxes; day 6
        // hides indices 0 to 3.
        for (int i = 0; i <= myUser.DailyPrizeCounter - 1; i++)
        {
            if (i == 4)
            {
                break;
            }

            questionBoxes[i].SetActive(false);
        }
    }

    /// <summary>
    /// Each day owns three slots in rewardRoots: slot i*3 for a single reward and i*3+1 and i*3+2
    /// for a pair. For day index 2 a single reward goes to rewardRoots[6]; a pair goes to 7 and 8
    /// with plusSigns[2] shown. More than two rewards are laid out like two, so only the first two
    /// appear.
    /// </summary>
    void SetRewards()
    {
        for (int i = 0; i <= myUser.DailyPrizeCounter - 1; i++)
        {
            switch (myUser.dailyPrize.rewards[i].rewards.Count)
            {
                case 1:
                    CreateReward(myUser.dailyPrize.rewards[i].rewards[0], myUser.dailyPrize.rewards[i].amounts[0], rewardRoots[i * 3].transform);
                    break;
                case 2:
                    CreateReward(myUser.dailyPrize.rewards[i].rewards[0], myUser.dailyPrize.rewards[i].amounts[0], rewardRoots[i * 3 + 1].transform);
                    CreateReward(myUser.dailyPrize.rewards[i].rewards[1], myUser.dailyPrize.rewards[i].amounts[1], rewardRoots[i * 3 + 2].transform);
                    plusSigns[i].SetActive(true);
                    break;
                default:
                    CreateReward(myUser.dailyPrize.rewards[i].rewards[0], myUser.dailyPrize.rewards[i].amounts[0], rewardRoots[i * 3 + 1].transform);
                    CreateReward(myUser.dailyPrize.rewards[i].rewards[1], myUser.dailyPrize.rewards[i].amounts[1], rewardRoots[i * 3 + 2].transform);
                    plusSigns[i].SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns false after a video has been watched, so Update keeps calling DoCountdown, which
    /// then returns immediately.
    /// </summary>
    private bool IsButtonReady()
    {
        if (videoWatched == true)
        {
            return false;
        }

        return UnityAds.Instance.IsServiceReady(adType, AdPlacement.wheelOfFortune);
    }

    /// <summary>
    /// Collection runs first because it fills rewards and amounts, which the quest reward popup
    /// then displays.
    /// </summary>
    public void HideDailyPrizePopup()
    {
        CollectDailyPrize();
        SingletoneFXManager.instance.PlaySoundFX("dailyPrizeCollect");
        SingletonePopupMain.Instance.ShowQuestRewardPopup(rewards, amounts);
        Map._instance.SetMessagesIndicator();
        SingletonePopupMain.Instance.HideDailyPrizePopup();
    }

    public void CollectDailyPrize()
    {
        // The lists are copied so that merging video rewards below does not change the stored day
        // reward.
        QuateLio.Reward reward = myUser.dailyPrize.rewards[myUser.DailyPrizeCounter - 1];
        rewards = new List<string>(reward.rewards);
        amounts = new List<int>(reward.amounts);

        if (videoWatched == true)
        {
            QuateLio.Reward videoReward = myUser.dailyPrize.videoRewards[myUser.DailyPrizeCounter - 1];

            // Merges by reward name: a name already present adds to its amount, a new name is
            // appended. Gold 50 plus a video reward of Gold 50 and Booster1 1 gives Gold 100 and
            // Booster1 1.
            for (int i = 0; i < videoReward.rewards.Count; i++)
            {
                int index = rewards.IndexOf(videoReward.rewards[i]);
                if (index >= 0)
                {
                    amounts[index] += videoReward.amounts[i];
                }
                else
                {
                    rewards.Add(videoReward.rewards[i]);
                    amounts.Add(videoReward.amounts[i]);
                }
            }

            SingletoneAnalytics.Instance.AFWVideoAd(SingletoneAnalytics.EnumEventAdWatched.DailyPrize);
        }

        for (int i = 0; i < rewards.Count; i++)
        {
            GiveReward(rewards[i], amounts[i]);
        }

        // Saved with the current counter appended to the save key, after all rewards are granted.
        SaveLoadData.Instance.SaveUserDataInstance("DailyPrizeCollected" + myUser.DailyPrizeCounter, false);
        SingletoneAnalytics.Instance.FbEventDailyPrize(myUser.DailyPrizeCounter, videoWatched);
    }

    /// <summary>
    /// Unknown reward names fall through to the default case and grant nothing.
    /// </summary>
    private void GiveReward(string reward, int amount)
    {
        switch (reward)
        {
            case "Gold":
                myUser.AddUserGold(amount, "daily"+myUser.DailyPrizeCounter, SingletoneAnalytics.EnumEventGoldWhereSpent.Init);
                break;
            case "Lives":
                // Each life becomes its own message in the player's message list, added only if no
                // equal message is already there.
                for (int i = 0; i < amount; i++)
                {
                    Message message = new Message("daily_life", "WokaWoka" + System.DateTime.Now, string.Empty, Language.Get("free_life_received"));
                    AddMessageToPlayerList(message);
                }
                break;
            case "Refill":
                for (int i = 0; i < amount; i++)
                {
                    Message message = new Message("pack_life", Language.Get("refill_pack"), string.Empty, Language.Get("number_of_lives"));
                    AddMessageToPlayerList(message);
                }
                break;
            case "InfinityLives":
                myUser.SetInfinityLivesPlay(amount);
                break;
            case "Booster1":
            case "Booster2":
            case "Booster3":
            case "Booster4":
            case "Booster5":
                // The last character of the name is the 1-based slot, so Booster3 adds to index 2;
                // the SuperBall case works the same way.
                int boosterindex = System.Convert.ToInt32((reward[reward.Length - 1]).ToString());
                myUser.AddUserBooster(boosterindex - 1, amount, SingletoneAnalytics.EnumEventBoosterGet.DailyPrize);
                break;
            case "SuperBall1":
            case "SuperBall2":
                int superballindex = System.Convert.ToInt32((reward[reward.Length - 1]).ToString());
                myUser.AddUserSuperBall(superballindex - 1, amount, SingletoneAnalytics.EnumEventBoosterGet.DailyPrize);
                break;
            default:
                break;
        }
    }

    public void PlayFlare()
    {
        GetComponent<Animator>().SetTrigger("playFlare");
    }

    /// <summary>
    /// The prize-5 animation flag is set only when the counter is at least 5.
    /// </summary>
    public void PlayPrize5()
    {
        if (myUser.DailyPrizeCounter >= 5)
        {
            GetComponent<Animator>().SetBool("playPrize5", true);
        }
    }

    public void ShowAd()
    {
        // Only ADMOB reports cancellation; for any other service besides VUNGLE no ad is shown,
        // but the loading state still starts.
        if (adType == AdService.ADMOB)
            UnityAds.Instance.ShowAd(GiveReward, AdPlacement.wheelOfFortune, AdCanceled);
        else if (adType == AdService.VUNGLE)
            UnityAds.Instance.ShowVungle(GiveReward, null);

        AdLoadingAnimStart();
    }

    /// <summary>
    /// Reward callback passed to the ad service. It clears the loading flag directly rather than
    /// through AdLoadingAnimStop, because the button is hidden anyway.
    /// </summary>
    public void GiveReward()
    {
        videoWatched = true;
        watchVideoButton.gameObject.SetActive(false);
        adloadinanim = false;
        CreateVideoRewards();
    }

    public void AdCanceled()
    {
        countDownTimer = 0;
    }

    private void CreateVideoRewards()
    {
        for (int i = 0; i < myUser.dailyPrize.videoRewards[myUser.DailyPrizeCounter - 1].rewards.Count; i++)
        {
            CreateReward(myUser.dailyPrize.videoRewards[myUser.DailyPrizeCounter - 1].rewards[i], myUser.dailyPrize.videoRewards[myUser.DailyPrizeCounter - 1].amounts[i], videoRewardRoot.transform);
        }
    }

    private void CreateReward(string reward, int amount, Transform root)
    {
        GameObject reward_clone = Instantiate(rewardPrefab);
        reward_clone.transform.SetParent(root);
        reward_clone.transform.localScale = new Vector3(1f, 1f, 1f);
        reward_clone.transform.localPosition = new Vector3(0f, 0f, 0f);
        reward_clone.transform.GetChild(0).GetComponent<Image>().sprite = GetRewardSprite(reward);

        // The amount is divided by 60 with integer division before the minute label is added, so
        // 3600 shows as 60 and 90 shows as 1.
        if (reward.Equals("InfinityLives"))
        {
            reward_clone.transform.GetChild(1).GetComponent<Text>().text = (amount/60).ToString() + Language.Get("date_format_minute");
        }
        else {
            reward_clone.transform.GetChild(1).GetComponent<Text>().text = "x" + amount;
        }
        
    }

    /// <summary>
    /// Reward names missing from Quests.rewards are shown with the Gold sprite.
    /// </summary>
    private Sprite GetRewardSprite(string reward)
    {
        if (Quests.rewards.TryGetValue(reward, out Sprite sprite))
        {
            return sprite;
        }

        Debug.Log("FAILED TO LOAD SPRITE. REWARD IS GOLD.");
        sprite = Quests.rewards["Gold"];

        return sprite;
    }

    /// <summary>
    /// Scans the whole list with Message.Equals and adds msg only when no match is found.
    /// </summary>
    private void AddMessageToPlayerList(Message msg)
    {
        bool alreadyExist = false;

        foreach (Message message in myUser.ListOfReceivedMessages)
        {
            if (message.Equals(msg))
            {
                alreadyExist = true;
            }
        }

        if (alreadyExist == false)
        {
            myUser.AddMessageToList(msg);
        }
    }

    /// <summary>
    /// Closing the popup by any path collects the prize, so dismissing it still grants the rewards.
    /// </summary>
    public override void ClosePopup()
    {
        HideDailyPrizePopup();
    }

    public override void OnClosePopup()
    {
    }

}
