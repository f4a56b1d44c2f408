/*
 * Runs the continue/rewind popup shown when a level is lost. OnShow works out the gold and
 * purple-star prices, decides whether to offer a rewarded video, a purple-star payment or extra
 * rewind rewards, and starts a coroutine that polls ad readiness every 0.7 seconds. The button
 * handlers charge the player and save a log entry, then store an action in closeAction and play
 * the out animation. OnClosePopup runs that stored action, so the rewind or the level death
 * happens only when the popup is closed. The videoIsWatched flag is set by the ad callback
 * UnlockFreeTurn and is read by Update, the polling coroutine and the rewind path, which then
 * switch the popup to a free rewind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelContinuePopup : Popup
{
    public Text rewindCostTxt;
    public Text rewindCostDiscountTxt;
    public Text taskDescriptionTxt;
    public Text rewindPurpleStarCostTxt;
    public Text pumpkinCountTxt;

    public GameObject watchVideoRoot;
    public GridLayoutGroup grdLayoutGroup;

    public Button videButton;
    public GameObject videoIcon, videoText;

    public GameObject rewindCostRoot;
    public GameObject rewindFreeRoot;
    public GameObject discountRoot;
    public GameObject purpleStarRoot;
    public GameObject btnPurpleStar;
    public GameObject free20LvlRewindRoot;
    public GameObject rewindCostCoinRoot;
    public GameObject rewardPrefab;
    public GameObject rootRewards;
    public GameObject buttonsRoot;

    /// <summary>
    /// Points to the reward item created last in CustomRewindRewards, because each loop pass
    /// overwrites it. DoRewindBtn flies only this item with MoveIn.
    /// </summary>
    LevelContinuePopupReward lcReward;

    public Animator animator;
    Action closeAction = null;
    bool isTimerOn = false, isTimerOnAdWatch = false;
    bool videoIsWatched = false;
    int rewindCost;
    int rewindPurpleStar;
    /// <summary>
    /// Set to true in OnShow when the player has enough purple stars, and cleared again by
    /// UnlockFreeTurn. It decides whether the star option can appear and whether custom rewards are
    /// skipped.
    /// </summary>
    bool payWithStarCondition = false;
    bool buttonsStateChanged = false;

    AdService adType;

    /// <summary>
    /// Once true, IsButtonReady always returns false and ShowAdBtn does nothing, so the video
    /// option stays hidden while rewind rewards are offered.
    /// </summary>
    bool customRewindReward = false;
    bool adloadinanim = false;
    bool adAvailable = false;
    string mediation;

    float countDownTimer = 10;

    void SetTaskDescriptionText()
    {
        if (SceneArena.inArenaFlag)
            taskDescriptionTxt.text = Language.Get("rewind_chain_egg") + "!";
        else
            taskDescriptionTxt.text = Language.Get("rewind_chain") + "!";
    }

    public void OnShow(string taskText)
    {
        animator.Play("Popup_template_in");
        isTimerOn = true;
        isTimerOnAdWatch = true;
        adType = UnityAds.Instance.GetNextService();
        // The gold price grows by a fixed step for each paid rewind in the level. For example,
        // with a base of 10, a step of 5 and rewindCounter at 2, the price is 10 + 2*5 = 20.
        rewindCost = GameSettings.goldsRewindLevel + Main.instance.rewindCounter * GameSettings.goldsRewindLevelIncrease;
        rewindPurpleStar = GameSettings.purpleStarRewindCost;
        rewindCostTxt.text = "x" + rewindCost.ToString();
        rewindPurpleStarCostTxt.text = "x" + rewindPurpleStar.ToString();
        pumpkinCountTxt.text = "x " + Main.instance.pumpkinsInCurrentLevel;
        if (myUser.PurpleStars >= GameSettings.purpleStarRewindCost)
        {
            payWithStarCondition = true;
        }


        // This applies only to the first rewind, and only when the player cannot afford the full
        // base price. rewindCost is overwritten after rewindCostTxt was already filled with the
        // full price, so the discount text shows the lower amount that is actually charged.
        if (Main.instance.rewindCounter == 0 && myUser.Gold < GameSettings.goldsRewindLevel)
        {
            discountRoot.SetActive(true); //discount za prvi mozni rewind ce nimas dovolj kovancov
            rewindCostDiscountTxt.text = GameSettings.goldsRewindLevelDiscount.ToString(); //discount za prvi mozni rewind ce nimas dovolj kovancov
            rewindCost = GameSettings.goldsRewindLevelDiscount;
        }

        // CustomRewindRewards runs before SetButtons. When it sets customRewindReward,
        // IsButtonReady inside SetButtons returns false, and the video button is hidden.
        SetTaskDescriptionText();
        CustomRewindRewards();
        SetButtons();

        StartCoroutine(CheckingVideoAd());

    }

    /// <summary>
    /// Picks the visible payment options. The video button wins whenever an ad is ready. The star
    /// button shows only when no ad is ready and the player has enough stars. Otherwise both are
    /// hidden. The grid is then rebuilt so the remaining buttons are laid out again.
    /// </summary>
    void SetButtons()
    {
        if (IsButtonReady())
        {
            adAvailable = true;
            watchVideoRoot.gameObject.SetActive(true); //WatchVideo
        }
        else
        {
            if (payWithStarCondition)
            {
                purpleStarRoot.SetActive(true);
                watchVideoRoot.gameObject.SetActive(false);

            }
            else
            {
                purpleStarRoot.SetActive(false);
                watchVideoRoot.gameObject.SetActive(false);

            }
        }
        ResetButtonsRoot();
    }

    /// <summary>
    /// Runs every frame. After a video has been watched, it forces the free-rewind layout on each
    /// frame, which overrides any button state set by SetButtons or by the polling coroutine.
    /// </summary>
    void Update()
    {
        // The timer flag turns off while more than two popups are open, for example when the
        // buy-gold popup sits on top of this one.
        if (SingletonePopupMain.Instance.GetOpenedPopupsCount() > 2)
            isTimerOn = false;
        else
            isTimerOn = true;

        if (videoIsWatched)
        {
            rewindFreeRoot.SetActive(true);
            rewindCostRoot.SetActive(false);
            purpleStarRoot.SetActive(false);
            watchVideoRoot.gameObject.SetActive(false);
            ResetButtonsRoot();
        }
        else
        {
            if (buttonsStateChanged)
            {
                ResetButtonsRoot();
            }
        }
    }

    /// <summary>
    /// An ad counts as ready only when the device has connectivity and the service chosen in OnShow
    /// has a rewind video loaded for this placement.
    /// </summary>
    bool IsButtonReady()
    {
        if (!customRewindReward)
        {
            return Loading.CheckInternetConnectivity() && UnityAds.Instance.IsRewindAdReady(adType, AdPlacement.rewindVideo);
        }
        else
            return false;
    }

    /// <summary>
    /// Rewind rewards are offered only when neither star payment nor a ready ad is available, and
    /// only if the user's reward conditions pass. Each reward type gets its own prefab instance
    /// with an icon and an amount label.
    /// </summary>
    void CustomRewindRewards()
    {
        if (payWithStarCondition || IsButtonReady())
            return;

        if (myUser.rewindRewards.CheckRewindRewardConditions())
        {
            customRewindReward = true;
            rootRewards.SetActive(true);

            for (int i = 0; i < myUser.rewindRewards.rewards.type.Count; i++)
            {
                Sprite sprite = Quests.GetRewardSprite(myUser.rewindRewards.rewards.type[i]);
                GameObject _rwObj = Instantiate(rewardPrefab);
                // The LevelContinuePopupReward component is expected on the prefab's second child,
                // at index 1.
                lcReward = _rwObj.transform.GetChild(1).GetComponent<LevelContinuePopupReward>();
                _rwObj.transform.SetParent(rootRewards.transform);
                // After reparenting, scale and local position are reset so each item starts at
                // unit size at the origin of rootRewards, where the layout can place it.
                _rwObj.transform.localScale = new Vector3(1, 1, 1);
                _rwObj.transform.localPosition = new Vector3(0, 0, 0);
                lcReward.rewardImage.sprite = sprite;

                // Each reward picks the object it later flies to. Booster1 to Booster5 map to HUD
                // booster buttons 0 to 4. Any other type flies to the popup root element.
                switch (myUser.rewindRewards.rewards.type[i])
                {
                    case "Booster1":
                        lcReward.reward = HUD.instance.boostersButtons[0].gameObject;
                        break;
                    case "Booster2":
                        lcReward.reward = HUD.instance.boostersButtons[1].gameObject;
                        break;
                    case "Booster3":
                        lcReward.reward = HUD.instance.boostersButtons[2].gameObject;
                        break;
                    case "Booster4":
                        lcReward.reward = HUD.instance.boostersButtons[3].gameObject;
                        break;
                    case "Booster5":
                        lcReward.reward = HUD.instance.boostersButtons[4].gameObject;
                        break;

                    default:
                        lcReward.reward = SingletonePopupMain.Instance.rootEl;
                        break;
                }

                // InfinityLives amounts are shown as a number followed by the localized minute
                // text. Every other type uses an x prefix, so an amount of 2 reads "x2".
                if (myUser.rewindRewards.rewards.type[i].Equals("InfinityLives"))
                {
                    lcReward.rewardCount.text = myUser.rewindRewards.rewards.amount[i] + Language.Get("date_format_minute");
                }
                else
                {
                    lcReward.rewardCount.text = "x" + myUser.rewindRewards.rewards.amount[i];
                }
            }
        }
    }

    /// <summary>
    /// Turning the GridLayoutGroup off and on again marks it dirty, so it rearranges the children
    /// after their SetActive changes.
    /// </summary>
    void ResetButtonsRoot()
    {
        grdLayoutGroup.enabled = false;
        grdLayoutGroup.enabled = true;
        buttonsStateChanged = false;
    }

    void HideContinueLevelPopup()
    {
        animator.Play("Popup_template_out");
    }

    /// <summary>
    /// Handles both paid rewinds. After a watched video, the rewind is free and nothing is charged.
    /// Without enough gold or stars, it opens the buy-gold popup or the star tooltip and returns,
    /// leaving this popup open. Otherwise it deducts the price, saves, logs analytics and triggers
    /// the rewind.
    /// </summary>
    public void DoRewindBtn(bool isGold)
    {
        ResumeMusic();

        bool isRewardRewind = false;

        if (videoIsWatched) //ce je ze gledu ad za rewind, potem je rewind free
        {
            Save("RewindLevelAdWatched");
            // false is passed so the free rewind never raises rewindCounter, and so it never makes
            // the next gold rewind dearer.
            TriggerRewindLevel(false);
            SingletoneAnalytics.Instance.AFWVideoAd(SingletoneAnalytics.EnumEventAdWatched.Rewind);
            SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_rewind, "clk_rewindPurchaseAdWatched", null, -1, Main.instance.rewindCounter);
            return;
        }

        if (isGold)
        {
            if (myUser.Gold < rewindCost)
            {
                SingletonePopupMain.Instance.ShowBuyGoldPopup();
                SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_buyGold, null, "Pop_rewind");
                SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_rewind, "clk_rewindPurchaseNoGold", null, -1, Main.instance.rewindCounter);

                isTimerOn = false;
                return;
            }
            else
            {
                // When rewards are offered, the last reward item flies into the level and both
                // session counters are zeroed. Any exception here is ignored, so the gold charge
                // below still goes ahead, with isRewardRewind left false.
                try
                {
                    if (customRewindReward)
                    {
                        lcReward.MoveIn(); //clona da leti po levelu
                        myUser.numberOfFailsInSession = 0;
                        myUser.rewindsInSession = 0;
                        // This tells TriggerRewindLevel not to increase rewindsInSession, which
                        // was just reset to zero.
                        isRewardRewind = true;
                    }
                }
                catch
                { }

                myUser.RemoveUserGold(rewindCost, "spendGold", SingletoneAnalytics.EnumEventGoldWhereSpent.Rewind);
                Save("RewindLevel");
                SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_rewind, "clk_rewindPurchaseHaveGold", null, -1, Main.instance.rewindCounter, rewindCost);
                SingletoneAnalytics.Instance.LogUAEventRewindWithGold();
            }
        }
        else
        {
            if (myUser.PurpleStars < rewindPurpleStar)
            {
                ShowToolTipPurpleStar();
                SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_rewind, "clk_rewindPurchaseNoPurpleStar", null, -1, Main.instance.rewindCounter);
                isTimerOn = false;
                return;
            }
            else
            {
                myUser.RemoveUserPurpleStars(rewindPurpleStar);
                SaveLoadData.Instance.SaveUserDataInstance(GetLog("RewindLevel"));
                SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_rewind, "clk_rewindPurchasePurpleStar", null, -1, Main.instance.rewindCounter);
            }
        }

        TriggerRewindLevel(isGold, isRewardRewind);
    }

    void Save(string description)
    {
        SaveLoadData.Instance.SaveUserDataInstance(GetLog(description));
    }




    /// <summary>
    /// Builds the save description with a 1-based level number. For example, "RewindLevel" at
    /// currentLevel 4 gives "RewindLevel5". In the arena it uses currentArenaLevel with an "Arena_"
    /// prefix, giving "Arena_RewindLevel5" at arena level 4.
    /// </summary>
    string GetLog(string description)
    {
        string tempDescription = string.Empty;

        if (SceneArena.inArenaFlag)
        {
            tempDescription = "Arena_" + description + (MetaData.currentArenaLevel + 1).ToString();
        }
        else
        {
            tempDescription = description + (MetaData.currentLevel + 1).ToString();
        }
        return tempDescription;
    }

    /// <summary>
    /// Saves a free-rewind log entry and rewinds without charging, and without raising
    /// rewindCounter.
    /// </summary>
    public void BtnFreeRewind()
    {
        ResumeMusic();

        SaveLoadData.Instance.SaveUserDataInstance(GetLog("RewindLevelFree"));
        TriggerRewindLevel(false);
    }

    /// <summary>
    /// Restarts the level music after the popup. The arena always gets normal music. An unpassed
    /// challenge level or a boss level gets challenge music. The challenge check takes a 1-based
    /// level number, while allLevels is indexed by the 0-based currentLevel.
    /// </summary>
    void ResumeMusic()
    {
        if (SceneArena.inArenaFlag)
        {
            SingletoneFXManager.instance.PlayMusic("musicLevelNormal");
        }
        else if (myUser.IsChallengeLevelAndNotPassed(MetaData.currentLevel + 1))
        {
            SingletoneFXManager.instance.PlayMusic("musicLevelChallenge");
        }
        else
        {
            if (MetaData.allLevels[MetaData.currentLevel].bossLevel)
                SingletoneFXManager.instance.PlayMusic("musicLevelChallenge");
            else
                SingletoneFXManager.instance.PlayMusic("musicLevelNormal");
        }
    }

    /// <summary>
    /// Does not rewind right away. It stores the work in closeAction and hides the popup, and
    /// OnClosePopup runs the stored work. videoIsWatched is read when the closure runs, not when it
    /// is created.
    /// </summary>
    public void TriggerRewindLevel(bool isGold, bool rewindReward = false)
    {

        closeAction = () =>
         {

             if (!SceneArena.inArenaFlag)
             {
                 // The quest check runs only outside the arena, and any exception it throws is
                 // swallowed so the rewind still goes on.
                 try
                 {
                     Quests.Instance.CheckQuests(Quests.QuestsTypeEnum.rewind.ToString(), 0);
                 }
                 catch { }
             }
             StaticCorourines.instance.StopAllActiveCoroutines();
             // Level type 1 gets extra time added to the HUD timer. Level type 2 gets more balls,
             // and the shooter and the moves display are refreshed.
             if (MetaData.levelType == 1)
             {
                 HUD.instance.tempTimeInLevel += GameSettings.rewindTimeAdded;
             }
             if (MetaData.levelType == 2)
             {
                 MetaData.ExtendArrayOfBalls();
                 Shooter.instance.CreateBallForShooter();
                 Shooter.instance.CheckIsBallsInShooterExistInGame();
                 HUD.instance.UpdateMovesInHUD();
             }
             // Only paid gold rewinds increase rewindCounter, which raises the gold price the next
             // time OnShow runs. Star rewinds and free rewinds leave it alone.
             if (!videoIsWatched && isGold)
             {
                 Main.instance.rewindCounter++;
                 myUser.rewindsInLevel++;
             }

             if (!rewindReward)
                 myUser.rewindsInSession++;

             Main.instance.DoRewind(videoIsWatched ? 0.7f : 0.5f);
         };

        HideContinueLevelPopup();
    }

    /// <summary>
    /// Closing through the generic path ends in DieLevel, with no quit analytics event.
    /// </summary>
    public void QuitContinue()
    {
        closeAction = () =>
        {
            Main.instance.DieLevel();
        };

        HideContinueLevelPopup();
    }

    /// <summary>
    /// Logs that an ad was available but declined. In the arena, when the rewind warning applies
    /// and scores already exist, it opens the warning popup and keeps this popup open. Otherwise it
    /// stores a closure that ends the level and logs the close click.
    /// </summary>
    public void QuitButton()
    {
        if (adAvailable)
            SingletoneAnalytics.Instance.FbEventAdAvailable(AdPlacement.rewindVideo.ToString(), false);

        if (SceneArena.inArenaFlag && (myUser.arena.RewindWarningPopup() && (myUser.arena.arenaScores.Count > 0)))
        {
            SingletonePopupMain.Instance.ShowArenaRewindWarningPopup(false);
        }
        else
        {
            closeAction = () =>
            {
                Main.instance.DieLevel();
                SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_rewind, "clk_x", null, -1, Main.instance.rewindCounter);
            };

            HideContinueLevelPopup();
        }
    }

    /// <summary>
    /// Shows the ad through whichever service OnShow selected, with UnlockFreeTurn passed as the
    /// callback. For any other service nothing is shown, but both timer flags are still cleared.
    /// </summary>
    public void ShowAdBtn()
    {
        SingletoneAnalytics.Instance.FbEventAdAvailable(AdPlacement.rewindVideo.ToString(), true);

        if (!customRewindReward)
        {
            if (adType == AdService.ADMOB)
            {
                UnityAds.Instance.ShowAd(UnlockFreeTurn, AdPlacement.rewindVideo);
            }
            else if (adType == AdService.VUNGLE)
            {
                UnityAds.Instance.ShowVungle(UnlockFreeTurn);
            }

            isTimerOn = false;
            isTimerOnAdWatch = false;
        }
    }

    /// <summary>
    /// Marks the video as watched, so Update and CheckingVideoAd keep the free-rewind layout from
    /// now on. It also clears the star option, so the free rewind is the only purchase path left.
    /// </summary>
    public void UnlockFreeTurn()
    {
        CylevexDebug.Log("UnlockFreeTurn");
        UnityAds.Instance.SetRewindAdTime();

        videoIsWatched = true;
        payWithStarCondition = false;
        rewindFreeRoot.SetActive(true);
        rewindCostRoot.SetActive(false);
        purpleStarRoot.SetActive(false);
        watchVideoRoot.gameObject.SetActive(false);
        ResetButtonsRoot();
    }

    void ShowToolTipPurpleStar()
    {
        SingletonePopupMain.Instance.CreateTooltipPurpleStar(this.transform);
    }

    /// <summary>
    /// Every 0.7 seconds, until a video is watched, it shows the video button (hiding the star
    /// button) when an ad is ready and hides it when none is. It does not bring the star button
    /// back when an ad stops being available. It ends only through yield break, or when Unity stops
    /// the coroutine with its object.
    /// </summary>
    IEnumerator CheckingVideoAd()
    {
        while (true)
        {
            if (!videoIsWatched)
            {
                if (IsButtonReady())
                {
                    watchVideoRoot.gameObject.SetActive(true);
                    purpleStarRoot.SetActive(false);

                }
                else
                {
                    watchVideoRoot.gameObject.SetActive(false);
                }

            }
            else
            {
                yield break;
            }
            ResetButtonsRoot();
            yield return new WaitForSeconds(0.7f);
        }
    }

    public override void ClosePopup()
    {
        QuitContinue();
    }

    /// <summary>
    /// Runs whatever action the last button handler stored, if any, and then asks the popup manager
    /// to hide this popup.
    /// </summary>
    public override void OnClosePopup()
    {
        if (closeAction != null)
        {
            closeAction();
        }
        SingletonePopupMain.Instance.HideLevelContinuePopup();

    }
}
