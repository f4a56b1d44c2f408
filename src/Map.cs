/*
 * Drives the level-map scene in Unity: on Awake it loads the map segment that holds the player's
 * current level, copies that segment's level buttons into a global index, paints stars, unlock
 * states and the player and friend avatars, and then runs the popup checks. On the first map load
 * in the process, a static queue of CheckPopup delegates is drained until one of them shows a
 * popup; on later loads the treasure chest, arena and deep-link checks are tried in turn. Two
 * coroutines keep the HUD current: a one-second tick regenerates lives and updates the sale timer,
 * and a three-second poll asks the server for UTC time while a gate is active. Static fields carry
 * state across scene reloads, including the level chosen when switching map parts and flags that
 * stop popups from repeating. The segment must be loaded before any other setup step, because most
 * methods read currentMapSegment and buttonsMap.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Map : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only when empty; because Unity reports a destroyed object as null, a reloaded
    /// map scene takes over this reference.
    /// </summary>
    public static Map _instance;
    /// <summary>
    /// Level count that decides which map part to load; -1 means GetLastPlayedLevel has not yet
    /// filled it from the saved scores. The map-part switch buttons overwrite it before reloading
    /// the scene.
    /// </summary>
    public static int lastPlayedLevel = -1;
    /// <summary>
    /// 1-based level number whose purple star animates once on the next map build; it is reset to
    /// -1 as soon as the animation is enabled.
    /// </summary>
    public static int purpleStarAnimLevel = -1;

    public GameObject canvasHUD;
    public GameObject backgroundRoot;
    /// <summary>
    /// Half the scroll view width, computed in Start.
    /// </summary>
    public float halfScreen;
    public GameObject playerBox;

    public GameObject messageIndicator;
    public GameObject wheelOfFortuneIndicator;
    public Text starsCollected;

    public Text goldsTxt;
    public Text lifesTxt;
    public Image livesHeart;
    public Text timeLifeTxt;
    public GameObject lifesInfinity;
    public Text messageCounterTxt;
    public Button buyLivesButton;

    public GameObject fbConnectedRoot;
    public GameObject connectRoot;
    public GameObject flyCoin;
    public Image hudGoldShine;
    public GameObject prefabFriendAvatar;
    public Transform friendAvatarRoot;

    /// <summary>
    /// The static flags below keep their values across scene loads, so a popup marked as shown
    /// stays suppressed for the rest of the process.
    /// </summary>
    public static bool playMovingPlayerAnimation = false;
    public static bool showingMoreLivesPopup = false;
    public static bool showingSpecialOfferPopup = false;
    public static bool isMessageRead = false;
    public static bool wokaMessageRecived = false;
    public static bool firstEnterInMap = false;
    public static bool isLastLevelPassed = false;
    public static bool showCustomRewardPopup = false;
    public static bool showQuestsPopup = false;
    public static bool isPopupSuperSaleShowed = false;
    public static bool isPopupWokaMessageShowed = false;
    public static bool isPopupDailyPrizeShowed = false;
    public static bool isPopupGateShowing = false;

    /// <summary>
    /// Seconds until lives are full again, recomputed on every lives tick; 0 when lives are full.
    /// </summary>
    public static double livesNotificationTime = 0;

    [HideInInspector]
    public UnityEngine.UI.Button[] buttonsMap;
    /// <summary>
    /// Six sprites: normal, pressed and disabled for ordinary levels at 0 to 2, then the same three
    /// for boss levels at 3 to 5.
    /// </summary>
    public Sprite[] mapIconsButtons;

    public GameObject mapScrollContainer;
    public Transform scrolViewPosition;
    public GameObject prefabPurpleStar;

    public PiggyBankButton piggyBankButton;

    public GameObject superSaleRoot;
    public Text superSaleTime;
    public Text superSaleText;

    /// <summary>
    /// Handle for the gate polling coroutine, kept so that the server-time callback can stop it.
    /// </summary>
    IEnumerator checkingGateTime;

    public GameObject chestsRoot;
    public GameObject chestSplash;

    public GameObject[] chests;

    [SerializeField]
    private QuestsSidebar sideBar;
    [HideInInspector]
    public MapSegment currentMapSegment;

    #region FirstEnteringPopups

    private enum FirstEnteringPopups { SuperSale = 0x1, Messages = 0x2 };

    /// <summary>
    /// Returns true when it has shown a popup, which ends the current run of the first-entry queue.
    /// </summary>
    public delegate bool CheckPopup();
    /// <summary>
    /// Static, so it is built once per process; later calls to CheckFirstEnteringPopups continue
    /// with whatever checks are still queued.
    /// </summary>
    public static Queue<CheckPopup> firstEnteringCheckPopups;

    #endregion

    private void TestRecepieValidate()
    {
        string test = "{\"Store\":\"AppleAppStore\",\"TransactionID\":\"TRANSACTION_ID_PLACEHOLDER\",\"Payload\":\"RECEIPT_PAYLOAD_PLACEHOLDER\"}";
        decimal productPrice = 0.99m;
        string locale = "test";
        string cont = "cont";
        string cur = "CUR";
        string transactionID = "id";
        bool isConsumable = false;
        string storeType = "ss";

        SingletoneDBWebService.Instance.ServerSideInAppValidate(test, productPrice, locale, cont, cur, transactionID, isConsumable, storeType);
    }

    private void TempTestForArena()
    {
        var chestRewards = new List<string>() { "InfinityLives", "Booster1", "Booster2", "Booster5" };
        var chestAmounts = new List<int>() { 60, 1, 1, 1 };
        var chestArena = new Chest(chestRewards, chestAmounts, 3, false);
        var arenaChests = new TreasureChests(55, Convert.ToDateTime("07/23/2018 23:57:46"), Convert.ToDateTime("07/22/2018 15:26:36"), 0, new List<Chest>(){ chestArena }, TreasureChests.State.ACTIVE);

        var testLevelsIds = new List<int>()
        {
            797,
            598,
            545
        };

        string today = "09/15/2018 20:00:00";
        string endDate = "09/22/2018 16:52:00";
        myUser.arena = Arena.NewArena(55, Arena.ArenaState.ACTIVE, Convert.ToDateTime(today), Convert.ToDateTime(endDate), 2880, Arena.ArenaMode.HARD, testLevelsIds, arenaChests);
        myUser.arena.arenaScores = new Dictionary<int, int>()
        {
            { 1, 67380 },
            { 2, 117510 },
            { 3, 104840 }
        };
    }

    void Awake()
    {
        // Popups left over from the previous scene are closed before the map sets up its own.
        SingletonePopupMain.Instance.CloseAllPopups();

        if (_instance == null)
        {
            _instance = this;
        }

        SceneArena.inArenaFlag = false;

        SetScaleRatio();

        #region MapSetup

        // Loads and indexes the segment first; every setup call after this one reads
        // currentMapSegment or buttonsMap.
        LoadMapBackgroundAndAddons();
        EnableMapSwithcButtons();
        SetPlayerBoxToCurrentLevel();
        EnableLevelsForCurrentUser();
        SetTreasuresOnMap();
        SetQuestionMarksOnMap();

        SetFbButtons();
        SetSuperSaleText();

        StartEverySecondCoroutine();
        StartGateUnlockCoroutine();
        SetWheelOfFortuneIcon();

        SidebarSet();
        SetTreasureChests();

        CheckShowMoreLivesOrSpecialOfferPopup();
        SetMessagesIndicator();

        #endregion

        // firstEnterInMap only becomes true in Start, so this branch runs on the first map load
        // alone and later loads use the chain below.
        if (!firstEnterInMap)
        {
            CheckEntranceDaysInRow();
            FirstEntering();
        }
        else
        {
            // Each check returns true once it has handled something, so at most one of treasure
            // chests, arena and deep links acts per load, in that priority.
            if (CheckTreasureChests()) { }
            else
                if (CheckArena()) { }
            else
                if (CheckDeepLinkPopups()) { }
        }
        

        CheckLastLevelPassed();
        CheckLeaderboardAnim();
        CheckGatePopupShowingAutomatic();

        // The quests popup waits while the player avatar is animating to its new level.
        if (showQuestsPopup && !playMovingPlayerAnimation)
        {
            try
            {
                SingletonePopupMain.Instance.ShowQuestsPopup();
            }
            catch
            {
            }
        }

        SingletoneNotifications.instance.checkingNotifications = true;
    }

    private void SidebarSet()
    {
        sideBar.Init();
    }

    public void SidebarEnableArena()
    {
        sideBar.EnableArenaButton();
    }

    void SidebarDisableArenaButton()
    {
        sideBar.DisableArenaButton();
    }

    public void SidebarEnableTreasureChests()
    {
        sideBar.EnableTreasureChestsButton();
    }

    public void SidebarDisableTreasureChests()
    {
        sideBar.DisableTreasureChestsButton();
    }

    public void SidebarOpen()
    {
        sideBar.OpenSidebar();
    }

    public void SidebarClose()
    {
        sideBar.CloseSidebar();
    }

    void SetSuperSaleText()
    {
        // A sale still in its countdown phase gets the countdown label; superSaleType 4 selects
        // the valentines_sale key; any other state uses the regular super sale text.
        if (myUser.userSuperSale.countdown > 0)
        {
            superSaleText.text = Language.Get("event_countdown");
        }
        else if (myUser.userSuperSale.superSaleType == 4)
        {
            superSaleText.text = Language.Get("valentines_sale");
        }
        else
        {
            superSaleText.text = Language.Get("super_sale");
        }
    }

    void Start()
    {
        SingletoneFXManager.instance.PlayMusic("musicMap");

        SetMapBackground();

        halfScreen = scrolViewPosition.GetComponent<RectTransform>().rect.width / 2;

        // Marks the map as entered, so any later Awake skips the first-entry queue and the
        // days-in-row check.
        firstEnterInMap = true;
    }

    /// <summary>
    /// A matchWidthOrHeight of 0 makes the HUD scale with screen width alone, and 0.5 blends width
    /// and height; when the aspect ratio reaches aspectRatioMin1610 the scaler keeps its prefab
    /// setting.
    /// </summary>
    void SetScaleRatio()
    {
        if (Maths.GetAspectRatio() < GameSettings.aspectRatioMin)
        {
            canvasHUD.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
        }
        else if (Maths.GetAspectRatio() < GameSettings.aspectRatioMin1610)
        {
            canvasHUD.GetComponent<CanvasScaler>().matchWidthOrHeight = 0.5f;
        }
    }

    void SetLevelButtonsScale()
    {
        currentMapSegment.SetLevelButtonsScale();
    }

    /// <summary>
    /// Picks the segment prefab from the level count, the same way as GetCurrentMapPart. If
    /// mapLevelParts were {100, 200}, a count of 150 fails the check at index 1, passes at index 0
    /// and loads MapSegment2; a count of 50 passes no check and keeps MapSegment1.
    /// </summary>
    void LoadMapBackgroundAndAddons()
    {
        int partCurr = 1;
        int levelCurr = GetLastPlayedLevel() ;
        for (int x = GameSettings.mapLevelParts.Count - 1; x >= 0; x--)
        {
            if (levelCurr >= GameSettings.mapLevelParts[x])
            {
                partCurr = x + 2;
                break;
            }
        }

        GameObject MapSegment = Instantiate(Resources.Load<GameObject>("MapParts/Segments/MapSegment" + partCurr));
        SetMapSegment(MapSegment);
    }

    /// <summary>
    /// Takes an already instantiated segment object, not a prefab, and parents it first under
    /// backgroundRoot so that it draws behind the other map content.
    /// </summary>
    public void SetMapSegment(GameObject mapSegmentPrefab)
    {
        currentMapSegment = mapSegmentPrefab.GetComponent<MapSegment>();
        currentMapSegment.transform.SetParent(backgroundRoot.transform);
        currentMapSegment.transform.localScale = Vector3.one;
        currentMapSegment.transform.localPosition = Vector3.zero;
        currentMapSegment.transform.SetAsFirstSibling();

        currentMapSegment.currentSegmentNumber = GetCurrentMapPart();
        currentMapSegment.LoadSegment();

        // Sized to all levels so that level numbers index it directly; only the segment's range is
        // copied in, starting at firstLevelInSegment.
        buttonsMap = new Button[MetaData.GetNumberOfAllLevels()];

        for(int i = 0; i < currentMapSegment.buttonsMap.Length; i++)
        {
            buttonsMap[currentMapSegment.firstLevelInSegment + i] = currentMapSegment.buttonsMap[i];
        }
    }

    void EnableMapSwithcButtons()
    {
        currentMapSegment.EnableMapSwithcButtons();
    }

    /// <summary>
    /// Positions the avatar over the button of the next level to play. The number of scored levels
    /// equals that next level's 0-based button index.
    /// </summary>
    void SetPlayerBoxToCurrentLevel()
    {
        int lastPlayedLevel = myUser.LevelsScores.Count;
        // On the final segment one extra count is allowed, because a player who has finished every
        // level has a score count equal to the level total.
        int levelCheck = (currentMapSegment.lastLevelInSegment + 1 == MetaData.GetNumberOfAllLevels()) ? 1 : 0;
        // Progress beyond this segment leaves the avatar where it is and skips the profile
        // picture.
        if (lastPlayedLevel > currentMapSegment.lastLevelInSegment + levelCheck) {
            return;
        }

        // Normal case: the avatar targets the next unplayed level. With every level done or a gate
        // active, the else branch keeps it on the last played button.
        if (lastPlayedLevel < MetaData.GetNumberOfAllLevels() && !myUser.IsSomeGateActivated())
        {
            GameObject playerBoxTargetBtn = buttonsMap[lastPlayedLevel].gameObject;
            // The avatar sits 4 units left of and 115 units above the target button; friend
            // avatars use the same offsets.
            float xNew = playerBoxTargetBtn.transform.localPosition.x - 4.0f;
            float yNew = playerBoxTargetBtn.transform.localPosition.y + 115.0f;

            // For the move animation the avatar starts over the previous level's button and
            // PlayerAvatar moves it to the new one; the blocker popup holds off input in the
            // meantime.
            if (playMovingPlayerAnimation)
            {
                GameObject playerBoxSourceBtn = buttonsMap[lastPlayedLevel - 1].gameObject;
                float xOld = playerBoxSourceBtn.transform.localPosition.x;
                float yOld = playerBoxSourceBtn.transform.localPosition.y;

                playerBox.transform.localPosition = new Vector3(xOld - 4.0f, yOld + 115.0f);
                playerBox.GetComponent<PlayerAvatar>().endPosition = new Vector3(xNew, yNew);
                playerBox.GetComponent<PlayerAvatar>().startPositon = playerBox.transform.localPosition;
                playerBox.GetComponent<PlayerAvatar>().playerBoxMoving = true;

                SingletonePopupMain.Instance.ShowBlockerPopup();
            }
            else
            {
                playerBox.transform.localPosition = new Vector3(xNew, yNew);
            }

        }
        else
        {
            GameObject playerBoxTargetBtn = buttonsMap[lastPlayedLevel - 1].gameObject;
            float xNew = playerBoxTargetBtn.transform.localPosition.x - 4.0f;
            float yNew = playerBoxTargetBtn.transform.localPosition.y + 115.0f;

            playerBox.transform.localPosition = new Vector3(xNew, yNew);
        }

        SetUserImageInPlayerBox();
    }

    /// <summary>
    /// Refreshes the gold and lives HUD, skins the segment's buttons as boss or normal, unlocks
    /// every level up to and including the next unplayed one, and shows earned stars and purple
    /// stars.
    /// </summary>
    public void EnableLevelsForCurrentUser()
    {
        int countOfReceivedStars = 0;
        Dictionary<int, int> levelsScores = myUser.LevelsScores;

        goldsTxt.text = myUser.Gold.ToString();
        lifesTxt.text = myUser.GetUserLives().ToString();
        // Maps the life count from 0 to 5 onto a fill of 0 to 1, so 3 lives fill the heart to 0.6.
        livesHeart.fillAmount = Util.ReMapValue(myUser.GetUserLives(), 0, 5, 0, 1);

        for (int i = currentMapSegment.firstLevelInSegment; i <= currentMapSegment.lastLevelInSegment; i++)
        {
            if (MetaData.allLevels[i].bossLevel)
            {
                buttonsMap[i].gameObject.GetComponent<Image>().sprite = mapIconsButtons[3];

                SpriteState ss = new SpriteState();
                ss.pressedSprite = mapIconsButtons[4];
                ss.disabledSprite = mapIconsButtons[5];

                buttonsMap[i].spriteState = ss;
            }
            else
            {
                buttonsMap[i].gameObject.GetComponent<Image>().sprite = mapIconsButtons[0];

                SpriteState ss = new SpriteState();
                ss.pressedSprite = mapIconsButtons[1];
                ss.disabledSprite = mapIconsButtons[2];

                buttonsMap[i].spriteState = ss;
            }
        }

        // With no scores yet, only the first level button is unlocked.
        if (levelsScores.Count == 0)
        {
            buttonsMap[0].interactable = true;
        }
        else
        {
            // LevelsScores is keyed by 1-based level number, so button i reads levelsScores[i +
            // 1]. The loop runs to Count inclusive so that the next unplayed level is unlocked
            // too.
            for (int i = currentMapSegment.firstLevelInSegment; i < levelsScores.Count + 1; i++)
            {
                if (i > currentMapSegment.lastLevelInSegment)
                {
                    break;
                }

                if (i == MetaData.GetNumberOfAllLevels())
                {
                    break;
                }

                Button levelButton = buttonsMap[i];
                levelButton.interactable = true;

                // The next unplayed level is unlocked but has no score, so it gets no stars.
                if (i == levelsScores.Count)
                {
                    break;
                }

                // Stars are shown in order and stop at the first threshold the score misses. With
                // scoreStars {1000, 2000, 3000} and a score of 2500, children 0 and 1 are enabled
                // and two stars are counted.
                for (int j = 0; j < 3; j++)
                {
                    if (levelsScores[i + 1] >= MetaData.allLevels[i].scoreStars[j])
                    {
                        levelButton
                            .gameObject
                            .transform.GetChild(j)
                            .transform.GetComponent<Image>().enabled = true;

                        countOfReceivedStars++;
                    }
                    else
                    {
                        break;
                    }
                }

                if (MetaData.allLevels[i].levelType == (int)MetaData.LEVEL_TYPE.ONLY_RECOVERING_MARBLES)
                {
                    // LevelPurpleStar holds 1-based level numbers, hence the i + 1.
                    if (myUser.LevelPurpleStar.Contains(i+1))
                    {
                        buttonsMap[i].transform.GetChild(3).GetChild(1).gameObject.SetActive(true);

                        if (purpleStarAnimLevel != -1 && purpleStarAnimLevel == i + 1)
                        {
                            buttonsMap[i].transform.GetChild(3).GetComponent<Animator>().enabled = true;
                            purpleStarAnimLevel = -1;
                        }
                    }
                }
            }
        }

        // Only the stars of levels inside the loaded segment are counted here.
        SingletoneAchievements.gsInstance.TriggerStarsAch(countOfReceivedStars);
    }

    public void SetTreasuresOnMap()
    {
        currentMapSegment.SetTreasureChests();
    }

    public void SetQuestionMarksOnMap()
    {
        currentMapSegment.SetQuestionMarks();
    }

    public void SetFbButtons()
    {
        CheckFbLogin();
    }

    public void StartEverySecondCoroutine()
    {
        StartCoroutine(CheckEverySecond());
    }

    public void StartGateUnlockCoroutine()
    {
        // Polling starts only while a gate blocks progress; the friends who sent keys are shown on
        // the gate first.
        if (myUser.IsSomeGateActivated())
        {
            SetImagesInGate(myUser.LevelsScores.Count);
            checkingGateTime = CheckGateUnlockingConditions();
            StartCoroutine(checkingGateTime);
        }
    }

    //bootser chests
    public void EndTreasureChests()
    {
        // Each chest object is deactivated and then destroyed, after which the sidebar entry is
        // removed and the user data saved.
        foreach (var chest in chests)
        {
            chest.SetActive(false);
            Destroy(chest);
        }

        SidebarDisableTreasureChests();

        SaveLoadData.Instance.SaveUserDataInstance("Treasure Chest Completed!", true);
    }

    /// <summary>
    /// Shows the unread message count. isMessageRead is set once the messages popup is opened, so
    /// the indicator stays hidden for the rest of the process.
    /// </summary>
    public void SetMessagesIndicator()
    {
        if (isMessageRead)
        {
            return;
        }

        if (myUser.ListOfReceivedMessages != null)
        {
            if (myUser.ListOfReceivedMessages.Count != 0)
            {
                int visibleMessages = 0;

                for (int i = 0; i < myUser.ListOfReceivedMessages.Count; i++)
                {
                    // Messages of type gateKeyAccepted are not counted; SetImagesInGate uses them
                    // to put the senders' pictures on the gate.
                    if (myUser.ListOfReceivedMessages[i].messageType != "gateKeyAccepted")
                    {
                        visibleMessages++;
                    }
                }

                if (visibleMessages != 0)
                {
                    messageIndicator.SetActive(true);
                    messageCounterTxt.text = visibleMessages.ToString();
                }
            }
            else
            {
                messageIndicator.SetActive(false);
            }
        }
        else
        {
            messageIndicator.SetActive(false);
        }

    }

    /// <summary>
    /// Counts consecutive days of play, up to a cap of 15. Whole days are taken by truncation: 1.9
    /// days since the saved date adds one, 0.5 days does nothing, and 2.3 days restarts the streak
    /// at 1.
    /// </summary>
    public void CheckEntranceDaysInRow()
    {
        if (myUser.DaysPlayedRowCounter >= 15)
        {
            return;
        }

        TimeSpan difference;
        DateTime currentTime = DateTime.Now;
        // The date is stored with DateTime.ToString and read back with Convert.ToDateTime, so both
        // depend on the current culture.
        DateTime savedTime = Convert.ToDateTime(myUser.DaysPlayedRowLastDate);

        difference = (currentTime - savedTime);

        int resultOfDays = (int)difference.TotalDays;

        if (resultOfDays == 1)
        {
            myUser.DaysPlayedRowLastDate = currentTime.ToString();
            myUser.DaysPlayedRowCounter += 1;
            SaveLoadData.Instance.SaveUserDataInstance("CheckEntranceDaysInRow", true);
        }
        else if (resultOfDays > 1)
        {
            myUser.DaysPlayedRowLastDate = currentTime.ToString();
            myUser.DaysPlayedRowCounter = 1;
            SaveLoadData.Instance.SaveUserDataInstance("CheckEntranceDaysInRow", true);
        }
    }

    /// <summary>
    /// Builds the queue only once per process, in the priority order below, and starts draining it
    /// straight away.
    /// </summary>
    public void FirstEntering()
    {
        if (firstEnteringCheckPopups == null)
        {
            firstEnteringCheckPopups = new Queue<CheckPopup>();

            firstEnteringCheckPopups.Enqueue(CheckWelcomePopup);
            firstEnteringCheckPopups.Enqueue(CheckPiggyPopup);
            firstEnteringCheckPopups.Enqueue(CheckDeepLinkPopups);
            firstEnteringCheckPopups.Enqueue(CheckSuperSale);
            firstEnteringCheckPopups.Enqueue(CheckMessages);
            firstEnteringCheckPopups.Enqueue(CheckWheelOfFortune); 
            firstEnteringCheckPopups.Enqueue(CheckTreasureChests);
            firstEnteringCheckPopups.Enqueue(CheckArena);
            firstEnteringCheckPopups.Enqueue(CheckCustomReward);
            firstEnteringCheckPopups.Enqueue(CheckFirstInfinityLives);
            firstEnteringCheckPopups.Enqueue(CheckInviteFriendsPopup);

            CheckFirstEnteringPopups();
        }
    }

    /// <summary>
    /// Skipped while the player avatar animates. An ended set, a NEW set that gets activated here,
    /// or an opened chest in any non-inactive set ends the check with true.
    /// </summary>
    public bool CheckTreasureChests()
    {
        if (!playMovingPlayerAnimation)
        {
            if (Treasures.CheckTreasuresEnd())
            {
                return true;
            }

            if (myUser.TreasureChests.state == TreasureChests.State.NEW)
            {
                ActivateTreasureChests();
                return true;
            }
            if (myUser.TreasureChests.state != TreasureChests.State.INACTIVE)
            {
                if (Treasures.CheckTreasuresOppened())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Does nothing after the chest event's end date. An ACTIVE set places its chests and enables
    /// the sidebar button unless CheckSkippedChests reports true; a COUNTDOWN set only enables the
    /// sidebar button.
    /// </summary>
    void SetTreasureChests()
    {
        DateTime currentTime = DateTime.Now;
        DateTime endDate = myUser.TreasureChests.endDate;

        if (endDate <= currentTime)
        {
            return;
        }

        if (myUser.TreasureChests.state == TreasureChests.State.ACTIVE)
        {
            if (Treasures.CheckSkippedChests())
            {
                return;
            }

            Treasures.SetTreasureChests(false);
            SidebarEnableTreasureChests();
        }
        else if (myUser.TreasureChests.state == TreasureChests.State.COUNTDOWN)
        {
            SidebarEnableTreasureChests();
        }
    }

    /// <summary>
    /// Like CheckTreasureChests: skipped during the avatar animation, true when the arena has ended
    /// or when a READY arena has just been activated.
    /// </summary>
    public bool CheckArena()
    {
        if (!playMovingPlayerAnimation)
        {
            if (Arena.CheckArenaEnd())
            {
                return true;
            }
            if (myUser.arena.State == Arena.ArenaState.READY)
            {
                ActivateArena();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Places each chest from the map instance's chests array into chestsRoot at its fixed
    /// coordinate. Opened chests switch from child 0 to child 1.
    /// </summary>
    public void CreateChests()
    {
        for (int i = 0; i < Treasures.numberOfChests; i++)
        {
            var choesttemp = _instance.chests[i];
            if (myUser.TreasureChests.chests[i].opened)
            {
                choesttemp.transform.GetChild(0).gameObject.SetActive(false);
                choesttemp.transform.GetChild(1).gameObject.SetActive(true);
            }
            choesttemp.transform.SetParent(_instance.chestsRoot.transform);
            choesttemp.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            choesttemp.transform.localPosition = Treasures.chestCoordinates[i];

            StartCoroutine(CreateChestsCoroutine(choesttemp));
        }
    }

    /// <summary>
    /// A random delay of 0 to 1 second staggers the idle animations of the chests.
    /// </summary>
    public IEnumerator CreateChestsCoroutine(GameObject chest)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 1f));
        chest.transform.GetChild(0).GetComponent<Animator>().Play("IdleTreasureChestMapAnimation");
    }

    public void ActivateTreasureChests()
    {
        Treasures.ActivateTreasures();
    }

    public void ActivateArena()
    {
        Arena.ActivateArena();
    }

    /// <summary>
    /// Deep-link flags are tried in a fixed priority, and each is cleared before its popup opens so
    /// that the link is acted on only once. The super sale and special offer branches also set the
    /// map's own flags so that the other checks do not open them again.
    /// </summary>
    bool CheckDeepLinkPopups()
    {
        if (DeepLinksController.LinkPartShopShow)
        {
            DeepLinksController.LinkPartShopShow = false;
            SingletonePopupMain.Instance.ShowShopPopupNew();
            return true;
        }
        else if (DeepLinksController.LinkPartLeaderboardShow)
        {
            DeepLinksController.LinkPartLeaderboardShow = false;
            SingletonePopupMain.Instance.ShowLeaderbordPopup();
            return true;
        }
        else if (DeepLinksController.LinkPartSuperSaleShow)
        {
            DeepLinksController.LinkPartSuperSaleShow = false;
            isPopupSuperSaleShowed = true;
            SingletonePopupMain.Instance.ShowSuperSalePopup();
            return true;
        }
        else if (DeepLinksController.LinkPartSpecialOfferShow)
        {
            DeepLinksController.LinkPartSpecialOfferShow = false;
            showingSpecialOfferPopup = true;
            SingletonePopupMain.Instance.ShowSpecialOfferPopup();
            return true;
        }
        else if (DeepLinksController.LinkPartInfoPopupShow == 2)
        {
            DeepLinksController.LinkPartInfoPopupShow = 0;
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("oops"), Language.Get("already_claimed"), 50);
            return true;
        }
        else if (DeepLinksController.LinkPartInfoPopupShow == 3)
        {
            DeepLinksController.LinkPartInfoPopupShow = 0;
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("oops"), Language.Get("no_more_gifts_available"), 50);
            return true;
        }
        else if (DeepLinksController.RewardPopupShow)
        {
            DeepLinksController.RewardPopupShow = false;
            // The reward's amount and type are copied onto the user before the popup opens.
            myUser.CustomRewardAmountToGive = DeepLinksController.RewardAmount;
            myUser.CustomRewardPriceType = DeepLinksController.RewardType;
            SingletonePopupMain.Instance.ShowCustomRewardPopup();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Dequeues and runs checks until one shows a popup. Dequeued checks are gone, so a later call
    /// continues with the rest, and once the queue is empty it stays empty.
    /// </summary>
    public void CheckFirstEnteringPopups()
    {
        while (firstEnteringCheckPopups != null && firstEnteringCheckPopups.Count != 0)
        {
            if (firstEnteringCheckPopups.Dequeue()())
            {
                return;
            }
        }
    }

    void CheckLastLevelPassed()
    {
        // One-shot: the flag is cleared as soon as the popup opens.
        if (isLastLevelPassed)
        {
            isLastLevelPassed = false;
            SingletonePopupMain.Instance.ShowWokaMasterPopup(Language.Get("woka_master_heading"), Language.Get("woka_master_description"), 40);
        }
    }

    void CheckShowMoreLivesOrSpecialOfferPopup()
    {
        // The more-lives popup takes precedence over the special offer.
        if (showingMoreLivesPopup)
        {
            SingletonePopupMain.Instance.ShowMoreLivesPopup("Pop_lvlFailed");
        }
        else if (showingMoreLivesPopup && showingSpecialOfferPopup)
        {
            SingletonePopupMain.Instance.ShowMoreLivesPopup("Pop_lvlFailed");
        }
        else if (showingSpecialOfferPopup)
        {
            SingletonePopupMain.Instance.ShowSpecialOfferPopup();
        }
    }

    void CheckLeaderboardAnim()
    {
    }

    public void CheckGatePopupShowingAutomatic()
    {
        if (isPopupGateShowing)
        {
            SingletonePopupMain.Instance.ShowUnlockGatePopup();
        }
    }

    /// <summary>
    /// Sizes the scroll container to the segment's maximum x. From the first part boundary on, it
    /// narrows the width to max minus min and shifts the children left by min, so the segment's own
    /// x range starts at 0. It then scrolls to the avatar or to the level button.
    /// </summary>
    void SetMapBackground()
    {
        int test = GetLastPlayedLevel();

        mapScrollContainer.transform.GetComponent<RectTransform>()
            .SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, currentMapSegment.GetComponent<MapSegment>().mapXCoordinateMax);

        for (int i = GameSettings.mapLevelParts.Count - 1; i >= 0; i--)
        {
            if (test >= GameSettings.mapLevelParts[i])
            {
                mapScrollContainer.GetComponent<RectTransform>()
                    .SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, currentMapSegment.GetComponent<MapSegment>().mapXCoordinateMax - currentMapSegment.GetComponent<MapSegment>().mapXCoordinateMin);

                SetBackgroundChildsPos();

                break;
            }
        }
        try
        {
            // While the avatar animates, or when the level has no button in this segment, the
            // scroll follows the avatar's position.
            if (playMovingPlayerAnimation || buttonsMap[test] == null)
            {
                float xCoordinate = playerBox.transform.localPosition.x;
                
                SetMapBkgXPosition(xCoordinate);
            }
            else
            {
                float xCoordinate = buttonsMap[test].gameObject.transform.localPosition.x;
                
                SetMapBkgXPosition(xCoordinate);
            }
        }
        catch
        {
            
        }
    }

    void SetPurpleStars()
    {
        for (int i = 0; i < MetaData.GetNumberOfAllLevels(); i++)
        {
            if (buttonsMap[i] == null)
            {
                continue;
            }

            if (MetaData.allLevels[i].levelType == (int)MetaData.LEVEL_TYPE.ONLY_RECOVERING_MARBLES)
            {
                GameObject purpleStar = Instantiate(prefabPurpleStar);

                purpleStar.transform.SetParent(buttonsMap[i].transform);

                purpleStar.transform.SetSiblingIndex(3);

                purpleStar.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                purpleStar.transform.localPosition = new Vector3(35, -25, 0);
            }
        }
    }

    /// <summary>
    /// Fills the cached static from the score count on first use. A count equal to the level total,
    /// or an active gate, is lowered by one so that it names the last reachable button; for
    /// example, all 300 of 300 levels done gives 299.
    /// </summary>
    public static int GetLastPlayedLevel()
    {
        if (lastPlayedLevel == -1)
        {
            lastPlayedLevel = myUser.LevelsScores.Count;
        }
        int lastLevel = Map.lastPlayedLevel;

        if (lastLevel == MetaData.GetNumberOfAllLevels() || myUser.IsSomeGateActivated())
        {
            lastLevel--;
        }

        return lastLevel;
    }

    /// <summary>
    /// Shown once per process and only while the sale is running, not during its countdown phase.
    /// </summary>
    bool CheckSuperSale()
    {
        if (myUser.userSuperSale.timeLeftInSeconds <= 0)
        {
            return false;
        }

        if (myUser.userSuperSale.countdown > 0)
        {
            return false;
        }

        if (isPopupSuperSaleShowed)
        {
            return false;
        }

        isPopupSuperSaleShowed = true;
        SingletonePopupMain.Instance.ShowSuperSalePopup();

        return true;
    }

    bool CheckWelcomePopup()
    {
        // IsNewUser is cleared even when the popup is skipped because the player already has
        // scores.
        if (myUser.IsNewUser)
        {
            myUser.IsNewUser = false;
            if (myUser.LevelsScores.Count == 0)
            {
                SingletonePopupMain.Instance.ShowWelcomePopup();
                return true;
            }
                return false;
        }

        return false;
    }

    bool CheckPiggyPopup()
    {
        // The piggy state and its button are refreshed on every call, whether or not the popup
        // opens.
        myUser.UpdatePiggyState();
        piggyBankButton.UpdateState();
        
        if (myUser.PiggyState == PiggyState.Ready)
        {
            SingletonePopupMain.Instance.ShowPiggyBankPopup();
            return true;
        }

        return false;
    }

    bool CheckGiftWoka()
    {
        if (myUser.userGiftCylevex.Count > 0)
        {
            SingletonePopupMain.Instance.ShowGiftWokaPopup();
            return true;
        }

        return false;
    }

    bool CheckMessages()
    {
        if (wokaMessageRecived && !isPopupWokaMessageShowed)
        {
            SingletonePopupMain.Instance.ShowWokaMessagePopup();
            isPopupWokaMessageShowed = true;
            return true;
        }

        return false;
    }

    public bool CheckDailyPrize()
    {
        return false;
    }

    public bool CheckWheelOfFortune()
    {
        // Needs both an available spin and enough played levels; the analytics flag true marks an
        // automatic opening, as against the button.
        if (myUser.wheelOfFortune.IsAvailable() && myUser.LevelsScores.Count >= GameSettings.wheelOfFortuneUnlockLevel)
        {
            SingletonePopupMain.Instance.ShowWheelOfFortunePopup();
            SingletoneAnalytics.Instance.FbEventWheelOfFortuneOpened(true);

            return true;
        }

        return false;
    }

    public bool CheckCustomReward()
    {
        if (showCustomRewardPopup)
        {
            SingletonePopupMain.Instance.ShowCustomRewardPopup();

            return true;
        }

        return false;
    }

    public bool CheckFirstInfinityLives()
    {
        return false;
    }

    /// <summary>
    /// Runs only on the first map entry and with internet. It returns true whenever that holds,
    /// even if nothing opens because the user is not logged in or has no friend to send lives to.
    /// </summary>
    public bool CheckInviteFriendsPopup()
    {
        if (!firstEnterInMap && Loading.CheckInternetConnectivity())
        {
            if (SingletoneFacebook.fbInstance.IsFbLoggedIn())
            {
                ShowSendLives(false, true, true, false, true);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Also called through the login delegate, so the Facebook-connected HUD can update after the
    /// map is already built.
    /// </summary>
    public void CheckFbLogin()
    {
        if (SingletoneFacebook.fbInstance.IsFbLoggedIn())
        {
            fbConnectedRoot.SetActive(true);
            SetUserImageInPlayerBox();
            SetUserNameInPlayerBox();
            SetFriendsAvatar();
        }
        else
        {
            fbConnectedRoot.SetActive(false);
        }
    }

    /// <summary>
    /// Runs for as long as the map object does; each tick regenerates lives and updates the sale
    /// banner.
    /// </summary>
    IEnumerator CheckEverySecond()
    {
        while (true)
        {
            CheckingTimeOfLives();
            CheckingSuperSale();
            
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Polls every 3 seconds while a gate is active. Server UTC time, not the device clock, is
    /// compared in CheckUnlockGateCallback, and the poll only goes out when internet is available.
    /// </summary>
    IEnumerator CheckGateUnlockingConditions()
    {
        while (true)
        {
            if (!myUser.IsSomeGateActivated())
            {
                // Ends the coroutine once the gate is no longer active.
                yield break;
            }

            if (Loading.CheckInternetConnectivity())
            {
                yield return SingletoneDBWebService.Instance.WSGetUTCTime(CheckUnlockGateCallback);
            }

            yield return new WaitForSeconds(3);
        }
    }

    /// <summary>
    /// The failure popup waits while the avatar animates, but the sidebar's arena button is removed
    /// in either case.
    /// </summary>
    public void EndArena()
    {
        if (!playMovingPlayerAnimation)
        {
            ShowArenaEndPopup();
        }

        SidebarDisableArenaButton();
    }

    public void ShowArenaEndPopup()
    {
        SingletonePopupMain.Instance.ShowArenaTreasuresPopup(ArenaTreasuresPopup.ArenaState.FAILED);
        SaveLoadData.Instance.SaveUserDataInstance("arena_fail", true);
    }

    /// <summary>
    /// Entry is blocked during the arena countdown. When its chests are INACTIVE, arena lives are
    /// reset and the entry is logged before the scene loads.
    /// </summary>
    public void GoToArena()
    {
        if (myUser.arena.State == Arena.ArenaState.COUNTDOWN)
        {
            return;
        }
        else if (myUser.arena.arenaChests.state == TreasureChests.State.INACTIVE)
        {
            ResetArenaLives();

            SingletoneAnalytics.Instance.EvFbArenaEntered();
        }

        LoadingScene.LoadScene("SceneArena");
    }

    /// <summary>
    /// The gate opens 259200 seconds (72 hours) after GateStartDate, measured against the server's
    /// UTC time. The remaining span is kept on the user, and once it reaches zero the poll stops,
    /// the gate unlocks, the popup shows and the data is saved.
    /// </summary>
    void CheckUnlockGateCallback(string utcDateTime)
    {
        if (!myUser.IsSomeGateActivated())
        {
            if (checkingGateTime != null)
            {
                StopCoroutine(checkingGateTime);
            }

            return;
        }

        DateTime todayDate = Convert.ToDateTime(utcDateTime);

        DateTime GateUnlockingDate = Convert.ToDateTime(myUser.GateStartDate).AddSeconds(259200);

        TimeSpan difference = GateUnlockingDate.Subtract(todayDate);

        myUser.gateUnlockDuration = difference;

        if (difference.TotalSeconds <= 0)
        {
            if (checkingGateTime != null)
            {
                StopCoroutine(checkingGateTime);
            }
            myUser.UnlockGate(-1);
            SingletonePopupMain.Instance.ShowUnlockGatePopup();
            SaveLoadData.Instance.SaveUserDataInstance("GateUnlockTime", false);

            // The gate's index is the position of the current level count in gateOnLevels.
            SingletoneAnalytics.Instance.EventGate(GameSettings.gateOnLevels.IndexOf(myUser.LevelsScores.Count), SingletoneAnalytics.EnumEventGateUnlock.Time);

        }
    }

    /// <summary>
    /// A goToNextButton with a single child has no gate overlay, so nothing happens. Otherwise the
    /// overlay at child 1 is hidden, the base image at child 0 is shown and the animator's active
    /// flag is set.
    /// </summary>
    public void HideGateOnCurrentGateButton(int currentLevel)
    {
        try
        {
            if ((bool)currentMapSegment.goToNextButton)
            {
                if (currentMapSegment.goToNextButton.transform.childCount == 1)
                {
                    return;
                }

                currentMapSegment.goToNextButton.transform.GetChild(1).gameObject.SetActive(false);
                currentMapSegment.goToNextButton.transform.GetChild(0).GetComponent<Image>().enabled = true;

                currentMapSegment.goToNextButton
                    .GetComponent<Animator>()
                    .SetBool("active", true);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Fills the gate's picture slots in message order: for each gateKeyAccepted message, the first
    /// friend whose FBID matches the sender gets the next slot under child 1, then child 1, then
    /// the slot index.
    /// </summary>
    public void SetImagesInGate(int currentLevel)
    {
        if ((bool)currentMapSegment.goToNextButton)
        {
            if (currentMapSegment.goToNextButton.transform.childCount == 1)
            {
                return;
            }

            #region Setting user's profile pictures:

            if (myUser.ListOfReceivedMessages != null)
            {
                int fbImageCounter = 0;

                for (int i = 0; i < myUser.ListOfReceivedMessages.Count; i++)
                {
                    if (myUser.ListOfReceivedMessages[i].messageType == "gateKeyAccepted")
                    {
                        foreach (var profilePic in myUser.ListFBUFrindsUsingApp)
                        {
                            if (profilePic.FBID == myUser.ListOfReceivedMessages[i].messageSender)
                            {
                                currentMapSegment.goToNextButton.transform
                                .GetChild(1)
                                .GetChild(1)
                                .GetChild(fbImageCounter)
                                .GetChild(0).GetComponent<Image>().sprite = profilePic.ProfilePictureSprite;

                                fbImageCounter++;
                                break;
                            }
                        }
                    }
                }
            }

            #endregion

        }
    }

    /// <summary>
    /// Part numbers start at 1: part x + 2 is chosen for the highest index x whose boundary the
    /// level reaches. If mapLevelParts were {100, 200}, level 250 gives part 3, level 150 part 2
    /// and level 50 part 1. A level of 0 means use GetLastPlayedLevel.
    /// </summary>
    public int GetCurrentMapPart(int level = 0)
    {
        int partCurr = 1;
        int levelCurr = 0;

        if (level == 0)
        {
            levelCurr = GetLastPlayedLevel();
        }
        else
        {
            levelCurr = level;
        }

        for (int x = GameSettings.mapLevelParts.Count - 1; x >= 0; x--)
        {
            if (levelCurr >= GameSettings.mapLevelParts[x])
            {
                partCurr = x + 2;
                break;
            }
        }
        return partCurr;
    }

    /// <summary>
    /// Infinite lives replace the counter with a time-left text and return early. Otherwise one
    /// life is added for every full 1800 seconds since Last5LivesTime while below 5, and the
    /// countdown to the next life is shown.
    /// </summary>
    public void CheckingTimeOfLives()
    {
        bool livesAdded = false;

        if (myUser.InfinityLivesPlayON())
        {
            buyLivesButton.interactable = false;
            timeLifeTxt.text = myUser.InfinityLivesTimeLeft();
            lifesTxt.text = "";
            livesHeart.fillAmount = 1;
            lifesInfinity.SetActive(true);
            return;
        }
        // Round-tripping Now through a string drops sub-second precision, so it is parsed the same
        // way as the saved string.
        var currentDate = DateTime.Parse(DateTime.Now.ToString());
        var savedDate = DateTime.Parse(myUser.Last5LivesTime);

        var difference = currentDate.Subtract(savedDate);

        var result = difference.TotalSeconds;

        if (result > 1800 && myUser.GetUserLives() < 5)
        {
            // Last5LivesTime moves forward by 1800 seconds per life added, so any remainder
            // carries over to the next tick. At 4000 seconds elapsed with 3 lives, two lives are
            // added and 400 seconds remain.
            while (result > 1800)
            {
                result -= 1800;
                if (myUser.GetUserLives() < 5)
                {
                    myUser.Last5LivesTime = DateTime.Parse(myUser.Last5LivesTime).AddSeconds(1800).ToString();
                    myUser.AddUserLives(SingletoneAnalytics.EnumEventLifeGet.Time, 1);
                    livesAdded = true;
                }
                else
                {
                    break;
                }
            }
            showingMoreLivesPopup = false;
        }

        if (myUser.GetUserLives() < 5)
        {
            // The remainder modulo 1800 is taken again from the original difference, which is
            // unchanged by the lives added above. At 2000 seconds elapsed with 3 lives, a life is
            // added, the remainder is 200, the timer shows 26:40 (1600 seconds) and
            // livesNotificationTime becomes 1600 + 1800 * (4 - 4) = 1600.
            result = difference.TotalSeconds;
            while (result > 1800)
            {
                result -= 1800;
            }

            result = 1800 - result;

            TimeSpan timespan = TimeSpan.FromSeconds(result);

            // A DateTime built from the span's ticks lets the mm:ss format print minutes and
            // seconds.
            timeLifeTxt.text = (new DateTime(timespan.Ticks)).ToString("mm:ss");

            livesNotificationTime = result + 1800 * (4 - myUser.GetUserLives());
        }
        else
        {
            timeLifeTxt.text = Language.Get("lives_full");
            livesNotificationTime = 0;
        }
        // The buy-lives button only works at zero lives.
        if (myUser.GetUserLives() == 0)
        {
            buyLivesButton.interactable = true;
        }
        else
        {
            buyLivesButton.interactable = false;
        }

        lifesTxt.text = myUser.GetUserLives().ToString();
        livesHeart.fillAmount = Util.ReMapValue(myUser.GetUserLives(), 0, 5, 0, 1);
        lifesInfinity.SetActive(false);

        // Saves only when lives were actually regenerated on this tick.
        if (livesAdded)
        {
            SaveLoadData.Instance.SaveUserDataInstance("LifeAddedOnStart", false);
        }
    }

    public void CheckingGolds()
    {
    }

    /// <summary>
    /// The banner is hidden only when both the sale time and the countdown have run out; otherwise
    /// the timer text updates each second.
    /// </summary>
    public void CheckingSuperSale()
    {
        if (myUser.userSuperSale.timeLeftInSeconds <= 0 && myUser.userSuperSale.countdown <= 0)
        {
            superSaleRoot.SetActive(false);
        }
        else
        {
            superSaleRoot.SetActive(true);
            SuperSaleCounter();
        }
    }

    /// <summary>
    /// Counts down to the end of the countdown phase (timeOfUpdate plus countdown minutes) or to
    /// the end of the sale (timeOfUpdate plus timeLeftInSeconds). The format narrows with time
    /// left: 90000 seconds shows days and hours, 3000 seconds shows minutes and seconds.
    /// </summary>
    void SuperSaleCounter()
    {
        DateTime currentTime = DateTime.Now;
        TimeSpan difference;

        if (myUser.userSuperSale.countdown > 0)
        {
            DateTime timeWhenUpdate = Convert.ToDateTime(myUser.userSuperSale.timeOfUpdate).AddMinutes((double)myUser.userSuperSale.countdown);

            difference = timeWhenUpdate.Subtract(currentTime);
        }
        else
        {
            DateTime timeWhenUpdate = Convert.ToDateTime(myUser.userSuperSale.timeOfUpdate).AddSeconds((double)myUser.userSuperSale.timeLeftInSeconds);

            difference = timeWhenUpdate.Subtract(currentTime);
        }

        double result = difference.TotalSeconds;

        if (result > 60 * 60 * 24)
        {
            superSaleTime.text = difference.Days + Language.Get("date_format_day") + " : " + difference.Hours + Language.Get("date_format_hour");
        }
        else if (result >= 60 * 60 && result <= 60 * 60 * 24)
        {
            superSaleTime.text = difference.Hours + Language.Get("date_format_hour") + " : " + difference.Minutes + Language.Get("date_format_minute");
        }
        else if (result >= 60 && result <= 60 * 60)
        {
            superSaleTime.text = difference.Minutes + Language.Get("date_format_minute") + " : " + difference.Seconds + Language.Get("date_format_secunde");
        }
        else if (result >= 0 && result <= 60)
        {
            superSaleTime.text = difference.Seconds + Language.Get("date_format_secunde");
        }
        else if (myUser.userSuperSale.countdown > 0)
        {
            myUser.userSuperSale.countdown = 0;
            double timeLeftInSeconds = (myUser.userSuperSale.endDate - Convert.ToDateTime(myUser.userSuperSale.timeOfUpdate)).TotalSeconds;

            myUser.userSuperSale.timeLeftInSeconds = Convert.ToInt32(timeLeftInSeconds);
            superSaleText.text = Language.Get("super_sale");
        }
        else
        {
            superSaleRoot.SetActive(false);
            myUser.ResetSuperSale();
            superSaleTime.text = difference.Seconds + Language.Get("date_format_secunde");
        }
    }

    /// <summary>
    /// At zero lives the more-lives popup opens instead of the level popup; the selection is logged
    /// either way.
    /// </summary>
    public void LoadLevel(int level)
    {
        if (myUser.GetUserLives() == 0)
        {
            SingletonePopupMain.Instance.ShowMoreLivesPopup("SelectLevel");
        }
        else
        {
            SingletonePopupMain.Instance.ShowLevelPlayPopup(level, "SelectLevel");
        }
        SingletoneAnalytics.Instance.EvFbSelectLevel();
    }

    void SetUserNameInPlayerBox()
    {
        playerBox.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = myUser.FBName;
    }

    void SetUserImageInPlayerBox()
    {
        playerBox.transform.GetChild(0).GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = myUser.FBProfileImage;
    }

    /// <summary>
    /// Places a friend avatar at each friend's next level within this segment, named FrinedAvatar
    /// plus FBID so that GameObject.Find can tell whether it already exists when the loaded-friends
    /// delegate calls this again.
    /// </summary>
    public void SetFriendsAvatar()
    {
        // On the final segment one extra count is allowed, as in SetPlayerBoxToCurrentLevel, for
        // friends who have finished every level.
        int levelCheckA = (currentMapSegment.lastLevelInSegment + 1 == MetaData.GetNumberOfAllLevels()) ? 1 : 0;

        for (int i = 0; i < myUser.ListFBUFrindsUsingApp.Count; i++)
        {
            int levelCurr = myUser.ListFBUFrindsUsingApp[i].LevelsScores.Count;

            if (levelCurr > currentMapSegment.lastLevelInSegment + levelCheckA || levelCurr < currentMapSegment.firstLevelInSegment)
            {
                continue;
            }

            bool IsThereAlreadyAvatar = false;

            if (levelCurr > MetaData.GetNumberOfAllLevels())
            {
                IsThereAlreadyAvatar = true;
            }
            else
            {
                if (GameObject.Find("FrinedAvatar" + myUser.ListFBUFrindsUsingApp[i].FBID))
                {
                    IsThereAlreadyAvatar = true;
                }
            }

            if (!IsThereAlreadyAvatar)
            {
                int levelAvatar = 0, currentCheck = 0;

                // Counts earlier friends in the list at the same level; levelAvatar ends as the
                // last of them. With friends A, B and C all at level 40, A gets currentCheck 0, B
                // gets 1 and C gets 2.
                for (int n = 0; n < myUser.ListFBUFrindsUsingApp.Count; n++)
                {
                    if (i == n)
                    {
                        break;
                    }
                    if (myUser.ListFBUFrindsUsingApp[n].LevelsScores.Count == levelCurr)
                    {
                        levelAvatar = n;
                        currentCheck++;
                    }
                }

                float xOffset, yOffset;

                // A friend who has finished every level is placed on the last button, since no
                // next-level button exists.
                if (levelCurr < MetaData.GetNumberOfAllLevels())
                {
                    xOffset = buttonsMap[levelCurr].transform.localPosition.x - 4.0f;
                    yOffset = buttonsMap[levelCurr].transform.localPosition.y + 115.0f;
                }
                else
                {
                    xOffset = buttonsMap[levelCurr - 1].transform.localPosition.x - 4.0f;
                    yOffset = buttonsMap[levelCurr - 1].transform.localPosition.y + 115.0f;
                }

                switch (currentCheck)
                {
                    case 0:
                        GameObject friendAvatarObj = Instantiate(prefabFriendAvatar);

                        friendAvatarObj.name = "FrinedAvatar" + myUser.ListFBUFrindsUsingApp[i].FBID;
                        friendAvatarObj.transform.SetParent(friendAvatarRoot);

                        friendAvatarObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        friendAvatarObj.transform.localPosition = new Vector3(xOffset, yOffset);

                        friendAvatarObj.transform.GetChild(0)
                            .GetChild(0).GetComponent<Image>().sprite = myUser.ListFBUFrindsUsingApp[i].ProfilePictureSprite;
                        break;
                    // A second friend on the same level is placed normally and the earlier avatar
                    // is moved by 28 units on both axes so that both stay visible; from the third
                    // friend on, no avatar is created.
                    case 1:
                        GameObject friendAvatarCurr = Instantiate(prefabFriendAvatar);

                        friendAvatarCurr.name = "FrinedAvatar" + myUser.ListFBUFrindsUsingApp[i].FBID;
                        friendAvatarCurr.transform.SetParent(friendAvatarRoot);

                        friendAvatarCurr.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        friendAvatarCurr.transform.localPosition = new Vector3(xOffset, yOffset);

                        friendAvatarCurr.transform.GetChild(0)
                            .GetChild(0).GetComponent<Image>().sprite = myUser.ListFBUFrindsUsingApp[i].ProfilePictureSprite;

                        GameObject friendAvatarLevelAvatar = GameObject.Find("FrinedAvatar" + myUser.ListFBUFrindsUsingApp[levelAvatar].FBID);

                        friendAvatarLevelAvatar.transform.localPosition += new Vector3(28f, 28f);
                        
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Shifts every child of the scroll container left by the segment's minimum x, so that the
    /// segment's content lines up with the narrowed container.
    /// </summary>
    void SetBackgroundChildsPos()
    {
        foreach (Transform currentChild in mapScrollContainer.transform)
        {
            currentChild.transform.localPosition = new Vector3(-1f * GetMapDifferenceByLevel(GetLastPlayedLevel()), currentChild.transform.localPosition.y);
        }
    }

    /// <summary>
    /// Returns the segment's mapXCoordinateMin once the level reaches any entry of mapLevelParts,
    /// and 0 otherwise, so the first part is never shifted.
    /// </summary>
    float GetMapDifferenceByLevel(int levelNum)
    {
        float toSub = 0;
        for (int i = GameSettings.mapLevelParts.Count - 1; i >= 0; i--)
        {
            if (levelNum >= GameSettings.mapLevelParts[i])
            {
                toSub = currentMapSegment.GetComponent<MapSegment>().mapXCoordinateMin;
                break;
            }
        }
        return toSub;
    }

    /// <summary>
    /// Scrolls so that the given x sits near the screen centre, clamped at the right end, and
    /// leaves the container as it is when x lies within the first half screen. With a screen 1000
    /// wide and a container 5000 wide, x 2000 moves the container to -1987 and x 4800 moves it to
    /// -4500.
    /// </summary>
    public void SetMapBkgXPosition(float xCordinate)
    {
        float currentCoordinates = xCordinate - GetMapDifferenceByLevel(GetLastPlayedLevel());
        float screenWidth = scrolViewPosition.GetComponent<RectTransform>().rect.width;
        Vector3 zeroPos = new Vector3(-(screenWidth / 2), mapScrollContainer.transform.localPosition.y, 0);

        if (currentCoordinates > screenWidth / 2)
        {
            float maxWidth;
            if (currentCoordinates < mapScrollContainer.GetComponent<RectTransform>().rect.width - screenWidth / 2)
            {
                maxWidth = (currentCoordinates - 13) - screenWidth / 2;
            }
            else
            {
                maxWidth = mapScrollContainer.GetComponent<RectTransform>().rect.width - screenWidth;
            }

            Vector3 moveBy = new Vector3(maxWidth, 0, 0);
            mapScrollContainer.transform.localPosition = zeroPos - moveBy;
        }
    }

    /// <summary>
    /// Launches one coin animation per gold, capped at 7 animations.
    /// </summary>
    public void CreateFlyingCoins(int goldAdded)
    {
        int numOfCoins = goldAdded;
        if (numOfCoins > 7)
            numOfCoins = 7;

        object[] parms = new object[2] { goldAdded, numOfCoins };

        for (int i = 0; i < numOfCoins; i++)
        {
            StartCoroutine(CreateFlyingCoinsAnim(parms));
        }
    }

    /// <summary>
    /// Each coin waits a random 0.1 to 1 second, spawns, then after 3 seconds raises the displayed
    /// gold by its share, with the displayed value capped at the real total. For 21 gold, each of
    /// the 7 coins adds 3.
    /// </summary>
    IEnumerator CreateFlyingCoinsAnim(object[] parms)
    {
        int goldAdded = Convert.ToInt32(parms[0]);
        int numOfCoins = Convert.ToInt32(parms[1]);

        yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 1f));
        GameObject flyCoinObj = Instantiate(flyCoin);
        yield return new WaitForSeconds(3f);

        // Reads back the value already on screen, so the coins add up one after another.
        int goldOnMap = Convert.ToInt32(goldsTxt.text);
        int addingPart = (int)Math.Round((float)goldAdded / (float)numOfCoins);
        int newValue = goldOnMap + addingPart;

        if (newValue > myUser.Gold)
        {
            goldsTxt.text = myUser.Gold.ToString();
        }
        else
        {
            goldsTxt.text = newValue.ToString();
        }
    }

    public void ShowAskForLifePopup()
    {
        if (SingletoneFacebook.fbInstance.IsFbLoggedIn())
        {
            ShowSendLives(false, true, false, false);
        }
    }

    /// <summary>
    /// Automatic openings show the popup only when the user has a friend to send lives to; manual
    /// openings always show it.
    /// </summary>
    public void ShowSendLives(bool showAllFriends, bool showWokaFriends, bool sendLives, bool isInviteTabActive, bool automaticOpen = false)
    {
        if (automaticOpen)
        {
            if (myUser.IsHaveAnyFriendToSendLives())
            {
                SingletonePopupMain.Instance.ShowSendLivesPopup(showAllFriends, showWokaFriends, sendLives, isInviteTabActive);
            }
        }
        else
        {
            SingletonePopupMain.Instance.ShowSendLivesPopup(showAllFriends, showWokaFriends, sendLives, isInviteTabActive);
        }
    }

    /// <summary>
    /// Restores 5 arena lives, restarts their timer from now and clears infinite arena lives by
    /// setting their end to DateTime.MinValue.
    /// </summary>
    public void ResetArenaLives()
    {
        myUser.SetUserArenaLives(5);
        myUser.Last5ArenaLivesTime = DateTime.Now.ToString();
        myUser.InfinityArenaLivesPlayTimeEnd = DateTime.MinValue;
    }

    public void SetWheelOfFortuneIcon()
    {
        if (myUser.wheelOfFortune.IsAvailable())
        {
            wheelOfFortuneIndicator.SetActive(true);
        }
        else
        {
            wheelOfFortuneIndicator.SetActive(false);
        }

        // A pending free spin opens the wheel on its own, unless the avatar is moving.
        if (WheelOfFortunePopup.freeSpin && !playMovingPlayerAnimation)
        {
            SingletonePopupMain.Instance.ShowWheelOfFortunePopup();
        }

        // Displayed as stars collected over the stars needed for a free spin.
        starsCollected.text = myUser.starsCollected.ToString() + "/" + GameSettings.freeSpinStars;
    }

    #region Buttons methods:

    public void BtnOpenChaptersPopup()
    {
        SingletonePopupMain.Instance.ShowChaptersPopup();
    }

    public void BtnOpenWheelOfFortune()
    {
        SingletoneAnalytics.Instance.FbEventWheelOfFortuneOpened(false);
        SingletonePopupMain.Instance.ShowWheelOfFortunePopup();
    }

    public void BtnSendLives()
    {
        if (SingletoneFacebook.fbInstance.IsFbLoggedIn() && Loading.CheckInternetConnectivity())
        {
            ShowSendLives(false, true, true, false);
        }
        else
        {
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
        }
    }

    public void BtnConnectToFb()
    {
        SingletoneFacebook.fbInstance.CallFBLoginAndroid();
    }

    public void BtnShowInviteFriendsPopup()
    {
        if (Loading.CheckInternetConnectivity())
        {
            SingletoneFacebook.fbInstance.MobileInviteFriends();
        }
        else
        {
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
        }
    }

    public void BtnOpenMessagesPopup()
    {
        isMessageRead = true;
        messageIndicator.SetActive(false);
        SingletonePopupMain.Instance.ShowMessagePopup();
    }

    public void BtnBuyGold()
    {
        SingletonePopupMain.Instance.ShowShopPopupNew();
        SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_buyGold, null);
    }

    public void BtnShowMoreLives()
    {
        SingletonePopupMain.Instance.ShowMoreLivesPopup("Pop_play");
    }

    public void BtnOpenLBPopup()
    {
        SingletonePopupMain.Instance.ShowLeaderbordPopup();
    }

    public void BtnShowAchievements()
    {
        SingletoneAchievements.gsInstance.ShowAchievementUI();
    }

    public void BtnShowShopNew()
    {
        SingletonePopupMain.Instance.ShowShopPopupNew();
    }

    public void btnShowSuperSalePopup()
    {
        if (myUser.userSuperSale.countdown > 0)
        {
            return;
        }
        SingletonePopupMain.Instance.ShowSuperSalePopup();
    }

    public void btnShowTreasureChestsPopup() {
        if (myUser.TreasureChests.state == TreasureChests.State.COUNTDOWN) {
            return;
        }
        SingletonePopupMain.Instance.ShowTreasureChestsPopup(Treasures.GetNumberOfOppenedTreasureChests(), false, 0, false);
    }

    /// <summary>
    /// mapPart is the target part. Part 2 sets lastPlayedLevel to mapLevelParts[0] + 1, just past
    /// the boundary, so the reloaded scene computes that part; part 1 sets it to 1. A gate in the
    /// current part opens the unlock popup instead.
    /// </summary>
    public void btnSwitchToNextMapPart(int mapPart)
    {
        if (myUser.IsGateInThisPart(GetCurrentMapPart()))
        {
            SingletonePopupMain.Instance.ShowUnlockGatePopup();
        }
        else
        {
            if (mapPart != 1)
            {
                lastPlayedLevel = GameSettings.mapLevelParts[mapPart - 2] + 1;
            }
            else
            {
                lastPlayedLevel = 1;
            }
            LoadingScene.LoadScene("SceneMap");
        }
    }

    public void btnSwitchToPrevMapPart(int mapPart)
    {
        // Sets the level one below the target part's upper boundary. If mapLevelParts were {100,
        // 200}, mapPart 1 gives 99, which loads part 1.
        lastPlayedLevel = GameSettings.mapLevelParts[mapPart - 1] - 1;
        LoadingScene.LoadScene("SceneMap");
    }

    public void OpenSettingsPopup()
    {
        SingletonePopupMain.Instance.ShowSettingsPopup();
    }

    public void OpenChaptersPopup()
    {
        SingletonePopupMain.Instance.ShowChaptersPopup();
    }

    #endregion

    /// <summary>
    /// Subscribes to login, friends-loaded and avatar-loaded events so the map updates when
    /// Facebook data arrives after Awake.
    /// </summary>
    void OnEnable()
    {
        SingletoneFacebook.fbInstance.delegateLogIn += CheckFbLogin;
        SingletoneFacebook.fbInstance.delegateWokaFriendsLoaded += SetFriendsAvatar;
        SingletoneFacebook.fbInstance.delegateAvatarLoaded += SetUserImageInPlayerBox;
    }

    void OnDisable()
    {
        // Unsubscribing keeps the singleton from calling into a map that has been disabled; the
        // null check covers a singleton that no longer exists.
        if (SingletoneFacebook.fbInstance != null)
        {
            SingletoneFacebook.fbInstance.delegateLogIn -= CheckFbLogin;
            SingletoneFacebook.fbInstance.delegateWokaFriendsLoaded -= SetFriendsAvatar;
            SingletoneFacebook.fbInstance.delegateAvatarLoaded -= SetUserImageInPlayerBox;
        }
    }
}
