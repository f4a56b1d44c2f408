/*
 * Runs one level in which chains of balls move along each LevelPath toward a hole while the
 * Shooter fires balls into them. Start charges a life, saves the level speed and starts the intro,
 * and InitStartGame sets gameIsStarted. From then on FixedUpdate drives the level on every
 * unpaused physics step: it destroys one queued ball group, runs the once-per-second timers, moves
 * the paths, checks for the end of the level and applies one pending power-up change. Ball speed
 * is shared through MetaData.speedOfBallInPath, which many steps overwrite, and speedForLevel
 * keeps the value to restore. End states pass through endGame, ballsAreInHole, isFirstBallTouchEnd
 * and time_up_flag into rewind, fail or complete popups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Main : MonoBehaviour
{
    /// <summary>
    /// ////////////////////////////////DICTIONARY SA BROJEM UNISTENIH INGREDIENT BALLOVA (BALLOVI KOJI BUDU UNISTENI SVAKI SE ODNOSE NA VEKNI OD INGREDIENATA)
    /// </summary>   
    public Dictionary<string, int> destroyedIngredientssBalls = new Dictionary<string, int>();

    /// <summary>
    /// Starts at 1000 and is put back to 1000 by CheckingInGameSpeedUp, so any real ball count is
    /// smaller and takes its place as the minimum. It then holds the number of balls the in-game
    /// speed-up lasts for.
    /// </summary>
    public int numBallsOnSpeedUp = 1000;

    /// <summary>
    /// Interval in seconds for UpdateEverySec. The accumulator must reach this value before the
    /// periodic checks run.
    /// </summary>
    float waitTime = 1.0f;
    public Dictionary<string, int> destroyedBallByType = new Dictionary<string, int>(); //DICTIONARY KOJI BROJI SKUPLJENE SPECIJALNE KUGLE

    /// <summary>
    /// Filled by AddBallsToDestroy and drained by ControlDestroyingBall one item per fixed step, in
    /// first-in, first-out order.
    /// </summary>
    Queue<BallDestroyQueueItem> ballDestroyQueue = new Queue<BallDestroyQueueItem>();

    public static Main instance;
    public GameObject ballPrefab;
    public GameObject bgRootObj;
    public Image gameBackground;
    public TutorialManager tutorialManager;
    public GameObject prefabStartAnimation;
    /// <summary>
    /// Every loop in this class runs over this array, and MyFixedUpdate is called on each entry in
    /// array order. Several checks read only index 0, so at least one path is assumed.
    /// </summary>
    public LevelPath[] pathsInLevel;
    /// <summary>
    /// Static, so other classes can read it. It is set when the level ends or a rewind is offered,
    /// and cleared by Start and by ExecuteRewind.
    /// </summary>
    public static bool endGame;
    /// <summary>
    /// When set at finish time, CheckStatusOnEndLevel takes its failure branch and does not compare
    /// the score.
    /// </summary>
    public static bool ballsAreInHole;
    public bool gameIsStarted;
    public static bool isGamePaused;
    public int tutorialStepsWatched;
    public bool isTriggedFinish;
    public bool isFirstBallTouchEnd;
    /// <summary>
    /// True from DoRewind until ExecuteRewind has put every chain back into forward motion.
    /// </summary>
    public bool isRewindActive;
    public int rewindCounter;
    public int comboCounter;
    public int speedForLevel;
    public bool globalMovingForward;
    public bool globalMoving;
    public bool initSpeedUp;
    /// <summary>
    /// Guards the in-game speed-up: CheckingInGameSpeedUp starts one only when this is false, and
    /// AccelerationInGame keeps looping while it is true.
    /// </summary>
    public bool speedUpInPlayTime;
    /// <summary>
    /// Index of the path whose tempSpeedUpCreatedBalls decides when the in-game speed-up ends.
    /// </summary>
    int speedUpInPlayTimePath;
    public int scoreInCurrentLevel;
    public int pumpkinsInCurrentLevel;
    public int strikeCounter;
    DateTime[] powerUpTime;
    /// <summary>
    /// One due time per entry of MetaData.powerUpArray, measured in timeSinceLevelStarted seconds.
    /// </summary>
    float[] powerUpTimes;
    float swapColorTime;
    /// <summary>
    /// Grows only inside UpdateEverySec, which runs only while the game is started and not paused.
    /// Power-up and swap timers therefore count played time only.
    /// </summary>
    float timeSinceLevelStarted;
    /// <summary>
    /// Wall-clock time from DateTime.Now. Unlike the other timers, it keeps counting while the game
    /// is paused.
    /// </summary>
    DateTime flowerTime;
    /// <summary>
    /// One slot per MetaData.flowerCordinates entry. A true slot is occupied, and
    /// CreateFlowerInLevel skips it.
    /// </summary>
    public bool[] flowersPlace;
    public int hittedFlowersCounter;
    public bool isSomePowerUpActivated;
    /// <summary>
    /// Read as "sticky" by BackFromStop and as "freeze" by BackFromFreeze. It is also passed to
    /// ReturnFromStopPowerCoroutune.
    /// </summary>
    public string activePowerUpName;
    /// <summary>
    /// Keeps the time left over past waitTime, so firings stay in step over time. With a fixed step
    /// of 0.03 s it reaches 1.02 after 34 steps and keeps 0.02.
    /// </summary>
    float accumulator;
    /// <summary>
    /// The backFrom and start flags below are raised elsewhere and consumed by
    /// ControlBackingFromPowerUp, one per fixed step. Each handler clears its own flag first.
    /// </summary>
    public bool backFromReversePower;
    public bool backFromSlowPower;
    public bool backFromStopPower;
    public bool backFromFreezePower;
    public bool backFromSpeedyPower;
    public bool startReversePower;
    public bool startSlowPower;
    public bool startStopPower;
    public bool startFreezePower;
    public bool startSpeedyPower;
    /// <summary>
    /// Static and rebuilt by SetSwapColorMatrix on every Start. It maps a regular ball image to its
    /// swap image, and only when both images occur in the current level.
    /// </summary>
    public static Dictionary<string, string> swapColorMatrix;
    public bool isFreezeActive;
    /// <summary>
    /// Set by EndLevelTime to stop a second arm. It is reset when a time-up ends with empty paths,
    /// when CheckStatusOnEndLevel shows the time-fail popup, and when a rewind starts.
    /// </summary>
    public bool time_up_flag;
    /// <summary>
    /// One-shot request from EndLevelTime. ControlGlobalFinishGame reads it and hands it to
    /// EndLevelTimeNew, which clears it.
    /// </summary>
    public bool timeUpFlagTrigger;
    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    public bool laserActivated;

    /// <summary>
    /// Queues a ball group to be destroyed instead of destroying it at once. The work runs later in
    /// FixedUpdate through GameLogic.CheckGapMeargingBalls2, one group per step, so nothing is
    /// processed while the game is paused.
    /// </summary>
    public void AddBallsToDestroy(LevelPath levelPath, List<int> ballsToDestroy, bool isFirst, string particleType)
    {
        var ballDestroyQueueItem = new BallDestroyQueueItem(levelPath, ballsToDestroy, isFirst, particleType);
        ballDestroyQueue.Enqueue(ballDestroyQueueItem);
    }

    void OnApplicationFocus(bool focusStatus)
    {

        // Acts only when focus is lost. Regaining focus leaves the game paused until the player
        // uses the popup.
        if (!focusStatus)
        {
            // Editors are excluded, so focus changes while developing do not pop up the pause
            // screen.
            if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
            {
                // Skips the popup if the pause popup or any other popup is already showing, so
                // popups never stack.
                if (!SingletonePopupMain.Instance.IsPopupOpened(SingletonePopupMain.PopupType.LevelPause) && !SingletonePopupMain.Instance.IsAnyPopupOpened())
                {
                    SingletonePopupMain.Instance.ShowLevelPausePopup();
                }
            }

        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Arena levels take an arena life and other levels take a normal life. GetLog tags the
        // charge, so on level index 4 the tag is "LevelStarted5" or "Arena_LevelStarted5".
        MetaData.SetBkgRatio();
        if (SceneArena.inArenaFlag)
            myUser.RemoveUserArenaLives(1, GetLog("LevelStarted"));
        else
            myUser.RemoveUserLives(1, GetLog("LevelStarted"));
        myUser.rewindsInLevel = 0;
        endGame = false;
        ballsAreInHole = false;
        // The order matters here. The level's configured speed must be saved before the next line
        // replaces it with the faster start speed, because every later restore reads
        // speedForLevel.
        speedForLevel = MetaData.speedOfBallInPath;
        MetaData.speedOfBallInPath = GameSettings.defaultSpeedOnStartInit;
        globalMovingForward = true;
        globalMoving = true;
        tutorialManager.CheckTutorialInLevel();
        // Only the intro runs here. FixedUpdate does nothing until InitStartGame sets
        // gameIsStarted.
        StartCoroutine(PlayAnimationOnStart());
        SetSwapColorMatrix();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        // While paused or before the start, nothing below runs. Timers freeze, paths stop and
        // queued destructions wait.
        if (!isGamePaused && gameIsStarted)
        {
            // The order inside a step matters. Queued destructions are applied before paths move,
            // and the finish check sees the movement from this same step. Power-up transitions run
            // last, so they take effect in the next step's movement.
            ControlDestroyingBall();

            UpdateEverySec();        // moze da se radi i u korutinama !!!!    
            ControlLevelPathMoving();
            ControlGlobalFinishGame();
            ControlBackingFromPowerUp();
        }
    }

    void ControlLevelPathMoving()
    {
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            pathsInLevel[i].MyFixedUpdate();
        }
    }

    void ControlDestroyingBall()
    {
        // At most one item is removed per step. Three groups queued in one frame take three fixed
        // steps to resolve.
        if (ballDestroyQueue.Count > 0)
        {
            var item = ballDestroyQueue.Dequeue();
            GameLogic.CheckGapMeargingBalls2(item.levelPath, item.ballsToDestroy, item.isFirst, item.particleType);
        }
    }

    public void SetSwapColorMatrix()
    {
        swapColorMatrix = new Dictionary<string, string>();
        // Example: the level has red, blue and green, and the global matrix maps red to blue and
        // blue to yellow. The result maps red to blue only, because yellow is not in the level.
        // Images in the level must be distinct, since Dictionary.Add throws on a repeated key.
        for (int i = 0; i < MetaData.typeOfballsInCurentLevel.Length; i++)
        {
            string type = MetaData.typeOfballsInCurentLevel[i].image;
            if (GameSettings.typesOfAllRegularBalls.Contains(type))
            {
                string colorToSwap = GameSettings.swapColorMatrix[type];
                bool containsSameTypeToSwap = false;
                for (int j = 0; j < MetaData.typeOfballsInCurentLevel.Length; j++)
                {
                    if (MetaData.typeOfballsInCurentLevel[j].image == colorToSwap)
                    {
                        containsSameTypeToSwap = true;
                        break;
                    }
                }
                if (containsSameTypeToSwap)
                    swapColorMatrix.Add(type, colorToSwap);
            }
        }
    }

    IEnumerator PlayAnimationOnStart()
    {
        // IsChallengeLevelAndNotPassed takes a one-based level number, so currentLevel + 1 is
        // passed.
        if (!SceneArena.inArenaFlag && myUser.IsChallengeLevelAndNotPassed(MetaData.currentLevel + 1))
        {
            SingletoneFXManager.instance.PlayMusic("musicLevelChallenge");
            // Gives the music half a second before the challenge animation. Unlike the else
            // branch, this branch does not call PlayStartAnimation.
            yield return new WaitForSeconds(0.5f);
            HUD.instance.CreateChallangeAnim();
        }
        else
        {
            // Boss levels outside the arena reuse the challenge music.
            if (!SceneArena.inArenaFlag && MetaData.allLevels[MetaData.currentLevel].bossLevel)
                SingletoneFXManager.instance.PlayMusic("musicLevelChallenge");
            else
                SingletoneFXManager.instance.PlayMusic("musicLevelNormal");
            PlayStartAnimation();
        }
    }

    public void PlayStartAnimation()
    {
        SingletoneFXManager.instance.PlaySoundFX("lvlStartParticles");
        // Creates one StartLevelAnimation per path and binds it through pathLevel, so each path
        // gets its own intro effect.
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            GameObject startAnimation = Instantiate(prefabStartAnimation);
            startAnimation.GetComponent<StartLevelAnimation>().pathLevel = pathsInLevel[i];
        }
        StartCoroutine(ShowInfoOfLevel());
    }

    /// <summary>
    /// Sets gameIsStarted, which FixedUpdate requires. Until this runs, no path moves and no timer
    /// advances.
    /// </summary>
    public void InitStartGame()
    {
        HUD.instance.SetBoostersInLevelHUD();
        Shooter.instance.CreateBallForShooter();
        Shooter.instance.AnimParticleDust();
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            pathsInLevel[i].pathHole.PlayHoleAnimationOnStart();
        }
        // The three timer setups read timeSinceLevelStarted. It is still 0 here because
        // UpdateEverySec has not run yet, so their first due times are counted from the start of
        // play.
        StartPowerUpChecking();
        StartFlowersChecking();
        StartSwapColorChecking();
        SingletoneFXManager.instance.PlayVO("vo_go");
        SingletoneFXManager.instance.PlaySoundFX("ballRoolIn");
        string tempString = Language.Get("tut_go");
        HUD.instance.CreateLabelInHud(tempString, new Color32(), 100, true, "playScale");
        StartCoroutine(AccelerationOnStart());
        gameIsStarted = true;
        // Analytics receives a one-based level number, taken from the arena index or the normal
        // index depending on SceneArena.inArenaFlag.
        SingletoneAnalytics.Instance.AFWLevelStat(SingletoneAnalytics.EnumEventLevelAction.Start,(SceneArena.inArenaFlag?MetaData.currentArenaLevel:MetaData.currentLevel)+1);
    }

    IEnumerator ShowInfoOfLevel()
    {
        // Unlike GetLog, this picks the arena index when in the arena.
        int level = SceneArena.inArenaFlag ? MetaData.currentArenaLevel : MetaData.currentLevel;
      
        if (MetaData.allLevels[level].bossLevel)
        {
            string tempString = Language.Get("boss_level");
            HUD.instance.CreateLabelInHud(tempString, new Color32(), 120, true, "playScale");
            // Waits 1.5 s so that the time label that may follow does not overlap the boss label.
            yield return new WaitForSeconds(1.5f);
        }
        // Levels with levelType 1 also show timeToCompleteLevel, formatted by HUD, under the
        // "time" label.
        if (MetaData.levelType == 1)
        {
            string tempString = Language.Get("time") + "\n" + HUD.instance.FloatSecondsToTimeFormat(MetaData.timeToCompleteLevel);
            HUD.instance.CreateLabelInHud(tempString, new Color32(), 120, true, "playScale");
        }
    }

    /// <summary>
    /// Slows the path from the start speed down to speedForLevel as path 0 produces its first
    /// numberOfBallOnStartInit balls, checking every 0.2 s. Only path 0's count is used, even when
    /// there are several paths.
    /// </summary>
    IEnumerator AccelerationOnStart()
    {

        while (!initSpeedUp)
        {
            // Example: with numberOfBallOnStartInit 30 and percentageWhenInitBallSlow 0.5, percent
            // is 15 and deference is 15. At 20 created balls the factor is (30 - 20) / 15 = 0.667.
            // With a start speed of 100 and speedForLevel 10, the speed becomes round(90 * 0.667)
            // = 60. Below 15 balls the start speed is kept.
            float percent = MetaData.numberOfBallOnStartInit * MetaData.percentageWhenInitBallSlow;
            float deference = MetaData.numberOfBallOnStartInit - percent;
            if (pathsInLevel[0].NumberOfCreatedBalls >= percent)
                MetaData.speedOfBallInPath = (int)Mathf.Round((GameSettings.defaultSpeedOnStartInit - speedForLevel) * (((float)MetaData.numberOfBallOnStartInit - pathsInLevel[0].NumberOfCreatedBalls) / deference));
            // At 30 balls the formula gives 0, and FinishInitSpeedUp puts back speedForLevel in
            // the same pass. Setting initSpeedUp then ends the loop after the wait.
            if (pathsInLevel[0].NumberOfCreatedBalls >= MetaData.numberOfBallOnStartInit)
            {
                FinishInitSpeedUp();
            }
            yield return new WaitForSeconds(0.2f);
        }
        // Runs once, after the start slow-down has finished.
        HUD.instance.ActivateChallengeHelp();
    }

    void FinishInitSpeedUp()
    {
        // Setting initSpeedUp also opens CheckingInGameSpeedUp and CheckingDistanceOfLastBall in
        // UpdateEverySec.
        initSpeedUp = true;
        MetaData.speedOfBallInPath = speedForLevel;
        tutorialManager.ActivateConditionSpeedUpEnd();

    }

    /// <summary>
    /// Undoes StartReverse. Balls that are not in a bounce, move-back or move-forward list are set
    /// to move forward but stay still, and only the last ball in the list may be set moving so that
    /// it drives the chain.
    /// </summary>
    void BackFromReverse()
    {
        backFromReversePower = false;
        isSomePowerUpActivated = false;
        MetaData.speedOfBallInPath = speedForLevel;
        globalMovingForward = true;
        globalMoving = true;

        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            // The loop leaves balls that are in the path's temp lists alone, because their motion
            // is handled through those lists.
            if (pathsInLevel[i].listOfAllBallsInPath.Count != 0)
            {
                for (int j = 0; j < pathsInLevel[i].listOfAllBallsInPath.Count; j++)
                {
                    if (j != -1 && j != pathsInLevel[i].listOfAllBallsInPath.Count)
                    {
                        if (!pathsInLevel[i].tempListBallsToMoveBack.Contains(pathsInLevel[i].listOfAllBallsInPath[j]) &&
                            !pathsInLevel[i].tempListBallsToMoveForward.Contains(pathsInLevel[i].listOfAllBallsInPath[j]) &&
                            !pathsInLevel[i].tempListBounceBalls.Contains(pathsInLevel[i].listOfAllBallsInPath[j]))
                        {
                            pathsInLevel[i].listOfAllBallsInPath[j].isMovingForward = true;
                            pathsInLevel[i].listOfAllBallsInPath[j].isBallMoving = false;
                        }
                    }
                }
                // The tail ball is left alone if it is bouncing.
                if (!pathsInLevel[i].tempListBounceBalls.Contains(pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1]))
                {
                    // The tail is restarted only if the path has created all its balls, or if the
                    // tail lies within one ball diameter of the path start. That diameter is
                    // counted in steps: with a double radius of 0.6 and a step of 0.05 it is 12
                    // steps.
                    if (pathsInLevel[i].NumberOfCreatedBalls == MetaData.numberOfBallsInCurrentLevel)
                    {
                        pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].isMovingForward = true;
                        pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].isBallMoving = true;
                    }
                    else if (pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].positionInPath <= Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath))
                    {
                        pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].isMovingForward = true;
                        pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].isBallMoving = true;
                    }
                }

            }
        }
        CylevexDebug.Log("back from reverse; Main.instance.isSomePowerUpActivated = " + Main.instance.isSomePowerUpActivated);
    }

    void BackFromSlow()
    {
        backFromSlowPower = false;
        isSomePowerUpActivated = false;
        // Slow only lowers the shared speed, so putting back speedForLevel is all that has to be
        // undone.
        MetaData.speedOfBallInPath = speedForLevel;
        CylevexDebug.Log("back from slow; Main.instance.isSomePowerUpActivated = " + Main.instance.isSomePowerUpActivated);
    }

    void BackFromSpeedy()
    {
        backFromSpeedyPower = false;
        isSomePowerUpActivated = false;
        Shooter.instance.highlighterLine.SetActive(false);
        // Undoes StartSpeedy by putting back the default shot speed and hiding the aim line.
        MetaData.speedOfBallShot = GameSettings.defaultSpeedOfShootedBall;
        CylevexDebug.Log("back from speedy; Main.instance.isSomePowerUpActivated = " + Main.instance.isSomePowerUpActivated);
    }

    /// <summary>
    /// Restarts the tail ball of each path under the same rules as BackFromReverse, then resumes
    /// global movement. If the active power-up is "sticky", it also removes the ball that carries
    /// the StickySuperBall.
    /// </summary>
    void BackFromStop()
    {
        backFromStopPower = false;
        isSomePowerUpActivated = false;
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            if (pathsInLevel[i].listOfAllBallsInPath.Count != 0)
            {
                int last = pathsInLevel[i].listOfAllBallsInPath.Count - 1;
                if (!pathsInLevel[i].tempListBounceBalls.Contains(pathsInLevel[i].listOfAllBallsInPath[last]))
                {
                    // Same tail rule as in BackFromReverse: the path is fully created, or the tail
                    // is within a ball diameter of the start.
                    if (pathsInLevel[i].NumberOfCreatedBalls == MetaData.numberOfBallsInCurrentLevel)
                    {
                        pathsInLevel[i].listOfAllBallsInPath[last].isMovingForward = true;
                        pathsInLevel[i].listOfAllBallsInPath[last].isBallMoving = true;
                    }
                    else if (pathsInLevel[i].listOfAllBallsInPath[last].positionInPath <= Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath))
                    {
                        pathsInLevel[i].listOfAllBallsInPath[last].isMovingForward = true;
                        pathsInLevel[i].listOfAllBallsInPath[last].isBallMoving = true;
                    }
                }

            }
        }
        globalMovingForward = true;
        globalMoving = true;

        if (activePowerUpName == "sticky")
        {
            // FindObjectOfType returns the first StickySuperBall it finds. The Ball is taken from
            // its parent transform and removed from its path with toDestroy set.
            StickySuperBall tempSticky = FindObjectOfType<StickySuperBall>();
            if (tempSticky != null)
            {
                Ball tempBall = tempSticky.transform.parent.gameObject.GetComponent<Ball>();
                tempBall.pathLevel.RemoveBallFromPath(tempBall, toDestroy: true);
            }
        }
        CylevexDebug.Log("back from stop; Main.instance.isSomePowerUpActivated = " + Main.instance.isSomePowerUpActivated);
    }

    void BackFromFreeze()
    {
        backFromFreezePower = false;
        isSomePowerUpActivated = false;
        // Same restart rule as BackFromStop, without the sticky step.
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            if (pathsInLevel[i].listOfAllBallsInPath.Count != 0)
            {
                if (!pathsInLevel[i].tempListBounceBalls.Contains(pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1]))
                {
                    if (pathsInLevel[i].NumberOfCreatedBalls == MetaData.numberOfBallsInCurrentLevel)
                    {
                        pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].isMovingForward = true;
                        pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].isBallMoving = true;
                    }
                    else if (pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].positionInPath <= Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath))
                    {
                        pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].isMovingForward = true;
                        pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].isBallMoving = true;
                    }
                }
            }
        }
        globalMovingForward = true;
        globalMoving = true;
        // Only the "freeze" name is cleared here, together with the HUD freeze effect, so other
        // active names stay as they are.
        if (activePowerUpName == "freeze")
        {
            CylevexDebug.Log("main stop frezze");
            activePowerUpName = string.Empty;
            HUD.instance.RemoveFreezeEff();        
        }     
    }

    void StartReverse()
    {
        // The flag is cleared first so that the next fixed step does not start the reverse again.
        startReversePower = false;
        globalMovingForward = false;
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            if (pathsInLevel[i].listOfAllBallsInPath.Count > 0)
            {
                // Stops every ball that is not in a temp list and marks it as not moving forward.
                for (int j = 0; j < pathsInLevel[i].listOfAllBallsInPath.Count; j++)
                {
                    if (j != -1 && j != pathsInLevel[i].listOfAllBallsInPath.Count)
                    {
                        if (!pathsInLevel[i].tempListBallsToMoveBack.Contains(pathsInLevel[i].listOfAllBallsInPath[j]) &&
                           !pathsInLevel[i].tempListBallsToMoveForward.Contains(pathsInLevel[i].listOfAllBallsInPath[j]) &&
                           !pathsInLevel[i].tempListBounceBalls.Contains(pathsInLevel[i].listOfAllBallsInPath[j]))
                        {
                            pathsInLevel[i].listOfAllBallsInPath[j].isBallMoving = false;
                            pathsInLevel[i].listOfAllBallsInPath[j].isMovingForward = false;

                        }

                    }
                }
                // Index 0 becomes the only driver and moves backward. The return is scheduled
                // after GameSettings.timeOfReversePowerUp through StaticCorourines.
                pathsInLevel[i].listOfAllBallsInPath[0].GetComponent<Ball>().isBallMoving = true;
                pathsInLevel[i].listOfAllBallsInPath[0].GetComponent<Ball>().isMovingForward = false;
            }

        }
        StaticCorourines.instance.ReturnFromReversePowerCoroutune(GameSettings.timeOfReversePowerUp);
    }

    /// <summary>
    /// Changes no speed here. All the work is in the coroutine started through StaticCorourines,
    /// and BackFromSlow later puts back speedForLevel.
    /// </summary>
    void StartSlow()
    {
        startSlowPower = false;

        StaticCorourines.instance.ReturnFromSlowPowerCoroutune();
    }

    void StartSpeedy()
    {
        startSpeedyPower = false;
        Shooter.instance.highlighterLine.SetActive(true);
        // A fixed shot speed of 12 while speedy is active. BackFromSpeedy puts back
        // GameSettings.defaultSpeedOfShootedBall.
        MetaData.speedOfBallShot = 12f;

        StaticCorourines.instance.ReturnFromSpeedyPowerCoroutune();
    }

    /// <summary>
    /// Stops every ball that is not in a temp list and clears globalMoving. The return coroutine
    /// receives activePowerUpName, which lets BackFromStop handle the "sticky" case.
    /// </summary>
    void StartStop()
    {
        startStopPower = false;
        globalMoving = false;
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            for (int j = 0; j < pathsInLevel[i].listOfAllBallsInPath.Count; j++)
            {
                if (j != -1 && j != pathsInLevel[i].listOfAllBallsInPath.Count)
                {
                    if (!pathsInLevel[i].tempListBallsToMoveBack.Contains(pathsInLevel[i].listOfAllBallsInPath[j]) &&
                        !pathsInLevel[i].tempListBallsToMoveForward.Contains(pathsInLevel[i].listOfAllBallsInPath[j]) &&
                        !pathsInLevel[i].tempListBounceBalls.Contains(pathsInLevel[i].listOfAllBallsInPath[j]))
                    {
                        pathsInLevel[i].listOfAllBallsInPath[j].isBallMoving = false;

                    }

                }
            }
        }
        StaticCorourines.instance.ReturnFromStopPowerCoroutune(activePowerUpName);
    }

    /// <summary>
    /// Same stop as StartStop. This method does not start a return coroutine, and BackFromFreeze
    /// runs when backFromFreezePower is raised.
    /// </summary>
    void StartFreeze()
    {
        startFreezePower = false;
        globalMoving = false;
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            for (int j = 0; j < pathsInLevel[i].listOfAllBallsInPath.Count; j++)
            {
                if (j != -1 && j != pathsInLevel[i].listOfAllBallsInPath.Count)
                {
                    if (!pathsInLevel[i].tempListBallsToMoveBack.Contains(pathsInLevel[i].listOfAllBallsInPath[j]) &&
                        !pathsInLevel[i].tempListBallsToMoveForward.Contains(pathsInLevel[i].listOfAllBallsInPath[j]) &&
                        !pathsInLevel[i].tempListBounceBalls.Contains(pathsInLevel[i].listOfAllBallsInPath[j]))
                    {
                        pathsInLevel[i].listOfAllBallsInPath[j].isBallMoving = false;

                    }

                }
            }
        }
    }

    /// <summary>
    /// An else-if chain, so only one transition runs per fixed step. Returns from power-ups are
    /// checked before starts. If a return flag and a start flag are both set, the start runs on the
    /// next step.
    /// </summary>
    void ControlBackingFromPowerUp()
    {
        if (backFromReversePower)
        {
            BackFromReverse();
        }
        else if (backFromSlowPower)
        {
            BackFromSlow();
        }
        else if (backFromStopPower)
        {
            BackFromStop();
        }
        else if (backFromFreezePower)
        {
            BackFromFreeze();
        }
        else if (backFromSpeedyPower)
        {
            BackFromSpeedy();
        }
        else if (startReversePower)
        {
            StartReverse();
        }
        else if (startSlowPower)
        {
            StartSlow();
        }
        else if (startStopPower)
        {
            StartStop();
        }
        else if (startFreezePower)
        {
            StartFreeze();
        }
        else if (startSpeedyPower)
        {
            StartSpeedy();
        }
    }

    void ControlGlobalFinishGame()
    {
        // && binds tighter than ||, so this reads: every path is empty, and either every path has
        // created all its balls or endGame is already set.
        if (AreAllListsEmpty() && AreNumOfCreatedBallsRiched() || (AreAllListsEmpty() && Main.endGame))
        {
            // isTriggedFinish makes this block run only once per level, even though the condition
            // stays true on later steps.
            if (!isTriggedFinish)
            {
                isTriggedFinish = true;
                endGame = true;
                // The shooter's current, flying and next balls are destroyed and both type strings
                // cleared, so no further shot is possible.
                Destroy(Shooter.instance.currentBallToShoot);
                Destroy(Shooter.instance.FlyingBall);
                Destroy(Shooter.instance.nextBallToShoot);
                Shooter.instance.typeBallNextToShoot = string.Empty;
                Shooter.instance.typeBallToShoot = string.Empty;

                HUD.instance.DisableBoosterButtons();
                // Balls reached the hole, so the level goes straight to the fail evaluation.
                if (ballsAreInHole)
                {
                    CheckStatusOnEndLevel();
                }
                else
                {
                    // Otherwise the curve-clear bonus runs and ends by calling
                    // CheckStatusOnEndLevel. When levelType is 5, nothing more is started from
                    // here.
                    if (MetaData.levelType != 5 && !ballsAreInHole)
                    {
                        StartCoroutine(CurveClearBonusCoroutine());
                    }
                }
            }
        }
        else
        {
            // Set by TriggerEndGameBallsInHole or DieLevel. The rewind is offered only once no
            // shot is in flight and no path is shifting balls forward or back.
            if (isFirstBallTouchEnd && !endGame)
            {
                if (Shooter.instance.FlyingBall == null && CheckingBallMovingForward() && CheckingBallMovingBackward())
                {
                    StartCoroutineShowRewind(Language.Get("balls_not_destroyed"));
                }
                else
                {
                    // Clears the flag while balls are still settling, so this branch stops
                    // checking until the flag is set again.
                    isFirstBallTouchEnd = false;
                }
            }
            else
            {
                // The time-up request is handled here only when the first two branches did not
                // apply.
                if (timeUpFlagTrigger)
                    EndLevelTimeNew();

            }
        }
    }

    /// <summary>
    /// Returns true when no path has balls waiting to move forward, and false as soon as one does.
    /// </summary>
    public bool CheckingBallMovingForward()
    {

        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            if (pathsInLevel[i].tempListBallsToMoveForward.Count != 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns true when no path has balls waiting to move back.
    /// </summary>
    public bool CheckingBallMovingBackward()
    {

        for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
        {
            if (pathsInLevel[i].tempListBallsToMoveBack.Count != 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// With zero paths this returns true.
    /// </summary>
    public bool AreAllListsEmpty()
    {
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            if (pathsInLevel[i].listOfAllBallsInPath.Count != 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Needs an exact match on every path. A path that has created fewer balls than
    /// numberOfBallsInCurrentLevel makes this false.
    /// </summary>
    public bool AreNumOfCreatedBallsRiched()
    {
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            if (pathsInLevel[i].NumberOfCreatedBalls != MetaData.numberOfBallsInCurrentLevel)
            {
                return false;
            }
        }
        return true;
    }

    public void TriggerEndGameBallsInHole()
    {
        Shooter.instance.DisableShooter();
        // Does not end the level itself. ControlGlobalFinishGame reads isFirstBallTouchEnd on a
        // later step.
        isFirstBallTouchEnd = true;
    }

    public void StartCoroutineShowRewind(string taskText)
    {
        // endGame is set before the popup logic, so the isFirstBallTouchEnd branch in
        // ControlGlobalFinishGame does not start a second rewind.
        endGame = true;
        ShowRewindNew(taskText);
    }

    private void ShowRewindNew(string taskText)
    {
        SingletonePopupMain.Instance.ShowBlockerPopup();

        StaticCorourines.instance.StopAllActiveCoroutines();
        // If the paths emptied in the meantime, the blocker is taken down and the normal finish
        // check ends the level.
        if (AreAllListsEmpty())
        {
            SingletonePopupMain.Instance.HideBlockerPopup();
            return;
        }
        HUD.instance.CreateEndLevelLabel(Language.Get("oh_no"));
        SingletoneFXManager.instance.PlaySoundFX("ohNoEndLevel");
        StaticCorourines.instance.StopAllActiveCoroutines();
        // Pausing stops FixedUpdate's work while the label and the two-second wait run.
        isGamePaused = true;
        StartCoroutine(ShowRewindFinal(taskText));

    }

    IEnumerator ShowRewindFinal(string taskText)
    {
        yield return new WaitForSeconds(2f);
        // The lists are checked again after the wait. If they are empty the blocker is only
        // hidden; otherwise the continue popup is shown with the given text.
        if (AreAllListsEmpty())
        {
            SingletonePopupMain.Instance.HideBlockerPopup();
        }
        else
        {
            SingletonePopupMain.Instance.ShowLevelContinuePopup(taskText);
        }
    }

    /// <summary>
    /// Ends the level as a loss. Move lists are cleared, every ball is stopped, and the tail ball
    /// alone is set moving forward. The game is then unpaused and the speed ramps up. Once the
    /// paths are empty, ControlGlobalFinishGame sees endGame with ballsAreInHole and calls
    /// CheckStatusOnEndLevel.
    /// </summary>
    public void DieLevel()
    {
        Main.endGame = true;
        Main.ballsAreInHole = true;
        isFirstBallTouchEnd = true;
        globalMovingForward = true;

        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            if (pathsInLevel[i].listOfAllBallsInPath.Count != 0)
            {
                pathsInLevel[i].tempListBallsToMoveBack.Clear();
                pathsInLevel[i].tempListBallsToMoveForward.Clear();

                for (int j = 0; j < pathsInLevel[i].listOfAllBallsInPath.Count; j++)
                {
                    pathsInLevel[i].listOfAllBallsInPath[j].isBallMoving = false;
                    pathsInLevel[i].listOfAllBallsInPath[j].isMovingForward = false;
                }
                pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].isBallMoving = true;
                pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].isMovingForward = true;
            }
        }
        AddDataTomyUserFeffect();

        isGamePaused = false;


        // Started by name, so this string must match the coroutine method's name exactly.
        StartCoroutine("IncreseSpeedOnEnd");
    }

    void AddDataTomyUserFeffect()
    {
        // Outside the arena, these stats are recorded only when currentLevel equals the number of
        // stored level scores. In every other case fEffect is turned off.
        if (!SceneArena.inArenaFlag && (MetaData.currentLevel != myUser.LevelsScores.Count))
        {
            myUser.fEffect = false;         //ne pokazuj za vise preskocenih levelova
            return;
        }

        int ballsToCreate = 0;
        int ballsInGame = 0;
        // Example: two paths with 50 and 40 planned balls, 30 and 40 created, and 12 and 5 balls
        // on the path. This gives ballsToCreate 20 and ballsInGame 17.
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            ballsToCreate += pathsInLevel[i].arrayOfBallsForPathCurrentLevel.Length - pathsInLevel[i].NumberOfCreatedBalls;
            ballsInGame += pathsInLevel[i].listOfAllBallsInPath.Count;
        }
        myUser.ballsToCreate = ballsToCreate;
        myUser.ballsInGame = ballsInGame;

        // For levelType 1 with a HUD present, the remaining time is taken from
        // HUD.tempTimeInLevel. In all other cases it is 0.
        if (MetaData.levelType == 1 && HUD.instance != null)
        {
            myUser.timeLeft = HUD.instance.tempTimeInLevel;
        }
        else
        {
            myUser.timeLeft = 0;
        }

        myUser.fEffect = true;
    }

    /// <summary>
    /// Prepares each non-empty path for a rewind. Balls are lined up from the hole, the temp lists
    /// are cleared, every ball is stopped with stepsOfMoving set to 1, and index 0 becomes the
    /// backward driver. rewindAmount is the fraction of the path the chain must fall behind.
    /// </summary>
    public void DoRewind(float rewindAmount)
    {
        isRewindActive = true;
        StaticCorourines.instance.StopAllActiveCoroutines();
        globalMovingForward = false;
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            if (pathsInLevel[i].listOfAllBallsInPath.Count != 0)
            {
                pathsInLevel[i].LineUpBallFromHole();
                pathsInLevel[i].tempListBallsToMoveBack.Clear();
                pathsInLevel[i].tempListBallsToMoveForward.Clear();
                pathsInLevel[i].tempListBounceBalls.Clear();
                for (int j = 0; j < pathsInLevel[i].listOfAllBallsInPath.Count; j++)
                {
                    pathsInLevel[i].listOfAllBallsInPath[j].isBallMoving = false;
                    pathsInLevel[i].listOfAllBallsInPath[j].isMovingForward = false;
                    pathsInLevel[i].listOfAllBallsInPath[j].stepsOfMoving = 1;
                }
                if (pathsInLevel[i].listOfAllBallsInPath.Count != 0)
                {
                    pathsInLevel[i].listOfAllBallsInPath[0].isBallMoving = true;
                    pathsInLevel[i].listOfAllBallsInPath[0].isMovingForward = false;
                }
            }

        }
        StartCoroutine(ExecuteRewind(rewindAmount));
    }

    /// <summary>
    /// Returns true when every ball on the path lies below (int)(length * percent). For a path of
    /// 1000 points at 0.5 the limit is 500, so a ball at 499 passes and one at 500 does not. Null
    /// balls and positions outside 0..length are skipped, and an empty path counts as returned.
    /// </summary>
    bool CheckIfBallsReturnedToHalf(LevelPath path, float percent = 0.5f)
    {
        if (path.listOfAllBallsInPath.Count == 0)
            return true;
        for (int i = 0; i < path.listOfAllBallsInPath.Count; i++)
        {
            if (path.listOfAllBallsInPath[i] == null || path.listOfAllBallsInPath[i].positionInPath > path.pathCordinatesArray.Length || path.listOfAllBallsInPath[i].positionInPath < 0)
                continue;
            if (path.listOfAllBallsInPath[i].positionInPath >= (int)(path.pathCordinatesArray.Length * percent))
                return false;
        }
        return true;
    }

    IEnumerator ExecuteRewind(float rewindAmount)
    {
        // Waits one physics step before unpausing, so FixedUpdate resumes with the flags DoRewind
        // set.
        yield return new WaitForFixedUpdate();
        isGamePaused = false;
        isFirstBallTouchEnd = false;
        time_up_flag = false;
        bool tempStopCondition = true;
        while (tempStopCondition)
        {
            yield return new WaitForSeconds(0.01f);
            tempStopCondition = false;
            // Each pass adds 1 to the speed until it reaches 200, so the rewind speeds up the
            // longer it runs.
            if (MetaData.speedOfBallInPath < 200)
                MetaData.speedOfBallInPath++;

            for (int i = 0; i < pathsInLevel.Length; i++)
            {

                // The loop keeps going while any path still has a ball beyond the limit.
                if (!CheckIfBallsReturnedToHalf(pathsInLevel[i], rewindAmount))
                {
                    tempStopCondition = true;
                    break;
                }

            }
        }

        yield return new WaitForFixedUpdate();
        // Restores the level speed, then holds every ball still for one second before forward
        // motion resumes.
        MetaData.speedOfBallInPath = speedForLevel;
        endGame = false;
        globalMovingForward = false;
        globalMoving = false;
        for (int i = 0; i < pathsInLevel.Length; i++)
        {

            if (pathsInLevel[i].listOfAllBallsInPath.Count != 0)
            {
                for (int j = 0; j < pathsInLevel[i].listOfAllBallsInPath.Count; j++)
                {
                    pathsInLevel[i].listOfAllBallsInPath[j].isMovingForward = false;
                    pathsInLevel[i].listOfAllBallsInPath[j].isBallMoving = false;
                }
            }
        }
        yield return new WaitForSeconds(1f);
        globalMovingForward = true;
        globalMoving = true;
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            if (pathsInLevel[i].listOfAllBallsInPath.Count != 0)
            {
                for (int j = 0; j < pathsInLevel[i].listOfAllBallsInPath.Count; j++)
                {
                    pathsInLevel[i].listOfAllBallsInPath[j].isMovingForward = true;
                    pathsInLevel[i].listOfAllBallsInPath[j].isBallMoving = false;
                }
                // Only the tail ball is set moving, and the rest follow it as in normal play.
                pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].isMovingForward = true;
                pathsInLevel[i].listOfAllBallsInPath[pathsInLevel[i].listOfAllBallsInPath.Count - 1].isBallMoving = true;

                pathsInLevel[i].tempListBallsToMoveBack.Clear();
                pathsInLevel[i].tempListBallsToMoveForward.Clear();
                pathsInLevel[i].tempListBounceBalls.Clear();
            }
        }
        isRewindActive = false;
        // Hides the blocker shown earlier by ShowRewindNew or EndLevelMovesCoroutine.
        SingletonePopupMain.Instance.HideBlockerPopup();
    }

    IEnumerator IncreseSpeedOnEnd()
    {
        // Each 0.1 s step adds counter squared, so the speed grows by 1, 4, 9, 16 and so on: 1, 5,
        // 14 and 30 above the start after four steps. It stops at
        // GameSettings.maxSpeedOfBallWhenGameOver.
        int counter = 1;
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            MetaData.speedOfBallInPath += counter * counter;
            counter++;
            if (MetaData.speedOfBallInPath > GameSettings.maxSpeedOfBallWhenGameOver)
            {
                MetaData.speedOfBallInPath = GameSettings.maxSpeedOfBallWhenGameOver;
                break;
            }
        }
    }

    /// <summary>
    /// The final evaluation of the level. The blocker is hidden, the shooter disabled, and the game
    /// marked ended and paused, then the popup is chosen from ballsAreInHole, the level type and
    /// the first star score.
    /// </summary>
    public void CheckStatusOnEndLevel()
    {
        SingletonePopupMain.Instance.HideBlockerPopup();
        if (Shooter.instance.FlyingBall != null)
        {
            Destroy(Shooter.instance.FlyingBall);
        }
        Shooter.instance.DisableShooter();
        endGame = true;
        isGamePaused = true;
        if (ballsAreInHole)
        {
            // Reaching the hole counts as a loss. The popup's flag is true only for a levelType 1
            // time-up with a score below the first star, and that case also clears time_up_flag.
            if (MetaData.levelType == 1 && time_up_flag && Main.instance.scoreInCurrentLevel < MetaData.scoreStars[0])
            {
                SingletonePopupMain.Instance.ShowLevelFailPopup(true);
                time_up_flag = false;

            }
            else
            {
                SingletonePopupMain.Instance.ShowLevelFailPopup(false);
            }
        }
        else
        {
            // When the paths were cleared, reaching scoreStars[0] wins after a one-second delay. A
            // lower score fails with the flag set.
            if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[0])
            {

                StartCoroutine(TriggerSuccssesLevel());
            }
            else
            {
                SingletonePopupMain.Instance.ShowLevelFailPopup(true);
            }
        }
    }

    /// <summary>
    /// Every required entry must be matched by destroyedBallByType under the key "ball_" plus the
    /// entry's key, with at least the required count. For example, a requirement of 5 for "red"
    /// needs destroyedBallByType["ball_red"] to be at least 5. A missing key fails, and an empty
    /// requirement list passes.
    /// </summary>
    public bool CheckWokaOrderConditions()
    {
        foreach (KeyValuePair<string, int> requiredBalls in MetaData.cylevexOrderRequiredBalls)
        {
            if (destroyedBallByType.ContainsKey("ball_" + requiredBalls.Key))
            {
                if (destroyedBallByType["ball_" + requiredBalls.Key] < requiredBalls.Value)
                    return false;
            }
            else
                return false;

        }
        return true;
    }

    public IEnumerator TriggerSuccssesLevel()
    {
        yield return new WaitForSeconds(1f);
        SingletonePopupMain.Instance.ShowLevelCompletePopup();
    }

    /// <summary>
    /// Awards the curve-clear bonus on each path in turn, with the blocker shown. One award of 100
    /// points is given every 0.05 s, at lastDestroyedBallPositionInPath, and that position is moved
    /// 1000 points further each time.
    /// </summary>
    IEnumerator CurveClearBonusCoroutine()
    {
        SingletonePopupMain.Instance.ShowBlockerPopup();
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            // The loop condition keeps the index inside pathCordinatesArray. For a path of 3001
            // points starting at 0, awards fall at 0, 1000 and 2000, which gives 300 points. The
            // path then stops because 3000 is not less than 3000.
            while (pathsInLevel[i].lastDestroyedBallPositionInPath < pathsInLevel[i].pathCordinatesArray.Length - 1)
            {
                yield return new WaitForSeconds(0.05f);
                Vector3 tempCord = new Vector3(pathsInLevel[i].pathCordinatesArray[pathsInLevel[i].lastDestroyedBallPositionInPath][0],
                   pathsInLevel[i].pathCordinatesArray[pathsInLevel[i].lastDestroyedBallPositionInPath][1], -1f);
                HUD.instance.IncreseScore(100, tempCord);
                pathsInLevel[i].lastDestroyedBallPositionInPath = pathsInLevel[i].lastDestroyedBallPositionInPath + 1000;
                GameObject tempParticle = Instantiate(TextureResources.instance.clearPathParticle, tempCord, Quaternion.identity);
                SingletoneFXManager.instance.PlaySoundFX("lvlSucceed");
                // Each particle destroys itself after 2 s, so the bonus leaves no objects behind.
                Destroy(tempParticle, 2f);

            }

        }
        SingletonePopupMain.Instance.HideBlockerPopup();
        // Always ends in the final evaluation once every path has been walked.
        CheckStatusOnEndLevel();
    }

    IEnumerator EndLevelMovesCoroutine()
    {
        SingletonePopupMain.Instance.ShowBlockerPopup();
        StaticCorourines.instance.StopAllActiveCoroutines();

        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            // Polls every 0.1 s until no shot is in flight and no path is shifting balls. Only
            // then does the level count as out of moves.
            if (Shooter.instance.FlyingBall == null && CheckingBallMovingBackward() && CheckingBallMovingForward())
            {
                // Paths that are already empty are left to ControlGlobalFinishGame.
                if (AreAllListsEmpty())
                {
                    SingletonePopupMain.Instance.HideBlockerPopup();
                    yield break;
                }
                HUD.instance.CreateEndLevelLabel("Your out of moves");
                StaticCorourines.instance.StopAllActiveCoroutines();
                // Waits two physics steps before pausing, so pending path updates can finish.
                yield return new WaitForFixedUpdate();
                yield return new WaitForFixedUpdate();
                isGamePaused = true;
                break;
            }
        }

        yield return new WaitForSeconds(2f);

        // Reaching scoreStars[0] ends with the hole animation. Otherwise the shooter is disabled
        // and a rewind is offered, unless the paths are empty.
        if (scoreInCurrentLevel >= MetaData.scoreStars[0])
            CreateFlyingHoleAnimation();
        else
        {
            Shooter.instance.DisableShooter();
            endGame = true;
            if (AreAllListsEmpty())
            {
                CreateFlyingHoleAnimation();
            }
            else
            {
                CylevexDebug.Log("END LVL Moves: nema zvezdicu, probaj da prikazes rewind");
                StartCoroutineShowRewind(Language.Get("out_of_moves"));
            }
        }
    }
    public void EndLevelMoves()
    {
        StartCoroutine(EndLevelMovesCoroutine());
    }
    /// <summary>
    /// Arms the time-up only when no shot is in flight, no balls are shifting and it is not already
    /// armed. A call made while balls are still moving does nothing, so the caller must call again.
    /// </summary>
    public void EndLevelTime()
    {
        if (Shooter.instance.FlyingBall == null && CheckingBallMovingBackward() && CheckingBallMovingForward() && !time_up_flag)
        {
            timeUpFlagTrigger = true;
            time_up_flag = true;
        }
    }

    /// <summary>
    /// The time-up version of ShowRewindNew. It clears the trigger, shows the blocker and, if the
    /// paths are empty, resets time_up_flag and returns so the normal finish check ends the level.
    /// </summary>
    private void EndLevelTimeNew()
    {
        timeUpFlagTrigger = false;
        SingletonePopupMain.Instance.ShowBlockerPopup();

        StaticCorourines.instance.StopAllActiveCoroutines();
        if (AreAllListsEmpty())
        {
            SingletonePopupMain.Instance.HideBlockerPopup();
            time_up_flag = false;
            return;
        }
        HUD.instance.CreateEndLevelLabel(Language.Get("time_up"));
        StaticCorourines.instance.StopAllActiveCoroutines();
        isGamePaused = true;
        StartCoroutine(EndLevelTimeNewWait());
    }

    /// <summary>
    /// Same outcome logic as the end of EndLevelMovesCoroutine, with the out_of_time text for the
    /// rewind.
    /// </summary>
    IEnumerator EndLevelTimeNewWait()
    {
        yield return new WaitForSeconds(2f);

        if (scoreInCurrentLevel >= MetaData.scoreStars[0])
            CreateFlyingHoleAnimation();
        else
        {
            Shooter.instance.DisableShooter();
            endGame = true;
            if (AreAllListsEmpty())
            {
                CreateFlyingHoleAnimation();
            }
            else
            {
                CylevexDebug.Log("END LVL Time: nema zvezdicu, probaj da prikazes rewind");
                StartCoroutineShowRewind(Language.Get("out_of_time"));
            }
        }
    }

    public void CheckLevelFinishedAfterIngredients()
    {
        // Once HUD reports every ingredient collected, the final evaluation runs even though balls
        // may still be on the paths.
        if (HUD.instance.AreAllIngredientsBallCollected())
        {
            Main.instance.CheckStatusOnEndLevel();
        }
    }   // OVDE SPECIJALIZOVANO NA FINISH ZA EVERY ING

    void CreateFlyingHoleAnimation()
    {
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            // One FlyingHoleAnimation per path, each placed at z -2 and bound to its path.
            GameObject holeAnimation = Instantiate(TextureResources.instance.holeAnimOnEnd, new Vector3(0f, 0f, -2f), Quaternion.identity);
            holeAnimation.GetComponent<FlyingHoleAnimation>().levelPath = pathsInLevel[i];
        }
    }

    void StartPowerUpChecking()
    {
        powerUpTimes = new float[MetaData.powerUpArray.Length];
        for (int i = 0; i < powerUpTimes.Length; i++)
        {
            // The first appearance of each power-up falls at a random delay between its
            // timeNextCreatingFrom and timeNextCreatingEnd.
            powerUpTimes[i] = timeSinceLevelStarted + UnityEngine.Random.Range(MetaData.powerUpArray[i].timeNextCreatingFrom, MetaData.powerUpArray[i].timeNextCreatingEnd);
        }
    }

    void StartFlowersChecking()
    {
        // Index 0 and index 1 of flowerAppearanceTimeInLevel bound the random delay in seconds.
        // Index 2 is passed to FlowerCoroutine.
        if (MetaData.flowerAppearanceTimeInLevel != null && MetaData.flowerAppearanceTimeInLevel.Length > 0)
        {
            flowerTime = System.DateTime.Now.AddSeconds(UnityEngine.Random.Range(MetaData.flowerAppearanceTimeInLevel[0], MetaData.flowerAppearanceTimeInLevel[1]));
            flowersPlace = new bool[MetaData.flowerCordinates.Length];
        }
    }

    void StartSwapColorChecking()
    {
        // A swapColorBallPercentage of 0 turns colour swapping off. CheckingSwapColor is then
        // never called, so no swap time is needed.
        if (MetaData.swapColorBallPercentage != 0)
        {
            swapColorTime = timeSinceLevelStarted + GameSettings.swapColorTimer;
        }
    }

    void UpdateEverySec()
    {
        timeSinceLevelStarted += Time.fixedDeltaTime;
        accumulator += Time.fixedDeltaTime; //this is what you want to do every Time.fixedDeltaTime, in your update.

        // Runs at most once per fixed step and subtracts waitTime instead of resetting, which
        // keeps any time left over.
        if (accumulator >= waitTime)
        {
            if (MetaData.powerUpArray.Length != 0)
                CheckingPowerUps();
            if (MetaData.flowerAppearanceTimeInLevel != null && MetaData.flowerAppearanceTimeInLevel.Length > 0)
                CheckingFlowers();
            if (initSpeedUp && !endGame)
                CheckingInGameSpeedUp();
            if (MetaData.swapColorBallPercentage != 0)
                CheckingSwapColor();
            // Runs every second, whatever the level settings are.
            CheckingDistanceOfLastBall(); //VAZNA
            accumulator -= waitTime;
        }
    }

    void CheckingPowerUps()
    {
        for (int i = 0; i < powerUpTimes.Length; i++)
        {
            // A power-up that is due is created and its next due time is drawn at once. The time
            // is rescheduled even if CreatePowerUp finds no suitable ball.
            if (powerUpTimes[i] < timeSinceLevelStarted)
            {
                CreatePowerUp(i);
                powerUpTimes[i] = timeSinceLevelStarted + UnityEngine.Random.Range(MetaData.powerUpArray[i].timeNextCreatingFrom, MetaData.powerUpArray[i].timeNextCreatingEnd);
            }
        }
    }

    void CreatePowerUp(int numOfPowerUp)
    {

        // Picks a random path. If that path is empty, no power-up appears this time.
        int numOfLevelPath = UnityEngine.Random.Range(0, pathsInLevel.Length);
        if (pathsInLevel[numOfLevelPath].listOfAllBallsInPath.Count != 0)
        {
            int numInPath = UnityEngine.Random.Range(0, pathsInLevel[numOfLevelPath].listOfAllBallsInPath.Count);
            string powerType = MetaData.powerUpArray[numOfPowerUp].name;
            float durationOfPower = MetaData.powerUpArray[numOfPowerUp].durationOfPower;
            int maxChance = 0;

            //AKO BALL IMA SPECIAL TYPE, PRAVI VECNA RANDOM RAMDOM DOK NE NADJE REGULAR BALL KOJI NEMA POWER VEC
            while (pathsInLevel[numOfLevelPath].listOfAllBallsInPath[numInPath].specialBallType != string.Empty || pathsInLevel[numOfLevelPath].listOfAllBallsInPath[numInPath].powerUpType != string.Empty || !GameSettings.typesOfAllBalls.Contains(pathsInLevel[numOfLevelPath].listOfAllBallsInPath[numInPath].ballType))
            {
                // At most four candidates are tried: the first pick and three re-picks. Re-picks
                // are made for balls that already have a special type or a power-up, or whose
                // ballType is not listed in GameSettings.typesOfAllBalls.
                if (maxChance == 3)
                    return;
                numInPath = UnityEngine.Random.Range(0, pathsInLevel[numOfLevelPath].listOfAllBallsInPath.Count);
                maxChance++;
            }

            pathsInLevel[numOfLevelPath].listOfAllBallsInPath[numInPath].scaleAnimation.SetTrigger("createPowerUp");
            // The ball runs the power-up for durationOfPower and shows the sprite for its type.
            pathsInLevel[numOfLevelPath].listOfAllBallsInPath[numInPath].PowerUpCoroutine(durationOfPower, powerType);
            pathsInLevel[numOfLevelPath].listOfAllBallsInPath[numInPath].ballPowerSprite.GetComponent<SpriteRenderer>().sprite =
            TextureResources.instance.GetPowerSpriteByType(powerType);
        }
    }

    void CheckingFlowers()
    {
        // Creates a flower once the wall-clock due time has passed, then draws the next due time.
        if (System.DateTime.Compare(flowerTime, System.DateTime.Now) < 0)
        {
            CreateFlowerInLevel();
            flowerTime = System.DateTime.Now.AddSeconds(UnityEngine.Random.Range(MetaData.flowerAppearanceTimeInLevel[0], MetaData.flowerAppearanceTimeInLevel[1]));
        }
    }


    void CreateFlowerInLevel()
    {
        // Only path 0 is considered, and its ball at index 0 must have reached the slot's
        // flowerMinPositionInPath. As with power-ups, there are up to four tries before giving up.
        int indexInArrayOfFLowers = UnityEngine.Random.Range(0, flowersPlace.Length);
        int maxiChance = 0;
        if (pathsInLevel[0].listOfAllBallsInPath.Count != 0)
        {
            while (flowersPlace[indexInArrayOfFLowers] || pathsInLevel[0].listOfAllBallsInPath[0].GetComponent<Ball>().positionInPath < MetaData.flowerMinPositionInPath[indexInArrayOfFLowers])
            {
                if (maxiChance == 3)
                    return;
                indexInArrayOfFLowers = UnityEngine.Random.Range(0, flowersPlace.Length);
                maxiChance++;
            }
            // Marks the slot as occupied before the flower is created, so later picks skip it.
            flowersPlace[indexInArrayOfFLowers] = true;
            Flower tempFlower = Instantiate(TextureResources.instance.flowerPrefab).GetComponent<Flower>();
            tempFlower.positionIndexOnLevel = indexInArrayOfFLowers;
            tempFlower.transform.position = MetaData.flowerCordinates[indexInArrayOfFLowers];
            tempFlower.GetComponent<SpriteRenderer>().sprite = TextureResources.instance.GetRandomFlowerSprite();
            tempFlower.FlowerCoroutine(MetaData.flowerAppearanceTimeInLevel[2]);

            // Child 0 of the flower is shown only when GameSettings.winterEdition is set.
            if (GameSettings.winterEdition)
                tempFlower.transform.GetChild(0).gameObject.SetActive(true);
            else
                tempFlower.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Starts an in-game speed-up only if, on every path, fewer than 6 balls remain, not all balls
    /// have been created, no speed-up is running and nothing is moving back or forward. The first
    /// path that fails returns without starting anything.
    /// </summary>
    void CheckingInGameSpeedUp()
    {
        int numBalls = 0;
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            if (pathsInLevel[i].listOfAllBallsInPath.Count < 6 && (pathsInLevel[i].arrayOfBallsForPathCurrentLevel.Length != pathsInLevel[i].NumberOfCreatedBalls && !speedUpInPlayTime) &&
                pathsInLevel[i].tempListBallsToMoveBack.Count == 0 && pathsInLevel[i].tempListBallsToMoveForward.Count == 0)
            {
                // numBalls is the smaller of path 0's uncreated balls and half of
                // numberOfBallOnStartInit. With 8 uncreated balls and a start count of 30, the
                // result is 8. Because this always reads path 0, the minimum is taken on the first
                // path that qualifies.
                if ((pathsInLevel[0].arrayOfBallsForPathCurrentLevel.Length - pathsInLevel[0].NumberOfCreatedBalls) <
                    (int)Mathf.Round(MetaData.numberOfBallOnStartInit / 2))
                    numBalls = pathsInLevel[0].arrayOfBallsForPathCurrentLevel.Length - pathsInLevel[0].NumberOfCreatedBalls;
                else
                    numBalls = (int)Mathf.Round(MetaData.numberOfBallOnStartInit / 2);
                if (numBallsOnSpeedUp > numBalls)
                {
                    numBallsOnSpeedUp = numBalls;
                    speedUpInPlayTimePath = i;
                }
                pathsInLevel[i].tempSpeedUpCreatedBalls = 0;
            }
            else
            {
                // Resets the minimum to its large starting value, so the next check measures
                // again.
                if (!speedUpInPlayTime)
                    numBallsOnSpeedUp = 1000;
                return;
            }

        }
        speedUpInPlayTime = true;
        StartCoroutine(AccelerationInGame());
    }

    IEnumerator AccelerationInGame()
    {
        // Stops the coroutines managed by StaticCorourines, then jumps to speed 150 after a
        // physics step and slows back to speedForLevel.
        StaticCorourines.instance.StopAllActiveCoroutines();
        yield return new WaitForFixedUpdate();
        MetaData.speedOfBallInPath = 150;
        while (speedUpInPlayTime)
        {
            // Example: numBallsOnSpeedUp 10 and a ratio of 0.5 give percent 5 and deference 5. At
            // 7 created balls with speedForLevel 30, the speed is round(120 * 3 / 5) = 72. At 10
            // created balls the speed-up ends and speedForLevel is put back.
            float percent = numBallsOnSpeedUp * MetaData.percentageWhenInitBallSlow;
            float deference = numBallsOnSpeedUp - percent;
            if (pathsInLevel[speedUpInPlayTimePath].tempSpeedUpCreatedBalls >= percent)
                MetaData.speedOfBallInPath = (int)Mathf.Round((150 - speedForLevel) * (((float)numBallsOnSpeedUp - pathsInLevel[speedUpInPlayTimePath].tempSpeedUpCreatedBalls) / deference));
            if (pathsInLevel[speedUpInPlayTimePath].tempSpeedUpCreatedBalls >= numBallsOnSpeedUp)
            {
                speedUpInPlayTime = false;
                MetaData.speedOfBallInPath = speedForLevel;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    void CheckingDistanceOfLastBall()
    {
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            if (pathsInLevel[i].listOfAllBallsInPath.Count != 0)
            {
                // Skipped while the level has ended, a power-up is active, any speed-up is running
                // or the start slow-down is unfinished.
                if (endGame || isSomePowerUpActivated || speedUpInPlayTime || !initSpeedUp)
                    continue;
                // Progress of the ball at index 0 as a fraction of the path length. At 920 out of
                // 1000 it is 0.92.
                float tempSpeed = (float)pathsInLevel[i].listOfAllBallsInPath[0].positionInPath / (float)pathsInLevel[i].pathCordinatesArray.Length;
                if (tempSpeed > 0.9f)
                {

                    // Beyond 90% the speed is capped at 15. If speedForLevel is below 15 it is
                    // left as it is, and break stops later paths from putting back speedForLevel.
                    if (speedForLevel >= 15)
                    {
                        MetaData.speedOfBallInPath = 15;
                    }
                    break;
                }
                else
                    MetaData.speedOfBallInPath = speedForLevel;
            }
        }
    }

    void CheckingSwapColor()
    {
        // The swap is due when the timer has passed. The next swap is then set a fixed
        // GameSettings.swapColorTimer of play time later.
        if (swapColorTime < timeSinceLevelStarted)
        {
            SwapColorsOnAllBalls();
            swapColorTime = timeSinceLevelStarted + GameSettings.swapColorTimer;
        }
    }

    void SwapColorsOnAllBalls()
    {
        CylevexDebug.Log("swap");
        for (int i = 0; i < pathsInLevel.Length; i++)
        {
            if (pathsInLevel[i].listOfAllBallsInPath.Count != 0)
            {
                for (int j = 0; j < pathsInLevel[i].listOfAllBallsInPath.Count; j++)
                {
                    // Only balls with isSwapBall change colour, and the last ball in each list is
                    // always skipped.
                    if (j > -1 && j != pathsInLevel[i].listOfAllBallsInPath.Count - 1 && pathsInLevel[i].listOfAllBallsInPath[j].isSwapBall)
                    {
                        pathsInLevel[i].listOfAllBallsInPath[j].SwapBallColor();
                    }
                }
            }
        }
    }

    public void IncreseIngredientsBall(string ballType) //OVDE BROJI DESTROYED INGREDIENT BALLS ZA PLAYERA
    {
        // The first destroyed ball of a type adds the key with a count of 1. Each later one adds
        // 1.
        if (destroyedIngredientssBalls.ContainsKey(ballType))
        {
            destroyedIngredientssBalls[ballType] += 1;
        }
        else
        {
            destroyedIngredientssBalls.Add(ballType, 1);
        }
    }

    /// <summary>
    /// Uses MetaData.currentLevel plus one in both branches. The arena only adds the "Arena_"
    /// prefix.
    /// </summary>
    string GetLog(string description)
    {
        if(SceneArena.inArenaFlag)
        return ("Arena_" + description + (MetaData.currentLevel + 1));
        else
        return (description + (MetaData.currentLevel + 1));
    }
}
