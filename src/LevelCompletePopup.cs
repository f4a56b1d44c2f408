/*
 * Shows the results popup after a level is won and records the win in the user's progress. OnShow
 * is the entry point: it reads the level score, grants purple stars, quests, piggy coins or arena
 * pumpkins and wheel stars, then saves the best score and map or arena progression. All reward
 * steps read the stored best score before the save step overwrites it, so their order in OnShow
 * matters. The public animation methods later replay stars, piggy or pumpkins from the same score
 * thresholds, and the score count-up re-enables the close button that OnShow may have disabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

public class LevelCompletePopup : Popup
{
    public Text levelName;
    public Text scoreComplete;
    public Text scoreBest;
 
    public Button closeButton;
    public Button shareToFB;
    public Button nextButton;
    /// <summary>
    /// Snapshot of the level score taken in OnShow; the count-up animation climbs from zero to this
    /// value.
    /// </summary>
    public int tempScore;
    public Animator saveProgressAnim;

    public Animator animator;
    public GameObject purpleStar;
    /// <summary>
    /// Set only when a challenge level is passed for the first time with its extra condition met;
    /// gates the purple star animation.
    /// </summary>
    private bool isPurpleStarEarned;
    private bool isChallengeLvlPassed;

    public HighscoreInPopup highscoreList;
    public QuestHandler quests;
    public GameObject turtleImage;

    public GameObject piggyRoot;

    /// <summary>
    /// Number of stars gained over the previous arena best, set by AddPumpkins and used to pick the
    /// pumpkin animation clip.
    /// </summary>
    private int _tmpPumpkins;

    public LevelCompletePopup()
    {
    }

    public void OnShow()
    {
        // The piggy is hidden until PlayPiggyAnimation decides whether it belongs on screen.
        piggyRoot.SetActive(false);
        highscoreList.LevelComplete = true;
        if (myUser.RateApp())
        {
            // Close stays locked until ScoreCompleteAnimation finishes, which then opens the rate
            // popup before unlocking close.
            closeButton.interactable = false;
        }
        CheckFbInPlay();

        SingletoneFXManager.instance.StopMusic();        

        levelName.text = MetaData.levelName;
        // Starts at zero because ScoreCompleteAnimation counts it up to tempScore.
        scoreComplete.text = "0";
        tempScore = Main.instance.scoreInCurrentLevel;

        // These reward steps must run before the save below: they compare the new score with the
        // stored best, and the save replaces that best.
        CheckPurpleStar();
        CheckQuests();
        if(SceneArena.inArenaFlag)
        {
            AddPumpkins();
        }
        else
        {
            AddCoins();
        }
        AddStars();

        if (SceneArena.inArenaFlag)
        {
            ArenaLevelSave();
        }
        else
        {
            RegularLevelSave();
        }
    }

    /// <summary>
    /// Awards pumpkins only in the Halloween arena mode, by comparing stars already held on this
    /// arena level with stars earned now.
    /// </summary>
    private void AddPumpkins()
    {
        
        if(SceneArena.inArenaFlag && myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
        {
            try
            {
                int previousBestLevelStars = 0;
                int currentLevelStars = 0;

                // Counts the three score thresholds met; arena scores are keyed by 1-based level,
                // hence currentArenaLevel + 1. Example: thresholds 100/200/300, stored best 150
                // and new score 320 give 1 previous and 3 current stars, so _tmpPumpkins is 2.
                for (int i = 0; i < 3; i++)
                {
                    if(myUser.arena.arenaScores.ContainsKey(MetaData.currentArenaLevel + 1) && myUser.arena.arenaScores[MetaData.currentArenaLevel + 1] >= MetaData.scoreStars[i])
                    {
                        previousBestLevelStars++;
                    }

                    if(Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[i])
                    {
                        currentLevelStars++;
                    }
                }

                _tmpPumpkins = currentLevelStars - previousBestLevelStars;

                myUser.AddPumpkins(previousBestLevelStars, currentLevelStars);
                // The pumpkins picked up during play are added on top of the star-based award.
                myUser.PumpkinCounter += Main.instance.pumpkinsInCurrentLevel;
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Feeds the piggy bank with stars from a regular level, only while the piggy is Ready or
    /// Progressing after its state refresh.
    /// </summary>
    private void AddCoins()
    {
        myUser.UpdatePiggyState();

        if (myUser.PiggyState == PiggyState.Ready || myUser.PiggyState == PiggyState.Progressing)
        {
            if(SceneArena.inArenaFlag)
            {
                return;
            }

            try
            {
                int previousBestLevelStars = 0;
                int currentLevelStars = 0;

                // Same star counting as AddPumpkins, but against regular level scores stored under
                // the 1-based level key.
                for (int i = 0; i < 3; i++)
                {
                    if (myUser.LevelsScores.ContainsKey(MetaData.currentLevel + 1) && myUser.LevelsScores[MetaData.currentLevel + 1] >= MetaData.scoreStars[i])
                    {
                        previousBestLevelStars++;
                    }

                    if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[i])
                    {
                        currentLevelStars++;
                    }
                }


                // If the level entry can't be read for its boss flag, the piggy is filled as a
                // non-boss level.
                try
                {
                    myUser.FillPiggy(MetaData.allLevels[MetaData.currentLevel].bossLevel, previousBestLevelStars, currentLevelStars);
                }
                catch(Exception)
                {
                    myUser.FillPiggy(false, previousBestLevelStars, currentLevelStars);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Counts newly earned stars toward a free wheel spin, only for regular levels and only once
    /// the user has passed wheelOfFortuneUnlockLevel levels.
    /// </summary>
    private void AddStars()
    {
        if(SceneArena.inArenaFlag)
        {
            return;
        }

        // No stored score means a first completion, so every threshold met counts as a new star.
        if (!myUser.LevelsScores.ContainsKey(MetaData.currentLevel + 1))
        {
            for (int i = 0; i < 3; i++)
            {
                if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[i])
                {
                    if (myUser.LevelsScores.Count >= GameSettings.wheelOfFortuneUnlockLevel)
                    {
                        myUser.starsCollected++;

                        // The counter resets to zero on reaching freeSpinStars, so the modulo acts
                        // as an equality check. Example: freeSpinStars 5 and counter 4, one new
                        // star makes 5, resets it to 0 and grants a free spin.
                        if (myUser.starsCollected % GameSettings.freeSpinStars == 0)
                        {
                            myUser.starsCollected = 0;
                            WheelOfFortunePopup.freeSpin = true;
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                // On a replay only thresholds the old best missed count. Example: thresholds
                // 100/200/300, old best 150, new 320 adds two stars.
                if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[i] && myUser.LevelsScores[MetaData.currentLevel + 1] < MetaData.scoreStars[i])
                {
                    if (myUser.LevelsScores.Count >= GameSettings.wheelOfFortuneUnlockLevel)
                    {
                        myUser.starsCollected++;

                        if (myUser.starsCollected % GameSettings.freeSpinStars == 0)
                        {
                            myUser.starsCollected = 0;
                            WheelOfFortunePopup.freeSpin = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs a general quest check for regular levels; exceptions from the quest system are ignored.
    /// </summary>
    private void CheckQuests()
    {
        if(SceneArena.inArenaFlag)
        {
            return;
        }

        try
        {
            Quests.Instance.CheckQuests(string.Empty, 0);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Plays the 1, 2 or 3 star clip on animator layer 1 by the highest threshold met; a score
    /// below the first threshold plays nothing.
    /// </summary>
    public void ShowStarsInPopup()
    {
        if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[0])
        {
            if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[1])
            {
                if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[2])
                {
                    animator.Play("3StarAnim", 1);
                }
                else
                {
                    animator.Play("2StarAnim", 1);
                }
            }
            else
            {
                animator.Play("1StarAnim", 1);
            }
        }
    }

    /// <summary>
    /// In the arena, plays the pumpkin clip on layer 4 named by the star gain, e.g. gain 2 plays
    /// "Pumpkin2StarAnim"; no gain plays nothing.
    /// </summary>
    public void PlayPiggyAnimation()
    {
        if(SceneArena.inArenaFlag)
        {
            if(_tmpPumpkins > 0)
            {
                animator.Play("Pumpkin" + _tmpPumpkins + "StarAnim", 4);
            }
            return;
        }
        switch(myUser.PiggyState)
        {
            // Unavailable and Ready both hide the piggy; only Progressing and Complete show it.
            case PiggyState.Unavailable:
            case PiggyState.Ready:
                piggyRoot.SetActive(false);
                break;
            case PiggyState.Progressing:
                piggyRoot.SetActive(true);
                // Progressing plays the fill clip on layer 3 matching the stars earned now.
                if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[0])
                {
                    if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[1])
                    {
                        if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[2])
                        {
                            animator.Play("Piggy3StarAnim", 3);
                        }
                        else
                        {
                            animator.Play("Piggy2StarAnim", 3);
                        }
                    }
                    else
                    {
                        animator.Play("Piggy1StarAnim", 3);
                    }
                }
                break;
            case PiggyState.Complete:
                piggyRoot.SetActive(true);
                // A Complete piggy plays the reject variant, matching the stars earned.
                if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[0])
                {
                    if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[1])
                    {
                        if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[2])
                        {
                            animator.Play("Piggy3StarRejectAnim", 3);
                        }
                        else
                        {
                            animator.Play("Piggy2StarRejectAnim", 3);
                        }
                    }
                    else
                    {
                        animator.Play("Piggy1StarRejectAnim", 3);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Saves an arena win: keeps the higher of old and new score, and on a first win records the
    /// level and sets arena map flags.
    /// </summary>
    private void ArenaLevelSave()
    {
        // Stays 0 on a first win; handed to the highscore list as the previous score.
        int oldScore = 0;

        if (myUser.arena.arenaScores.ContainsKey(MetaData.currentArenaLevel + 1))
        {
            oldScore = myUser.arena.arenaScores[MetaData.currentArenaLevel + 1];
            if (Main.instance.scoreInCurrentLevel > myUser.arena.arenaScores[MetaData.currentArenaLevel + 1])
            {
                scoreBest.text = Main.instance.scoreInCurrentLevel.ToString();
                myUser.arena.arenaScores[MetaData.currentArenaLevel + 1] = Main.instance.scoreInCurrentLevel;
            }
            else
            {
                scoreBest.text = myUser.arena.arenaScores[MetaData.currentArenaLevel + 1].ToString();
            }
        }
        else
        {
            // First win on this arena level: stores the score and resets the arena fail counter.
            myUser.arena.arenaScores.Add(MetaData.currentArenaLevel + 1, Main.instance.scoreInCurrentLevel);
            myUser.LastArenaLevelFailCounter = 0;

            if (myUser.userSpecialOffer.SpecialOfferCompleteLevelCondition(MetaData.currentArenaLevel + 1))
            {
                myUser.LevelFailCounter = 0;
            }

            scoreBest.text = Main.instance.scoreInCurrentLevel.ToString();

            // When every arena level has a score, the arena is finished; otherwise the player
            // marker moves to the next level.
            if (myUser.arena.levels.Count == myUser.arena.arenaScores.Count)
            {
                SceneArena.lastPlayedLevel = myUser.arena.arenaScores.Count;
                SceneArena.isLastLevelPassed = true;
            }
            else
            {
                SceneArena.playMovingPlayerAnimation = true;
            }
        }

        // From here on both first wins and replays go through the same pause, life reward, save
        // and analytics steps.
        Main.isGamePaused = true;

        SceneArena.showingMoreLivesPopup = false;

        SceneArena.showingSpecialOfferPopup = false;

        myUser.SysLvlCalculateForToday(true, MetaData.currentArenaLevel + 1);

        highscoreList.levelNum = MetaData.currentArenaLevel;
        highscoreList.prevScore = oldScore;
        highscoreList.StartHighscoreChecking();

        myUser.AddUserArenaLives(SingletoneAnalytics.EnumEventLifeGet.LevelComplete, 1);

        // The save tag carries the 1-based level number.
        SaveLoadData.Instance.SaveUserDataInstance("ArenaLevelPassed" + (MetaData.currentArenaLevel + 1).ToString(), false);

        SingletoneAchievements.gsInstance.TriggerXPAch();
        SingletoneAchievements.gsInstance.TriggerCompleteLevelAchievement();

        SingletoneAnalytics.Instance.EvFbLevelPlayed(MetaData.currentArenaLevel + 1, true, Main.instance.scoreInCurrentLevel, Main.instance.pumpkinsInCurrentLevel);

        SingletoneAnalytics.Instance.AFWLevelStat(SingletoneAnalytics.EnumEventLevelAction.Completed, MetaData.currentArenaLevel + 1);

        turtleImage.SetActive(true);
    }

    /// <summary>
    /// Saves a regular level win, keeping the higher score; a first win also advances map
    /// progression and gives one-time unlock rewards.
    /// </summary>
    private void RegularLevelSave()
    {
        int oldScore = 0;

        if (myUser.LevelsScores.ContainsKey(MetaData.currentLevel + 1))
        {
            oldScore = myUser.LevelsScores[MetaData.currentLevel + 1];
            if (Main.instance.scoreInCurrentLevel > myUser.LevelsScores[MetaData.currentLevel + 1])
            {
                scoreBest.text = Main.instance.scoreInCurrentLevel.ToString();
                myUser.LevelsScores[MetaData.currentLevel + 1] = Main.instance.scoreInCurrentLevel;
            }
            else
            {
                scoreBest.text = myUser.LevelsScores[MetaData.currentLevel + 1].ToString();
            }
        }
        else
        {
            // First completion: the "levelCompleted" quest check happens before the score is
            // added.
            try
            {
                Quests.Instance.CheckQuests("levelCompleted", 0);
            }
            catch (Exception)
            {
            }

            if (MetaData.currentLevel + 1 == GameSettings.notifAfterLvlv)
            {
                SingletoneNotifications.instance.motivationNotification = true;
            }
            
            // After this Add, LevelsScores.Count equals the number of levels passed, which the
            // gate and map part checks below rely on.
            myUser.LevelsScores.Add(MetaData.currentLevel + 1, Main.instance.scoreInCurrentLevel);
            myUser.LastLevelFailCounter = 0;

            if (myUser.userSpecialOffer.SpecialOfferCompleteLevelCondition(MetaData.currentLevel + 1))
            {
                myUser.LevelFailCounter = 0;
            }

            scoreBest.text = myUser.LevelsScores[MetaData.currentLevel + 1].ToString();
            if (myUser.LevelsScores.Count < MetaData.GetNumberOfAllLevels())
            {
                // Reaching a gate level locks that gate by its index in gateOnLevels and stores
                // the UTC start time as text.
                if (GameSettings.gateOnLevels.Contains(myUser.LevelsScores.Count))
                {
                    myUser.GateStartDate = DateTime.UtcNow.ToString();
                    myUser.GatesPassed[GameSettings.gateOnLevels.IndexOf(myUser.LevelsScores.Count)] = false;

                    Map.isPopupGateShowing = true;
                }
                else if (GameSettings.mapLevelParts.Contains(myUser.LevelsScores.Count))
                {
                    Map.lastPlayedLevel = myUser.LevelsScores.Count;
                }
                else
                {
                    Map.playMovingPlayerAnimation = true;
                }
            }
            else
            {
                // Passing the final level sets the finished flag instead of a map move.
                Map.isLastLevelPassed = true;
            }

            // Gold and booster rewards are tied to specific level numbers, so they are granted
            // only on a first completion.
            CheckInitAddingGolds();
            CheckInicialAddingBoostersAndSuperBalls();

            SingletoneAnalytics.Instance.LogUAEventLevelPass(MetaData.currentLevel + 1);
        }

        Main.isGamePaused = true;

        Map.showingMoreLivesPopup = false;

        Map.showingSpecialOfferPopup = false;

        myUser.SysLvlCalculateForToday(true, MetaData.currentLevel + 1);

        highscoreList.levelNum = MetaData.currentLevel;
        highscoreList.prevScore = oldScore;
        highscoreList.StartHighscoreChecking();

        myUser.AddUserLives(SingletoneAnalytics.EnumEventLifeGet.LevelComplete, 1);

        SaveLoadData.Instance.SaveUserDataInstance("LevelPassed" + (MetaData.currentLevel + 1).ToString(), false);

        SingletoneAchievements.gsInstance.TriggerXPAch();
        SingletoneAchievements.gsInstance.TriggerCompleteLevelAchievement();

        SingletoneAnalytics.Instance.EvFbLevelPlayed(MetaData.currentLevel + 1, true, Main.instance.scoreInCurrentLevel, Main.instance.pumpkinsInCurrentLevel);

        SingletoneAnalytics.Instance.AFWLevelStat(SingletoneAnalytics.EnumEventLevelAction.Completed, MetaData.currentLevel + 1);

        // Shows the turtle image when three quests are on hold, otherwise quest panel 1; if the
        // quest system throws, falls back to the turtle image.
        try
        {
            if (Quests.Instance.QuestsOnHoldCount() == 3)
            {
                turtleImage.SetActive(true);
            }
            else
            {
                quests.gameObject.SetActive(true);
                quests.FillQuest(1);
            }
        }
        catch (Exception)
        {
            quests.gameObject.SetActive(false);
            turtleImage.SetActive(true);
        }
    }

    public void HideCompleteLevelPopup()
    {
        SingletonePopupMain.Instance.HideLevelCompletePopup();
    }

    /// <summary>
    /// Handles challenge levels outside the arena: a first pass that meets the extra order
    /// condition earns the purple star.
    /// </summary>
    private void CheckPurpleStar()
    {
        if(SceneArena.inArenaFlag)
        {
            return;
        }

        if (myUser.IsChallengeLevelAndNotPassed(MetaData.currentLevel + 1))
        {
            if (Main.instance.CheckWokaOrderConditions())
            {
                isPurpleStarEarned = true;
                // Records the star, runs the purple star quest check and raises the stored score
                // by 10 if one exists.
                myUser.AddLevelPurpleStar(MetaData.currentLevel + 1);

                try
                {
                    Quests.Instance.CheckQuests("purple_stars", 0);
                }
                catch (Exception)
                {
                }

                if (myUser.LevelsScores.ContainsKey(MetaData.currentLevel + 1))
                {
                    // On a first completion no score is stored yet, so nothing is added here;
                    // RegularLevelSave then stores the plain score.
                    myUser.LevelsScores[MetaData.currentLevel + 1] = myUser.LevelsScores[MetaData.currentLevel + 1] + 10;
                }
            }
        }
        else if (myUser.IsChallengeLevel(MetaData.levelType))
        {
            // Challenge levels already passed only set this flag; no star is granted again.
            isChallengeLvlPassed = true;
        }

        // Called for every non-arena level; the star itself is shown only on challenge levels.
        EnablePurpleStar();
    }

    /// <summary>
    /// Loads the arena or map scene to match the current mode, then hides this popup.
    /// </summary>
    public void GoToBackToMainMenu()
    {
        if(SceneArena.inArenaFlag)
        {
            LoadingScene.LoadScene("SceneArena");
        }
        else
        {
            LoadingScene.LoadScene("SceneMap");
        }

        SingletonePopupMain.Instance.HideLevelCompletePopup();
    }

    public void BtnShareOnFb()
    {
        // Builds the share text from two localized parts around the 1-based level number of the
        // current mode.
        SingletoneFacebook.fbInstance.ShareOnFb("https://fb.me/FB_APP_LINK_ID", "Marble Woka Woka", Language.GetWithoutCaps("level_passed_share_part1") + ((SceneArena.inArenaFlag ? MetaData.currentArenaLevel : MetaData.currentLevel) + 1) + Language.GetWithoutCaps("level_passed_share_part2"), "https://game-assets.example/fb_share.jpg");
    }

    /// <summary>
    /// Grants 3 of the booster and 3 of the super ball whose unlock level equals the level just
    /// passed; each loop stops at its first match.
    /// </summary>
    private void CheckInicialAddingBoostersAndSuperBalls()
    {
        for (int i = 0; i < GameSettings.boostersUnlockingLevel.Length; i++)
        {
            if (GameSettings.boostersUnlockingLevel[i] == MetaData.currentLevel + 1)
            {
                myUser.AddUserBooster(i, 3, SingletoneAnalytics.EnumEventBoosterGet.Level);
                break;
            }
        }

        for (int i = 0; i < GameSettings.superBallsUnlockingLevel.Length; i++)
        {
            if (GameSettings.superBallsUnlockingLevel[i] == MetaData.currentLevel + 1)
            {
                myUser.AddUserSuperBall(i, 3, SingletoneAnalytics.EnumEventBoosterGet.Level);
                break;
            }
        }
    }

    private void CheckInitAddingGolds()
    {
        // Level index 0 is the first level: gives starting gold, locks close and opens the reward
        // popup after a delay.
        if (MetaData.currentLevel == 0)
        {
            closeButton.interactable = false;
            myUser.AddUserGold(GameSettings.goldAddFirstReward, "initGame", SingletoneAnalytics.EnumEventGoldWhereSpent.Init);
            StartCoroutine(ShowingGoldGiftPopup());
        }
    }

    /// <summary>
    /// Waits 5 seconds, presumably so the results animation can play first, then shows the reward
    /// popup.
    /// </summary>
    private IEnumerator ShowingGoldGiftPopup()
    {
        yield return new WaitForSeconds(5f);
        SingletonePopupMain.Instance.ShowRewardPopup();
    }

    public void PlaySoundInAnim(string soundClip)
    {
        SingletoneFXManager.instance.PlaySoundFX(soundClip);
    }

    /// <summary>
    /// Counts the shown score up in steps of 5% every 0.05 s, about 20 steps over one second.
    /// Example: tempScore 1000 shows 50, 100, and so on.
    /// </summary>
    public IEnumerator ScoreCompleteAnimation()
    {
        float tempTimeCounterForIncreasingScore = 0.0f;

        SingletoneFXManager.instance.PlaySoundFX("scoring");
        highscoreList.swapPositions = true;

        while (true)
        {
            if (tempTimeCounterForIncreasingScore < 1.0f)
            {
                tempTimeCounterForIncreasingScore += 0.05f;
                int tempScoreInLevel = (int)Mathf.Round(tempScore * tempTimeCounterForIncreasingScore / 1.0f);
                scoreComplete.text = tempScoreInLevel.ToString();
                yield return new WaitForSeconds(0.05f);
            }
            else
            {
                // Float steps may stop just short of or past 1.0, so the exact score is written
                // last.
                scoreComplete.text = tempScore.ToString();
                break;
            }
        }
        // The rate popup opens only after the count-up, then close is unlocked, undoing the locks
        // set in OnShow and CheckInitAddingGolds.
        if (myUser.RateApp())
        {
            SingletonePopupMain.Instance.ShowRateAppPopup();
        }
        closeButton.interactable = true;
    }

    /// <summary>
    /// Shows the purple star slot on every non-arena challenge level, earned or not.
    /// </summary>
    private void EnablePurpleStar()
    {
        if(!SceneArena.inArenaFlag && myUser.IsChallengeLevel(MetaData.levelType))
        {
            purpleStar.SetActive(true);
        }
    }

    public void PlayPurpleStar()
    {
        // Animates the purple star on layer 2 only when it was earned in this completion.
        if (myUser.IsChallengeLevel(MetaData.levelType) && isPurpleStarEarned)
        {
            animator.Play("PurpleStarAnim", 2);
        }
    }

    public void PlayGlowOnStar(int star)
    {
        // Fires the trigger "glow" plus the star number, e.g. "glow2", on the Animator attached to
        // this object.
        transform.GetComponent<Animator>().SetTrigger("glow"+star);
        SingletoneFXManager.instance.PlaySoundFX("hudStarAppear");
    }

    // trigger phrase in animator
    public void animPlaySaveProgress()
    {
        saveProgressAnim.SetTrigger("saveProgress");
    }

    /// <summary>
    /// Back navigation leaves only while close is unlocked; otherwise it is ignored.
    /// </summary>
    public override void ClosePopup()
    {
        if(closeButton.interactable)
        {
            GoToBackToMainMenu();
            return;
        }
    }

    public void CheckFbInPlay()
    {
        // The share button takes the next button's place only when logged in to Facebook and
        // online.
        if (SingletoneFacebook.fbInstance.IsFbLoggedIn() && Loading.CheckInternetConnectivity())
        {
            shareToFB.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(false);
        }
        else
        {
            shareToFB.gameObject.SetActive(false);
            nextButton.gameObject.SetActive(true);
        }
    }

    public override void OnClosePopup()
    {

    }
}
