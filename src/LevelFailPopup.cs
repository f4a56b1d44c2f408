/*
 * Shows and handles the level-failed popup. OnShow sets the icons and texts, pauses the game,
 * updates the fail counters and lives, starts the highscore check and plays the in animation.
 * RestartLevel chooses between a lives offer, a special offer, a scene reload and the replay
 * popup. Closing runs GoToBackToMainMenu, which loads the map or arena scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;

public class LevelFailPopup : Popup
{
    public Text levelNumber;
    public Text soClose;
    public Text fail;
    public HighscoreInPopup highscoreList;
    public Animator saveProgressAnim;

    public GameObject purpleStar;
    public GameObject infinitySign, lifeSign, brokenhearth, brokenEgg;

    public Text pumpkins;


    /// <summary>
    /// This is the 0-based index of the failed level: currentArenaLevel in the arena and
    /// currentLevel otherwise. It is used for the title, GetLog and the highscore list.
    /// </summary>
    int currentLevel;

    public void OnShow(bool notEnoughPoints)
    {
        SetLivesSign();

        if (SceneArena.inArenaFlag)
        {
            brokenEgg.SetActive(true);
            if (myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
            {
                // Halloween arena mode moves the egg and lives icons to fixed positions and shows
                // the pumpkins lost as a negative count.
                brokenEgg.GetComponent<RectTransform>().anchoredPosition = new Vector2(-119f, -192.6f);
                infinitySign.GetComponent<RectTransform>().anchoredPosition = new Vector2(-70f, -250.9f);
                lifeSign.GetComponent<RectTransform>().anchoredPosition = new Vector2(-48f, -261f);

                if (pumpkins != null)
                    pumpkins.text = "-" + Main.instance.pumpkinsInCurrentLevel.ToString();
            }
        }
        else
        {
            brokenhearth.SetActive(true);
        }

        SingletoneFXManager.instance.StopMusic();
        SingletoneFXManager.instance.PlaySoundFX("lvlFailed");

        currentLevel = !SceneArena.inArenaFlag ? MetaData.currentLevel : MetaData.currentArenaLevel;

        if (notEnoughPoints)
        {
            soClose.text = Language.Get("so_close");
            fail.text = Language.Get("no_points");
        }
        else
        {
            soClose.text = Language.Get("failed");
            fail.text = string.Empty;
        }

        levelNumber.text = Language.Get("level_name") + " " + (currentLevel + 1);

        Main.isGamePaused = true;

        if (!SceneArena.inArenaFlag)
            CheckPurpleStar();

        // With && binding tighter than ||, the failure counts when the offer's level list is empty
        // or contains this 1-based level. For example, with the list {5, 10}, failing currentLevel
        // 4 (level 5) counts, but currentLevel 5 does not.
        if (myUser.userSpecialOffer.getShowOnLevels().Length > 0 && myUser.userSpecialOffer.getShowOnLevels().Contains(MetaData.currentLevel + 1) || myUser.userSpecialOffer.getShowOnLevels().Length == 0)
            myUser.LevelFailCounter++;

        myUser.numberOfFailsInSession++;

        // The counter grows only when the failed level is the first one without a score. With 7
        // saved scores, that is index 7, which is level 8.
        if (!SceneArena.inArenaFlag && myUser.LevelsScores.Count == MetaData.currentLevel)
        {
            myUser.LastLevelFailCounter++;
        }
        else if (SceneArena.inArenaFlag && myUser.arena.arenaScores.Count == MetaData.currentArenaLevel)
        {
            myUser.LastArenaLevelFailCounter++;
        }

        myUser.SysLvlCalculateForToday(false, MetaData.currentLevel + 1);

        if (SceneArena.inArenaFlag)
            myUser.RemoveUserArenaLives(0, GetLog("LevelFail"));
        else
            myUser.RemoveUserLives(0, GetLog("LevelFail"));

        myUser.arena.LifeLostAction();

        highscoreList.levelNum = currentLevel;
        highscoreList.StartHighscoreChecking();

        SingletoneAnalytics.Instance.AFWLevelStat(SingletoneAnalytics.EnumEventLevelAction.Fail, currentLevel + 1);
        GetComponent<Animator>().Play("LevelPlay_in");

    }

    private void SetLivesSign()
    {
        if (SceneArena.inArenaFlag && myUser.InfinityArenaLivesPlayON() || !SceneArena.inArenaFlag && myUser.InfinityLivesPlayON())
        {
            infinitySign.SetActive(true);
        }
        else
        {
            lifeSign.SetActive(true);
        }
    }

    /// <summary>
    /// Works like the continue popup's GetLog, but uses the stored currentLevel, which already
    /// holds the arena index in the arena. For example, "LevelFail" at arena index 2 gives
    /// "Arena_LevelFail3".
    /// </summary>
    string GetLog(string description)
    {
        string tempDescription = string.Empty;

        if (SceneArena.inArenaFlag)
        {
            tempDescription = "Arena_" + description + (currentLevel + 1).ToString();
        }
        else
        {
            tempDescription = description + (currentLevel + 1).ToString();
        }
        return tempDescription;
    }

    /// <summary>
    /// The time scale is reset first so the next screen runs at normal speed.
    /// </summary>
    public void RestartLevel()
    {
        Time.timeScale = 1;

        //STARI ARENA FIX
        if (SceneArena.inArenaFlag && DateTime.Now > myUser.arena.endDate)
        {
            // When the arena's end date has passed, it reloads the arena scene and returns,
            // skipping the lives and offer checks along with the final analytics call.
            SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_lvlFailed, "clk_retry");
            SingletonePopupMain.Instance.HideLevelFailPopup();
            LoadingScene.LoadScene("SceneArena");
            return;
        }

        // With && binding tighter than ||, this branch is taken only when the lives for the
        // current mode are at zero. The result is stored in static flags for the map or arena
        // scene before leaving the level.
        if (!SceneArena.inArenaFlag && myUser.GetUserLives() == 0 || SceneArena.inArenaFlag && myUser.GetUserArenaLives() == 0)
        {

            bool moreLivesCondition = false;
            bool specialOfferCondition = false;

            // With zero lives outside the arena, the zero-lives offer check wins and sets only the
            // offer flag. Otherwise the more-lives flag is always set, and the offer flag is added
            // when either the fail-count check or the level-list check passes. In the arena only
            // the more-lives flag is set.
            if (!SceneArena.inArenaFlag && myUser.userSpecialOffer.ShowSpecialOfferWithZeroLives(myUser.LevelFailCounter))
            {
                moreLivesCondition = false;
                specialOfferCondition = true;
            }
            else
            {
                if (!SceneArena.inArenaFlag)
                {
                    if (myUser.userSpecialOffer.ShowSpecialOffer(myUser.LevelFailCounter) || myUser.userSpecialOffer.ShowSpecialOfferWithLevelList(MetaData.currentLevel + 1, myUser.LevelFailCounter))
                    {
                        CylevexDebug.Log("otvori oba");
                        moreLivesCondition = true;
                        specialOfferCondition = true;
                    }
                    else
                    {
                        CylevexDebug.Log("samo more lives");
                        moreLivesCondition = true;
                        specialOfferCondition = false;
                    }
                }
                else
                {
                    CylevexDebug.Log("samo more lives");
                    moreLivesCondition = true;
                }
            }

            if (SceneArena.inArenaFlag)
            {
                SceneArena.showingMoreLivesPopup = moreLivesCondition;
                SceneArena.showingSpecialOfferPopup = specialOfferCondition;
            }
            else
            {
                Map.showingMoreLivesPopup = moreLivesCondition;
                Map.showingSpecialOfferPopup = specialOfferCondition;
            }


            // The initial offer popup takes priority over leaving the level. Otherwise the map
            // scene or arena scene is loaded.
            if (myUser.InitialOfferPopupCondition())
            {
                SingletonePopupMain.Instance.ShowInitialSpecialOfferPopup(true);
            }
            else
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

        }
        else
        {
            // The player still has lives, so the more-lives flags are cleared for both scenes, and
            // the player goes on to an offer or to the replay popup for the same level.
            SceneArena.showingMoreLivesPopup = false;
            Map.showingMoreLivesPopup = false;

            if (!SceneArena.inArenaFlag)
            {
                if (myUser.userSpecialOffer.ShowSpecialOffer(myUser.LevelFailCounter) || myUser.userSpecialOffer.ShowSpecialOfferWithLevelList(MetaData.currentLevel + 1, myUser.LevelFailCounter))
                {
                    SingletonePopupMain.Instance.ShowSpecialOfferPopup();
                }
                else
                {
                    if (myUser.InitialOfferPopupCondition())
                        SingletonePopupMain.Instance.ShowInitialSpecialOfferPopup(true);
                    else
                        SingletonePopupMain.Instance.ShowLevelPlayPopup(currentLevel, "Pop_lvlFailed");
                }
            }
            else
            {
                if (myUser.InitialOfferPopupCondition())
                    SingletonePopupMain.Instance.ShowInitialSpecialOfferPopup(true);
                else
                    SingletonePopupMain.Instance.ShowLevelPlayPopup(currentLevel, "Pop_lvlFailed");
            }
        }
        // Every path except the expired-arena return logs the retry click and hides this popup.
        SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_lvlFailed, "clk_retry");
        SingletonePopupMain.Instance.HideLevelFailPopup();
    }

    /// <summary>
    /// On challenge levels the purple star is shown. Its second child, at index 1, is also turned
    /// on when the challenge has already been passed.
    /// </summary>
    void CheckPurpleStar()
    {
        if (myUser.IsChallengeLevel(MetaData.levelType))
        {
            purpleStar.SetActive(true);
            if (myUser.IsLevelChallengePassed(MetaData.currentLevel + 1))
            {
                purpleStar.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    public void GoToBackToMainMenu()
    {
        SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_lvlFailed, "clk_x");
        // State 1 is set only when the two-hours flag is non-zero and the state is not already 2.
        if (myUser.twoHoursFlagFromDBWebService != 0 && myUser.BeginnerInfinityLifesState != 2)
        {
            myUser.SetBeginnerInfinityLifesState(1);
        }

        // A scene is loaded only from the game scene. The popup is hidden in every case.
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

        SingletonePopupMain.Instance.HideLevelFailPopup();
    }

    public void animPlaySaveProgress()
    {
        saveProgressAnim.SetTrigger("saveProgress");
    }

    public override void ClosePopup()
    {
        GetComponent<Animator>().Play("LevelPlay_out");
    }

    /// <summary>
    /// Closing this popup always takes the player back to the map or the arena, through
    /// GoToBackToMainMenu.
    /// </summary>
    public override void OnClosePopup()
    {
        GoToBackToMainMenu();
    }
}
