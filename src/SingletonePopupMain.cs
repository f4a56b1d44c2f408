/*
 * Runs a popup layer on a canvas kept across scene loads: its inactive child popups are patterns,
 * and each showing is a fresh copy of one. The opened dictionary maps each pattern to its live
 * copy. Show hands back a copy that is already open, Hide destroys it, and RemoveClosed drops
 * copies that switched themselves off or were destroyed before any query reads opened. The public
 * Show and Hide pairs wrap these and pass their arguments to the copy's own setup method. The
 * pause, quit and challenge help popups set Main.isGamePaused, and ResumeGame clears it only when
 * none of them, nor the tutorial pointer, is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup layer. It lives in SceneLoading on the popup canvas (which carries a CanvasScaler) and
/// survives scene loads. Each popup field holds the popup as it comes in the scene, kept inactive;
/// showing makes a fresh copy of it under this canvas, activates it and calls the copy's own show
/// method with the arguments, so nothing is left over from an earlier showing. Hiding removes the copy.
/// </summary>
public class SingletonePopupMain : MonoBehaviour
{
    /// <summary>
    /// Lets outside code ask about a popup without a reference to it; GetPopupByType maps each
    /// value to its field.
    /// </summary>
    public enum PopupType
    {
        LevelPause,
        Update,
        SuperSale,
        SpecialOffer,
        LevelContinue
    }

    /// <summary>
    /// Set by the first Awake; a later copy destroys itself.
    /// </summary>
    private static SingletonePopupMain _instance;

    /// <summary>
    /// Falls back to a scene search and creates nothing, so the popup canvas must already be in a
    /// loaded scene.
    /// </summary>
    public static SingletonePopupMain Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SingletonePopupMain>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Centre of the popup canvas: reward icons fly to it and are parented to it.
    /// </summary>
    public GameObject rootEl;

    /// <summary>
    /// Prefabs that CreateTooltip copies.
    /// </summary>
    public GameObject tooltipGold;
    public GameObject tooltipPurpleStar;

    /// <summary>
    /// Each popup field is a pattern: it stays inactive and is only copied. The field is also the
    /// key of its copy in opened.
    /// </summary>
    public InfoPopup infoPopup;
    public LoadingPopup loadingPopup;
    public BlockerPopup blockerPopup;
    public PrivacyPolicyPopup privacyPolicyPopup;
    public UpdatePopup updatePopup;
    public WelcomePopup welcomePopup;
    public SettingsPopup settingsPopup;
    public FeedbackPopup feedbackPopup;
    public ChaptersPopup chaptersPopup;
    public LevelPlayPopup levelPlayPopup;
    public LevelPausePopup levelPausePopup;
    public LevelQuitPopup levelQuitPopup;
    public LevelContinuePopup levelContinuePopup;
    public LevelFailPopup levelFailPopup;
    public LevelCompletePopup levelCompletePopup;
    public LevelTutorialPointerPopup levelTutorialPointerPopup;
    public WellDonePopup wellDonePopup;
    public ChallengeHelpPopup challengeHelpPopup;
    public BuyBoosterPopup buyBoosterPopup;
    public BuyGoldPopup buyGoldPopup;
    public ShopPopupNew shopPopupNew;
    public PurchaseCompletePopup purchaseCompletePopup;
    public PurchaseCancelPopup purchaseCancelPopup;
    public SuperSalePopup superSalePopup;
    public SpecialOfferPopup specialOfferPopup;
    public InitialSpecialOfferPopup initialSpecialOfferPopup;
    public PiggyBankPopup piggyBankPopup;
    public MoreLivesPopup moreLivesPopup;
    public SendLivesPopup sendLivesPopup;
    public MessagePopup messagePopup;
    public UnlockGatePopup unlockGatePopup;
    public RateAppPopup rateAppPopup;
    public RewardPopup rewardPopup;
    public QuestsPopup questsPopup;
    public QuestRewardPopup questRewardPopup;
    public QuestionPopup questionPopup;
    public TreasurePopup treasurePopup;
    public BoosterUnlockedPopup boosterUnlockedPopup;
    public TreasureChestsPopup treasureChestsPopup;
    public TreasureChestRewardPopup treasureChestRewardPopup;
    /// <summary>
    /// A second pattern of the same type, shown with the arena flag set.
    /// </summary>
    public TreasureChestRewardPopup arenaTreasureChestRewardPopup;
    public ArenaIntroducePopup arenaIntroducePopup;
    public ArenaTreasuresPopup arenaTreasuresPopup;
    public ArenaRewindWarningPopup arenaRewindWarningPopup;
    /// <summary>
    /// A splash rather than a Popup, so its copy is held in openedHardArenaSplash instead of
    /// opened.
    /// </summary>
    public ValentinesChestSplash hardArenaChestSplash;
    public HalloweenStatusPopup halloweenStatusPopup;
    public HalloweenHowToPopup halloweenHowToPopup;
    public WheelOfFortunePopup wheelOfFortunePopup;
    public DailyPrizePopup dailyPrizePopup;
    public CustomRewardPopup customRewardPopup;
    public GiftWokaPopup giftWokaPopup;
    public WokaMessagePopup wokaMessagePopup;
    public WokaMasterPopup wokaMasterPopup;
    public FriendBeatenPopup friendBeatenPopup;
    public LeaderboardPopup leaderboardPopup;
    public GoogleServicePopup googleServicePopup;
    public FBConnectPopup fbConnectPopup;
    public FacebookAccountPopup facebookAccountPopup;
    public InviteFriendPopup inviteFriendPopup;
    public VideoAds videoAdsPopup;

    // The open copy of each popup field.
    private readonly Dictionary<Popup, Popup> opened = new Dictionary<Popup, Popup>();
    /// <summary>
    /// At most one splash copy exists; this is null when none is showing.
    /// </summary>
    private ValentinesChestSplash openedHardArenaSplash;

    /// <summary>
    /// The CanvasScaler's matchWidthOrHeight as the scene set it, read once in Awake.
    /// </summary>
    private float canvasMatch;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
            // A duplicate stops here and does no further setup.
            return;
        }

        // The popups under this canvas are only the patterns of the copies.
        foreach (Popup popup in GetComponentsInChildren<Popup>(true))
        {
            // The true argument includes inactive children, so every pattern is switched off
            // whatever state the scene left it in.
            popup.gameObject.SetActive(false);
        }
        if (hardArenaChestSplash != null)
        {
            hardArenaChestSplash.gameObject.SetActive(false);
        }

        // The house video ad changes the canvas match while it plays; FixCanvas puts this back.
        canvasMatch = GetComponent<CanvasScaler>().matchWidthOrHeight;
    }

    /// <summary>
    /// A popup that is already open is shown again with the new arguments instead of a second copy.
    /// </summary>
    private T Show<T>(T popup) where T : Popup
    {
        // Copies that closed themselves are cleared first, so such a popup opens anew instead of
        // being handed back as a stale copy.
        RemoveClosed();
        Popup open;
        if (opened.TryGetValue(popup, out open))
        {
            // The existing copy is returned, and the caller's setup call then runs on it again
            // with the new arguments.
            return (T)open;
        }

        // Instantiate makes the copy as a child of this canvas. The copy starts inactive like its
        // pattern, so it is switched on after.
        T copy = Instantiate(popup, transform);
        // Instantiate adds "(Clone)" to the name; this gives the copy the pattern's name instead.
        copy.name = popup.name;
        copy.gameObject.SetActive(true);
        opened[popup] = copy;
        return copy;
    }

    private void Hide(Popup popup)
    {
        Popup open;
        // Hiding a popup that is not open does nothing.
        if (!opened.TryGetValue(popup, out open))
        {
            return;
        }

        // Removed from the dictionary first, so later queries no longer see it.
        opened.Remove(popup);
        if (open != null)
        {
            // Destroy takes effect at the end of the frame; switching the copy off removes it from
            // view straight away.
            open.gameObject.SetActive(false);
            Destroy(open.gameObject);
        }
    }

    /// <summary>
    /// A copy that switched itself off (the base Popup.OnClosePopup) or was destroyed counts as closed.
    /// </summary>
    private void RemoveClosed()
    {
        // Walks a copy of the entries, because Hide removes from opened and a Dictionary cannot
        // change while it is being enumerated.
        foreach (KeyValuePair<Popup, Popup> pair in new List<KeyValuePair<Popup, Popup>>(opened))
        {
            // Unity's == null is true for a destroyed object, so both a destroyed copy and one
            // switched off count as closed.
            if (pair.Value == null || !pair.Value.gameObject.activeSelf)
            {
                Hide(pair.Key);
            }
        }
    }

    private bool IsOpened(Popup popup)
    {
        RemoveClosed();
        return opened.ContainsKey(popup);
    }

    private Popup GetPopupByType(PopupType type)
    {
        switch (type)
        {
            case PopupType.LevelPause:
                return levelPausePopup;
            case PopupType.Update:
                return updatePopup;
            case PopupType.SuperSale:
                return superSalePopup;
            case PopupType.SpecialOffer:
                return specialOfferPopup;
            default:
                // LevelContinue, and any other value, maps to the continue popup.
                return levelContinuePopup;
        }
    }

    public bool IsPopupOpened(PopupType type)
    {
        return IsOpened(GetPopupByType(type));
    }

    public bool IsAnyPopupOpened()
    {
        RemoveClosed();
        // Counts only the copies still open after the sweep; the hard arena splash is not counted.
        return opened.Count != 0;
    }

    public int GetOpenedPopupsCount()
    {
        RemoveClosed();
        return opened.Count;
    }

    /// <summary>
    /// The open copy of that popup, or null when it is not open.
    /// </summary>
    public GameObject publicGetPopupObject(PopupType type)
    {
        Popup popup = GetPopupByType(type);
        // IsOpened has already swept out closed copies, so the lookup finds the live one.
        return IsOpened(popup) ? opened[popup].gameObject : null;
    }

    /// <summary>
    /// Removes every open popup at once, without out animations (a scene starts clean).
    /// </summary>
    public void CloseAllPopups()
    {
        // The keys are copied first, because Hide removes from opened during the loop.
        foreach (Popup popup in new List<Popup>(opened.Keys))
        {
            Hide(popup);
        }
        HideHardArenaSplash();
    }

    public void FixCanvas()
    {
        // Restores the value read in Awake.
        GetComponent<CanvasScaler>().matchWidthOrHeight = canvasMatch;
    }

    public void CreateTooltipGold(Transform parent)
    {
        CreateTooltip(tooltipGold, parent);
    }

    public void CreateTooltipPurpleStar(Transform parent)
    {
        CreateTooltip(tooltipPurpleStar, parent);
    }

    /// <summary>
    /// A short-lived hint placed on the given object, removed after 2.1 seconds.
    /// </summary>
    private void CreateTooltip(GameObject tooltipPrefab, Transform parent)
    {
        GameObject tooltip = Instantiate(tooltipPrefab);
        // SetParent keeps the world transform, so scale and local position are set after it to
        // place the tooltip at the parent's origin at normal size.
        tooltip.transform.SetParent(parent);
        tooltip.transform.localScale = Vector3.one;
        tooltip.transform.localPosition = Vector3.zero;
        tooltip.SetActive(true);
        Destroy(tooltip, 2.1f);
    }

    // In-level popups that stop the game while they are open.
    private void PauseGame()
    {
        Main.isGamePaused = true;
    }

    /// <summary>
    /// The game goes on only when none of the popups that stop it is still open.
    /// </summary>
    private void ResumeGame()
    {
        // For example, with the pause and challenge help popups both open, hiding the pause popup
        // leaves the game stopped until challenge help closes too.
        if (!IsOpened(levelPausePopup) && !IsOpened(levelQuitPopup) && !IsOpened(challengeHelpPopup) && !IsOpened(levelTutorialPointerPopup))
        {
            Main.isGamePaused = false;
        }
    }

    #region SHOW / HIDE

    public void ShowInfoPopup(string title, string description, int textSize = 50)
    {
        // InfoPopup's own method takes the text; textSize defaults to 50.
        Show(infoPopup).ShowInfoPopup(title, description, textSize);
    }

    public void HideInfoPopup()
    {
        Hide(infoPopup);
    }

    public void ShowLoadingPopup(bool closeTimer)
    {
        Show(loadingPopup).OnShow(closeTimer);
    }

    public void HideLoadingPopup()
    {
        // InviteFrinedsMobile's callback calls this once the invite dialog ends.
        Hide(loadingPopup);
    }

    public void ShowBlockerPopup()
    {
        Show(blockerPopup).OnShow();
    }

    public void HideBlockerPopup()
    {
        Hide(blockerPopup);
    }

    public void ShowPrivacyPolicyPopup()
    {
        Show(privacyPolicyPopup).OnShow();
    }

    public void HidePrivacyPolicyPopup()
    {
        Hide(privacyPolicyPopup);
    }

    public void ShowUpdatePopup()
    {
        Show(updatePopup).OnShow();
    }

    public void HideUpdatePopup()
    {
        Hide(updatePopup);
    }

    public void ShowWelcomePopup()
    {
        Show(welcomePopup).OnShow();
    }

    public void HideWelcomePopup()
    {
        Hide(welcomePopup);
    }

    /// <summary>
    /// The settings popup sets itself up in Start.
    /// </summary>
    public void ShowSettingsPopup()
    {
        Show(settingsPopup);
    }

    public void HideSettingsPopup()
    {
        Hide(settingsPopup);
    }

    public void ShowFeedbackPopup()
    {
        Show(feedbackPopup);
    }

    public void HideFeedbackPopup()
    {
        Hide(feedbackPopup);
    }

    public void ShowChaptersPopup()
    {
        Show(chaptersPopup).OnShow();
    }

    public void HideChaptersPopup()
    {
        Hide(chaptersPopup);
    }

    public void ShowLevelPlayPopup(int level, string openedFrom)
    {
        Show(levelPlayPopup).OnShow(level, openedFrom);
    }

    public void HideLevelPlayPopup()
    {
        Hide(levelPlayPopup);
    }

    public void ShowLevelPausePopup()
    {
        // Paused first. A pause popup that is already open is handed back, and the game stays
        // paused.
        PauseGame();
        Show(levelPausePopup).OnShow();
    }

    public void HideLevelPausePopup()
    {
        // Hide runs before ResumeGame, so the sweep no longer counts this popup as open.
        Hide(levelPausePopup);
        ResumeGame();
    }

    /// <summary>
    /// fromSettings: opened by the settings popup's exit button rather than the HUD's quit button;
    /// both keep the game stopped until the quit popup is gone. The popup sets itself up in Start.
    /// </summary>
    public void ShowLevelQuitPopup(bool fromSettings)
    {
        PauseGame();
        Show(levelQuitPopup);
    }

    public void HideLevelQuitPopup()
    {
        Hide(levelQuitPopup);
        ResumeGame();
    }

    public void ShowLevelContinuePopup(string taskText)
    {
        Show(levelContinuePopup).OnShow(taskText);
    }

    public void HideLevelContinuePopup()
    {
        Hide(levelContinuePopup);
    }

    public void ShowLevelFailPopup(bool notEnoughPoints)
    {
        Show(levelFailPopup).OnShow(notEnoughPoints);
    }

    public void HideLevelFailPopup()
    {
        Hide(levelFailPopup);
        // The fail and complete popups do not pause the game, but hiding them also checks whether
        // it may go on.
        ResumeGame();
    }

    public void ShowLevelCompletePopup()
    {
        Show(levelCompletePopup).OnShow();
    }

    public void HideLevelCompletePopup()
    {
        Hide(levelCompletePopup);
        ResumeGame();
    }

    /// <summary>
    /// The pointer stops the game itself once its delay has passed.
    /// </summary>
    public void ShowLevelTutorialPointerPopup(TutorialPointer tutorial, float delayTime)
    {
        StartCoroutine(ShowTutorialPointerWhenChainIsIn(tutorial, delayTime));
    }

    /// <summary>
    /// In a level the pointer aims at balls, boosters or the shooter, so it waits until the start
    /// ramp has laid the chain out.
    /// </summary>
    System.Collections.IEnumerator ShowTutorialPointerWhenChainIsIn(TutorialPointer tutorial, float delayTime)
    {
        // Remembered so that a level left during the wait can be told apart from a pointer shown
        // outside any level.
        bool inLevel = Main.instance != null;
        // Checks every frame and ends once the level object is gone or initSpeedUp is set.
        yield return new WaitUntil(() => Main.instance == null || Main.instance.initSpeedUp);
        // Outside a level the pointer shows at once; a level that ended during the wait gets no
        // pointer.
        if (!inLevel || Main.instance != null)
            Show(levelTutorialPointerPopup).OnShow(tutorial, delayTime);
    }

    public void HideLevelTutorialPointerPopup()
    {
        Hide(levelTutorialPointerPopup);
        ResumeGame();
    }

    public void ShowWellDonePopup(float delayTime)
    {
        Show(wellDonePopup).OnShow(delayTime);
    }

    public void HideWellDonePopup()
    {
        Hide(wellDonePopup);
    }

    public void ShowChallengeHelpPopup()
    {
        // Pauses before showing, like the pause popup; HideChallengeHelpPopup releases the pause
        // through ResumeGame.
        PauseGame();
        Show(challengeHelpPopup).OnShow();
    }

    public void HideChallengeHelpPopup()
    {
        Hide(challengeHelpPopup);
        ResumeGame();
    }

    public void ShowBuyBoosterPopup(int boosterNum)
    {
        Show(buyBoosterPopup).OnShow(boosterNum);
    }

    public void HideBuyBoosterPopup()
    {
        Hide(buyBoosterPopup);
    }

    public void ShowBuyGoldPopup()
    {
        Show(buyGoldPopup).OnShow();
    }

    public void HideBuyGoldPopup()
    {
        Hide(buyGoldPopup);
    }

    public void ShowShopPopupNew()
    {
        Show(shopPopupNew).ShowShopPopupNew();
    }

    public void HideShopPopupNew()
    {
        Hide(shopPopupNew);
    }

    /// <summary>
    /// onClose runs when the player closes this popup (for example the popup the purchase was
    /// made from closes then).
    /// </summary>
    public void ShowPurchaseCompletePopup(string packageName, string description, Action onClose = null)
    {
        Show(purchaseCompletePopup).OnShow(packageName, description, onClose);
    }

    public void HidePurchaseCompletePopup()
    {
        Hide(purchaseCompletePopup);
    }

    public void ShowPurchaseCancelPopup()
    {
        Show(purchaseCancelPopup).OnShow();
    }

    public void HidePurchaseCancelPopup()
    {
        Hide(purchaseCancelPopup);
    }

    public void ShowSuperSalePopup()
    {
        Show(superSalePopup).OnShow();
    }

    public void HideSuperSalePopup()
    {
        Hide(superSalePopup);
    }

    public void ShowSpecialOfferPopup()
    {
        Show(specialOfferPopup).OnShow();
    }

    public void HideSpecialOfferPopup()
    {
        Hide(specialOfferPopup);
    }

    public void ShowInitialSpecialOfferPopup(bool isRetry)
    {
        Show(initialSpecialOfferPopup).OnShow(isRetry);
    }

    public void HideInitialSpecialOfferPopup()
    {
        Hide(initialSpecialOfferPopup);
    }

    public void ShowPiggyBankPopup()
    {
        Show(piggyBankPopup).OnShow();
    }

    public void HidePiggyBankPopup()
    {
        Hide(piggyBankPopup);
    }

    public void ShowMoreLivesPopup(string openedFrom)
    {
        Show(moreLivesPopup).OnShow(openedFrom);
    }

    public void HideMoreLivesPopup()
    {
        Hide(moreLivesPopup);
    }

    public void ShowSendLivesPopup(bool showAllFriends, bool showCylevexFriends, bool sendLives, bool isInviteTabActive)
    {
        Show(sendLivesPopup).OnShow(showAllFriends, showCylevexFriends, sendLives, isInviteTabActive);
    }

    public void HideSendLivesPopup()
    {
        Hide(sendLivesPopup);
    }

    public void ShowMessagePopup()
    {
        Show(messagePopup).OnShow();
    }

    public void HideMessagePopup()
    {
        Hide(messagePopup);
    }

    public void ShowUnlockGatePopup()
    {
        Show(unlockGatePopup).OnShow();
    }

    public void HideUnlockGatePopup()
    {
        Hide(unlockGatePopup);
    }

    public void ShowRateAppPopup()
    {
        Show(rateAppPopup).OnShow();
    }

    public void HideRateAppPopup()
    {
        Hide(rateAppPopup);
    }

    public void ShowRewardPopup()
    {
        Show(rewardPopup).OnShow();
    }

    public void HideRewardPopup()
    {
        Hide(rewardPopup);
    }

    public void ShowQuestsPopup()
    {
        Show(questsPopup).OnShow();
    }

    public void HideQuestsPopup()
    {
        Hide(questsPopup);
    }

    public void ShowQuestRewardPopup(List<string> rewards, List<int> amounts)
    {
        Show(questRewardPopup).OnShow(rewards, amounts);
    }

    public void HideQuestRewardPopup()
    {
        Hide(questRewardPopup);
    }

    public void ShowQuestionPopup(int levelNum)
    {
        Show(questionPopup).OnShow(levelNum);
    }

    public void HideQuestionPopup()
    {
        Hide(questionPopup);
    }

    public void ShowTreasurePopup(int levelNum)
    {
        Show(treasurePopup).OnShow(levelNum);
    }

    public void HideTreasurePopup()
    {
        Hide(treasurePopup);
    }

    public void ShowBoosterUnlockedPopup(int levelNum)
    {
        Show(boosterUnlockedPopup).ShowBoosterUnlockedPopup(levelNum);
    }

    public void HideBoosterUnlockedPopup()
    {
        Hide(boosterUnlockedPopup);
    }

    public void ShowTreasureChestsPopup(int progress, bool failed = false, int goldCoins = 0, bool animation = false)
    {
        Show(treasureChestsPopup).OnShow(progress, failed, goldCoins, animation);
    }

    public void HideTreasureChestsPopup()
    {
        Hide(treasureChestsPopup);
    }

    public void ShowTreasureChestRewardPopup(List<string> rewards, List<int> counts, int chest)
    {
        // Both chest reward popups share one type; the last argument tells the copy whether it is
        // the arena one.
        Show(treasureChestRewardPopup).OnShow(rewards, counts, chest, false);
    }

    public void HideTreasureChestRewardPopup()
    {
        Hide(treasureChestRewardPopup);
    }

    public void ShowArenaChestRewardPopup(List<string> rewards, List<int> counts, int chest)
    {
        Show(arenaTreasureChestRewardPopup).OnShow(rewards, counts, chest, true);
    }

    public void HideArenaTreasureChestRewardPopup()
    {
        Hide(arenaTreasureChestRewardPopup);
    }

    /// <summary>
    /// One introduction popup serves every arena mode; it picks its look from the arena's mode.
    /// </summary>
    public void ShowArenaIntroductionPopup()
    {
        Show(arenaIntroducePopup).OnShow();
    }

    public void HideArenaIntroductionPopup()
    {
        Hide(arenaIntroducePopup);
    }

    public void ShowValentineArenaIntroductionPopup()
    {
        // Uses the same pattern as ShowArenaIntroductionPopup, so while one is open these calls
        // return the same copy.
        Show(arenaIntroducePopup).OnShow();
    }

    public void HideValentineArenaIntroductionPopup()
    {
        Hide(arenaIntroducePopup);
    }

    public void ShowHardArenaIntroductionPopup()
    {
        Show(arenaIntroducePopup).OnShow();
    }

    public void HideHardArenaIntroductionPopup()
    {
        // Hides the shared introduction copy, whichever Show opened it.
        Hide(arenaIntroducePopup);
    }

    public void ShowArenaTreasuresPopup(ArenaTreasuresPopup.ArenaState openState)
    {
        Show(arenaTreasuresPopup).OnShow(openState);
    }

    public void HideArenaTreasuresPopup()
    {
        Hide(arenaTreasuresPopup);
    }

    public void ShowArenaRewindWarningPopup(bool quitPopup)
    {
        Show(arenaRewindWarningPopup).OnShow(quitPopup);
    }

    public void HideArenaRewindWarningPopup()
    {
        Hide(arenaRewindWarningPopup);
    }

    /// <summary>
    /// The hard (Valentine) arena chest splash is not a popup; its copy runs from its own OnEnable and
    /// clip, and its end hides it.
    /// </summary>
    public void ShowHardArenaChestSplashPopup()
    {
        // A splash that is already showing is left alone, and no second copy starts.
        if (openedHardArenaSplash != null)
        {
            return;
        }
        openedHardArenaSplash = Instantiate(hardArenaChestSplash, transform);
        openedHardArenaSplash.name = hardArenaChestSplash.name;
        // Activating the copy runs its OnEnable, which starts its clip.
        openedHardArenaSplash.gameObject.SetActive(true);
    }

    public void HideHardArenaSplash()
    {
        if (openedHardArenaSplash != null)
        {
            openedHardArenaSplash.gameObject.SetActive(false);
            Destroy(openedHardArenaSplash.gameObject);
        }
        // Cleared even when the copy was already destroyed, so the next Show makes a new one.
        openedHardArenaSplash = null;
    }

    public void ShowHalloweenStatusPopup()
    {
        Show(halloweenStatusPopup).OnShow();
    }

    public void HideHalloweenStatusPopup()
    {
        Hide(halloweenStatusPopup);
    }

    public void ShowHalloweenHowToPopup()
    {
        Show(halloweenHowToPopup).OnShow();
    }

    public void HideHalloweenHowToPopup()
    {
        Hide(halloweenHowToPopup);
    }

    public void ShowWheelOfFortunePopup()
    {
        Show(wheelOfFortunePopup).OnShow();
    }

    public void HideWheelOfFortunePopup()
    {
        Hide(wheelOfFortunePopup);
    }

    public void HideDailyPrizePopup()
    {
        Hide(dailyPrizePopup);
    }

    public void ShowCustomRewardPopup()
    {
        Show(customRewardPopup).OnShow();
    }

    public void HideCustomRewardPopup()
    {
        Hide(customRewardPopup);
    }

    public void ShowGiftWokaPopup()
    {
        Show(giftWokaPopup).OnShow();
    }

    public void HideGiftWokaPopup()
    {
        Hide(giftWokaPopup);
    }

    public void ShowWokaMessagePopup()
    {
        Show(wokaMessagePopup).ShowWokaMessagePopup();
    }

    public void HideWokaMessagePopup()
    {
        Hide(wokaMessagePopup);
    }

    public void ShowWokaMasterPopup(string title, string description, int textSize)
    {
        Show(wokaMasterPopup).ShowWokaMasterPopup(title, description, textSize);
    }

    public void HideWokaMasterPopup()
    {
        Hide(wokaMasterPopup);
    }

    public void ShowFriendBeatenPopup(string fbFriendID)
    {
        // fbFriendID may be empty; FriendPassed then only closes this popup.
        Show(friendBeatenPopup).OnShow(fbFriendID);
    }

    public void HideFriendBeatenPopup()
    {
        Hide(friendBeatenPopup);
    }

    public void ShowLeaderbordPopup()
    {
        Show(leaderboardPopup).OnShow();
    }

    public void HideLeaderbordPopup()
    {
        Hide(leaderboardPopup);
    }

    public void ShowGoogleServicePopup(string title, string description, bool connectButton, int textSize)
    {
        Show(googleServicePopup).ShowGoogleServicePopup(title, description, connectButton, textSize);
    }

    public void HideGoogleServicePopup()
    {
        Hide(googleServicePopup);
    }

    public void ShowFBConnectPopup(string title, string description, int imageType, bool firstLoging)
    {
        // imageType comes from FinishLogIn: 0 goes with the first-connection reward.
        Show(fbConnectPopup).OnShow(title, description, imageType, firstLoging);
    }

    public void HideFBConnectPopup()
    {
        Hide(fbConnectPopup);
    }

    public void ShowFacebookAccountPopup()
    {
        // LogInCoroutine shows this when the server reports that the account holds another
        // device's progress.
        Show(facebookAccountPopup).ShowFacebookAccountPopup();
    }

    public void HideFacebookAccountPopup()
    {
        Hide(facebookAccountPopup);
    }

    public void ShowInviteFriendPopup()
    {
        // MobileInviteFriends opens this when the player is logged in.
        Show(inviteFriendPopup).OnShow();
    }

    public void HideInviteFriendPopup()
    {
        Hide(inviteFriendPopup);
    }

    public void ShowVideoAdsPopup(string placement)
    {
        Show(videoAdsPopup).OnShow(placement);
    }

    /// <summary>
    /// Removing the video popup puts the canvas match back (VideoAds.OnDestroy).
    /// </summary>
    public void HideVideoAdsPopup()
    {
        Hide(videoAdsPopup);
    }

    #endregion
}
