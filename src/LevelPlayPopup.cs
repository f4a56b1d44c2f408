/*
 * Drives the popup shown before a level starts. OnShow takes a level index and an origin tag and
 * resolves the real level number: in arena mode it is read from the user's arena level list,
 * otherwise it is the index itself. It then fills stars, type icon, title, description, challenge
 * star and super ball buttons from MetaData and the user record. Outside the arena it may also
 * grant a super ball and arm a tutorial that AnimCheckTutorial opens later. Closing happens in two
 * steps: a button or ClosePopup plays the out animation and stores closeAction, and OnClosePopup
 * runs it, which loads the game scene or falls back to BtnHidePlayPopup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelPlayPopup : Popup
{
    /// <summary>
    /// Origin tag sent with the analytics event when the popup closes; each OnShow overwrites this
    /// default.
    /// </summary>
    private string evOpenedFrom = "SelectLevel";
    /// <summary>
    /// Zero-based index into MetaData.allLevels; adding 1 gives the one-based key used by score
    /// dictionaries, tutorial tables and challenge checks. In arena mode it can differ from
    /// levelIndex.
    /// </summary>
    [SerializeField]
    private int numberOfLevel;

    /// <summary>
    /// Lit in step with the level's scoreStars thresholds; only indices 0 to 2 are touched.
    /// </summary>
    public Image[] starsCollected;

    public Text description;
    public Text levelNum;

    public Button playButton;

    /// <summary>
    /// Slot n lights for level type n+1, so six slots cover types 1 to 6.
    /// </summary>
    public Image[] levelTypesImages;

    /// <summary>
    /// Indexed by super ball id minus one. Child 1 is the selected marker, child 2 the count badge
    /// with its Text at child 0, and child 3 is shown when the user has none.
    /// </summary>
    public Button[] superBallButtons;

    public HighscoreInPopup highscoreList;

    public Animator saveProgressAnim;

    public GameObject purpleStar;

    public GameObject superBallDesc;

    public GameObject tooltipSuperBall;

    public GameObject tooltipSuperBallRoot;

    /// <summary>
    /// Armed by StartSuperBallTutorial and read by AnimCheckTutorial; OnShow clears it so a
    /// tutorial from an earlier show does not reopen.
    /// </summary>
    private bool isTutorialShowing = false;

    /// <summary>
    /// The index given to OnShow: the position in the arena list in arena mode, otherwise the same
    /// value as numberOfLevel.
    /// </summary>
    private int levelIndex;

    /// <summary>
    /// Null until a close path sets it; OnClosePopup runs it once the out animation has finished.
    /// </summary>
    private System.Action closeAction;

    /// <summary>
    /// SetLevelNum must run first because every later step reads numberOfLevel. SetHardLvl runs
    /// after SetTextForLevel so a boss title replaces the normal one. CheckTutorialForSuperBall
    /// runs before SetSuperBallsButtons so a ball granted for the tutorial already shows in the
    /// count badge.
    /// </summary>
    public void OnShow(int level, string openedFrom)
    {
        levelIndex = level;
        evOpenedFrom = openedFrom;
        isTutorialShowing = false;
        SetLevelNum(level);
        SetStarsForLevel();
        SetImageForLevelType(numberOfLevel);
        SetTextForLevel();
        SetPurpleStar();
        if (!SceneArena.inArenaFlag)
        {
            CheckTutorialForSuperBall();
        }
        SetSuperBallsButtons();
        SetHardLvl();
        highscoreList.levelNum = level;
        highscoreList.StartHighscoreChecking();

        GetComponent<Animator>().Play("LevelPlay_in");
    }

    /// <summary>
    /// Records which level the game scene should load, in the arena or the campaign field. A boss
    /// level gets the boss title with line breaks turned into spaces, e.g. numberOfLevel 9 ends the
    /// title with " 10".
    /// </summary>
    private void SetHardLvl()
    {
        if (SceneArena.inArenaFlag)
        {
            MetaData.currentArenaLevel = levelIndex;
        }
        else
        {
            MetaData.currentLevel = levelIndex;
            if (MetaData.allLevels[MetaData.currentLevel].bossLevel)
            {
                string bossText = Language.Get("boss_level");
                bossText = bossText.Replace("\n", " ");
                levelNum.text = bossText + " " + (numberOfLevel + 1);
            }
        }
    }

    private void SetLevelNum(int level)
    {
        if (SceneArena.inArenaFlag)
        {
            // The arena list stores one-based level numbers, so a stored 12 becomes numberOfLevel
            // 11.
            numberOfLevel = myUser.arena.levels[levelIndex] - 1;
        }
        else
        {
            numberOfLevel = level;
        }
    }

    private void SetStarsForLevel()
    {
        // The empty dictionary is always replaced by one of the two branches below.
        Dictionary<int, int> scores = new Dictionary<int, int>();
        if (SceneArena.inArenaFlag)
        {
            scores = myUser.arena.arenaScores;
        }
        else
        {
            scores = myUser.LevelsScores;
        }

        // Scores are keyed by the one-based level number; with no entry, no star is changed.
        if (scores.ContainsKey(numberOfLevel + 1))
        {

            for (int i = 0; i < 3; i++)
            {
                // Star i lights only when the score is strictly above threshold i. With thresholds
                // 1000, 2000 and 3000, a score of 2500 lights stars 0 and 1, while exactly 2000
                // lights only star 0.
                if (scores[numberOfLevel + 1] > MetaData.allLevels[numberOfLevel].scoreStars[i])
                {
                    starsCollected[i].enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Level types 1 to 6 enable the matching image; any other value changes nothing, and no image
    /// is switched off here.
    /// </summary>
    private void SetImageForLevelType(int levelNum)
    {
        switch (MetaData.allLevels[levelNum].levelType)
        {
            case 1:
                {
                    levelTypesImages[0].enabled = true;
                    break;
                }
            case 2:
                {
                    levelTypesImages[1].enabled = true;
                    break;
                }
            case 3:
                {
                    levelTypesImages[2].enabled = true;
                    break;
                }
            case 4:
                {
                    levelTypesImages[3].enabled = true;
                    break;
                }
            case 5:
                {
                    levelTypesImages[4].enabled = true;
                    break;
                }
            case 6:
                {
                    levelTypesImages[5].enabled = true;
                    break;
                }
            default:
                {
                    break;
                }
        }

    }

    private void SetTextForLevel()
    {
        if (SceneArena.inArenaFlag)
        {
            // In the arena the title shows the position in the arena list (levelIndex+1), while
            // the description below still comes from the real level numberOfLevel.
            levelNum.text = Language.Get("level_name") + " " + (levelIndex + 1);
        }
        else
        {
            levelNum.text = Language.Get("level_name") + " " + (numberOfLevel + 1);
        }

        description.text = MetaData.allLevels[numberOfLevel].levelDescription;
    }

    private void SetPurpleStar()
    {
        // The challenge star shows only for challenge level types; child 1 marks the challenge as
        // passed for the one-based level.
        if (myUser.IsChallengeLevel(MetaData.allLevels[numberOfLevel].levelType))
        {
            purpleStar.SetActive(true);
            if (myUser.IsLevelChallengePassed(numberOfLevel + 1))
            {
                purpleStar.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Resets both activation flags, then shows each button that is unlocked. Outside the arena a
    /// button stays hidden while the number of scored levels is below its unlock level, e.g. unlock
    /// level 8 with 7 scored levels; in the arena all are shown. The first visible button also
    /// reveals the description text.
    /// </summary>
    public void SetSuperBallsButtons()
    {
        bool flagSetFirstBooster = false;
        MetaData.activatedSuperBalls = new bool[2];
        for (int i = 0; i < GameSettings.superBallsUnlockingLevel.Length; i++)
        {
            // LevelsScores.Count is the number of levels that have a score, used here as the
            // player's progress.
            if (GameSettings.superBallsUnlockingLevel[i] > myUser.LevelsScores.Count && !SceneArena.inArenaFlag)//boosteri se otkljucavaju nakon nekog nivoa
            {
                continue;
            }
            superBallButtons[i].gameObject.SetActive(true);
            // The badge state set here is what BtnSelectSuperBall checks later to choose between
            // toggling the ball and opening the purchase popup.
            if (myUser.SuperBalls[i] > 0)
            {
                superBallButtons[i].transform.GetChild(2).gameObject.SetActive(true);
                superBallButtons[i].transform.GetChild(2).GetChild(0).GetComponent<Text>().text = myUser.SuperBalls[i].ToString();
                superBallButtons[i].transform.GetChild(3).gameObject.SetActive(false);
            }
            else
            {
                superBallButtons[i].transform.GetChild(2).gameObject.SetActive(false);
                superBallButtons[i].transform.GetChild(3).gameObject.SetActive(true);
            }

            if (!flagSetFirstBooster)
            {
                superBallDesc.SetActive(true);//aktivira se tekst iznad boostera
                flagSetFirstBooster = true;
            }
        }
    }

    /// <summary>
    /// Arms the tutorial only when the one-based level's tutorial has not been watched and a
    /// play-window pointer is configured for it.
    /// </summary>
    private void CheckTutorialForSuperBall()
    {
        if (TutorialManager.CheckIsTutorialWatched(numberOfLevel + 1) == false)
        {
            if (GameSettings.tutorialPointerPlayWindow.ContainsKey(numberOfLevel + 1))
            {
                StartSuperBallTutorial();
            }
        }
    }

    private void StartSuperBallTutorial()
    {
        TutorialPointer tut = GameSettings.tutorialPointerPlayWindow[numberOfLevel + 1];
        // The text after the nine-character prefix is a one-based super ball id, e.g. a trailing 2
        // maps to index 1.
        int idSuperBall = System.Convert.ToInt32(tut.target.Substring(9));
        // Grants one ball when the user has none, so the tutorial's selection step finds an active
        // badge instead of the purchase path.
        if (myUser.SuperBalls[idSuperBall - 1] == 0)
        {
            myUser.AddUserSuperBall(idSuperBall - 1, 1, SingletoneAnalytics.EnumEventBoosterGet.Level);
        }
        isTutorialShowing = true;
    }

    /// <summary>
    /// Opens the stored pointer with no delay, and only if this show armed a tutorial.
    /// </summary>
    public void AnimCheckTutorial()
    {
        if (isTutorialShowing)
        {
            SingletonePopupMain.Instance.ShowLevelTutorialPointerPopup(GameSettings.tutorialPointerPlayWindow[numberOfLevel + 1], 0.0f);
        }
    }

    public void animPlaySaveProgress()
    {
        saveProgressAnim.SetTrigger("saveProgress");
    }

    /// <summary>
    /// Clones the tooltip template under its root, places it 80 units right of and 43 below the
    /// button's local position, and destroys it after 2.1 seconds.
    /// </summary>
    private void CreateTooltipSuperBall(GameObject superBallButton, string textKey)
    {
        GameObject tooltip = Instantiate(tooltipSuperBall);
        tooltip.transform.SetParent(tooltipSuperBallRoot.transform);
        tooltip.transform.localScale = Vector3.one;
        tooltip.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        tooltip.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1);
        tooltip.transform.localPosition = new Vector3(superBallButton.transform.localPosition.x + 80, superBallButton.transform.localPosition.y - 43, 0);
        tooltip.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = Language.Get(textKey);
        tooltip.SetActive(true);
        Destroy(tooltip, 2.1f);
    }

    /// <summary>
    /// The scene is not loaded here; loading and hiding wait in closeAction until the out animation
    /// ends. Outside the arena the map remembers this level as the last played.
    /// </summary>
    public void BtnGoToGameScene()
    {
        GetComponent<Animator>().Play("LevelPlay_out");
        SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_playLevel, popupClose: "clk_play", popupOpened: evOpenedFrom);
        if (!SceneArena.inArenaFlag)
        {
            Map.lastPlayedLevel = MetaData.currentLevel;
        }

        closeAction = () =>
        {
            LoadingScene.LoadScene("SceneGame");
            SingletonePopupMain.Instance.HideLevelPlayPopup();
        };
    }

    /// <summary>
    /// Logs the close, then resets the beginner infinite lives state to 1, but only in the game
    /// scene, with a nonzero two-hours flag and a state other than 2. From the game scene it
    /// returns to the arena or the map, and the popup is hidden in every case.
    /// </summary>
    public void BtnHidePlayPopup()
    {
        SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_playLevel, popupClose: "clk_x", popupOpened: evOpenedFrom);
        // ako korisnik zatvori popup, resetuje se two hours flag.
        if (myUser.twoHoursFlagFromDBWebService != 0)
        {
            if (myUser.BeginnerInfinityLifesState != 2)
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneGame")
                {
                    myUser.SetBeginnerInfinityLifesState(1);
                }
            }
        }

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneGame")
        {
            if (SceneArena.inArenaFlag)
            {
                LoadingScene.LoadScene("SceneArena");
            }
            else
            {
                LoadingScene.LoadScene("SceneMap");
            }
        }

        SingletonePopupMain.Instance.HideLevelPlayPopup();
    }

    /// <summary>
    /// Takes a one-based number. An active count badge means the user owns some, so the marker and
    /// MetaData.activatedSuperBalls toggle, with a tooltip only when switching on. Otherwise the
    /// purchase popup opens with id+5, so super ball 1 asks for item 5.
    /// </summary>
    public void BtnSelectSuperBall(int superBallNum)
    {
        int id = superBallNum - 1;
        if (superBallButtons[id].transform.GetChild(2).gameObject.activeInHierarchy)//aktivan dugme sa koliko kuglica
        {
            if (superBallButtons[id].transform.GetChild(1).gameObject.activeInHierarchy)//aktivna slicica u dugmetu
            {
                superBallButtons[id].transform.GetChild(1).gameObject.SetActive(false);
                MetaData.activatedSuperBalls[id] = false;
            }
            else
            {
                superBallButtons[id].transform.GetChild(1).gameObject.SetActive(true);
                MetaData.activatedSuperBalls[id] = true;
                CreateTooltipSuperBall(superBallButtons[id].gameObject, "superball_tooltip_" + superBallNum);
            }
        }
        else
        {
            SingletonePopupMain.Instance.ShowBuyBoosterPopup(id + 5);
            CylevexDebug.Log("kupi super kuglicu " + (id + 5));
        }
        
    }

    /// <summary>
    /// Routes a generic close through the same handling as the X button, run after the out
    /// animation.
    /// </summary>
    public override void ClosePopup()
    {
        GetComponent<Animator>().Play("LevelPlay_out");
        closeAction = () => BtnHidePlayPopup();
    }

    /// <summary>
    /// Runs whichever action the last close path stored.
    /// </summary>
    public override void OnClosePopup()
    {
        if (closeAction != null)
            closeAction();
    }
}
