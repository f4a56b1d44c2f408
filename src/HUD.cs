/*
 * Drives the in-level heads-up display: the animated score counter and slider with star markers,
 * the time and moves counters, the challenge and ingredient order panels, booster buttons,
 * friends' avatars on the score bar, floating text labels and the freeze overlay. Other code
 * reaches it through the static instance set in Awake. SetAllHUDElements lays everything out at
 * level start, after which Update ticks the timer and the booster hint animation while the game
 * runs unpaused. Score flows through IncreseScore, which updates Main's total at once and lets a
 * coroutine count the shown number up and fire star effects as thresholds pass.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class HUD : MonoBehaviour
{
    /// <summary>
    /// Single access point for other scripts; Awake overwrites it, so the most recently awakened
    /// HUD wins.
    /// </summary>
    public static HUD instance;

    public Slider scoreSlide;
    public GameObject labelPrefab;
    public RectTransform avatarRoot;
    public GameObject prefabAvatar;

    public Text levelText;
    public Text scoreText;
    public Text movesText;
    public Text timeText;

    public GameObject movesRoot;
    public GameObject timeRoot;
    public GameObject wokaOrderRoot;
    public GameObject wokaOrderItemPrefab;
    public GameObject wokaOrderHelpRoot;

    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public GameObject star1Mobile;
    public GameObject star2Mobile;
    public GameObject star3Mobile;
    public GameObject starPurple;

    public Button[] boostersButtons;
    public GameObject boosterToolTip;

    public GameObject challangeAnim;
    public GameObject challangeParticlesPrefab;
    public GameObject freezeSilverEffPrefab;
    public GameObject freezeSilverEffTemp;

    /// <summary>
    /// Elapsed time of the current score count-up, compared against
    /// GameSettings.timeOfIncreasingScoreInHud to interpolate the shown score.
    /// </summary>
    public float tempTimeCounterForIncreasingScore = 0f;
    /// <summary>
    /// Level total just before the latest IncreseScore call; the count-up starts from here.
    /// </summary>
    public int tempStartScoreOnAdding = 0;
    public int tempDifferenceOfScoreOnAdding = 0;
    /// <summary>
    /// Score currently shown by the count-up; star thresholds are checked against this, not against
    /// Main's real total.
    /// </summary>
    int tempScoreInLevel = 0;
    /// <summary>
    /// Seconds counted up from zero on untimed levels, or seconds remaining on countdown levels.
    /// </summary>
    public float tempTimeInLevel = 0f;

    /// <summary>
    /// Seconds since the last booster hint animation; waitTimeAnimation is the gap before the next
    /// one, starting at 5 seconds.
    /// </summary>
    float timerAnimation = 0f;
    float waitTimeAnimation = 5f;

    bool isWokaTaskFinished = false;
    public Image fillBarCreatedBalls;

    /// <summary>
    /// One-shot guards so each star's effect and sound fire at most once; nothing in this class
    /// clears them.
    /// </summary>
    bool isStar1Enabled = false;
    bool isStar2Enabled = false;
    bool isStar3Enabled = false;

    public GameObject pumpkinRoot;
    public Text pumpkinCount;

    void Awake()
    {
        instance = this;
        // On screens narrower than the configured minimum ratio the canvas scales by width alone
        // (match value 0), so the layout fits horizontally.
        if (Maths.GetAspectRatio() < GameSettings.aspectRatioMin)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        }
    }

	// Update is called once per frame
	void Update ()
	{
        // Timer and booster hints advance only while a level is running and not paused, so pausing
        // freezes the clock.
        if (!Main.isGamePaused && Main.instance.gameIsStarted)
        {
            ChangeTimeOfLevel();
            PlayBoosterButtonAnim();
        }
	}

    /// <summary>
    /// Adds points and spawns a floating label; Main.instance.scoreInCurrentLevel changes
    /// immediately while the shown number catches up over time.
    /// </summary>
    public void IncreseScore(int points, Vector3 positionOfScoreLabel, string additionalStringForLabel = "", Color32 additionalTextColor = default(Color32),string fromWhere = "")
    {
        // Stopping by name works because the coroutine is also started by name below; an
        // unfinished count-up is dropped, and the new one starts from the full previous total.
        StopCoroutine("ChangeScoreInTextAndSlider");

        CreateScoreLabel(points, positionOfScoreLabel, additionalStringForLabel, additionalTextColor,fromWhere);

        tempStartScoreOnAdding = Main.instance.scoreInCurrentLevel;
        tempDifferenceOfScoreOnAdding = points;
        tempTimeCounterForIncreasingScore = 0f;

        Main.instance.scoreInCurrentLevel += points;
        StartCoroutine("ChangeScoreInTextAndSlider");
    }

    /// <summary>
    /// Every 0.05 seconds, after an extra first wait of 0.05, moves the shown score linearly toward
    /// the target; e.g. start 1000, +200, duration 0.5: at 0.25 seconds it shows 1000 + round(200 ×
    /// 0.25 / 0.5) = 1100.
    /// </summary>
    IEnumerator ChangeScoreInTextAndSlider()
    {
        yield return new WaitForSeconds(0.05f);
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            if (tempTimeCounterForIncreasingScore < GameSettings.timeOfIncreasingScoreInHud)
            {
                tempTimeCounterForIncreasingScore += 0.05f;
                tempScoreInLevel = tempStartScoreOnAdding + (int)Mathf.Round((tempDifferenceOfScoreOnAdding * tempTimeCounterForIncreasingScore) / GameSettings.timeOfIncreasingScoreInHud);
                this.scoreText.GetComponent<Text>().text = tempScoreInLevel.ToString();

                // The slider's maxValue is scoreStars[3] (set in SetStarsForCurentLevelHUD), so it
                // is only written while not past that top value.
                if (this.scoreSlide.GetComponent<Slider>().value <= MetaData.scoreStars[3])
                {
                    this.scoreSlide.GetComponent<Slider>().value = tempScoreInLevel;
                }
                UpdateStarsInHUD();
            }
            else
            {
                // Once the duration has passed, the real total is written so rounding never leaves
                // the text short of Main's score.
                this.scoreText.GetComponent<Text>().text = Main.instance.scoreInCurrentLevel.ToString();
                if (this.scoreSlide.GetComponent<Slider>().value <= MetaData.scoreStars[3])
                {
                    this.scoreSlide.GetComponent<Slider>().value = Main.instance.scoreInCurrentLevel;
                }
                UpdateStarsInHUD();
                break;
            }
        }
    }

    /// <summary>
    /// Label position is the given point scaled by 100 into HUD local units; text is the extra
    /// string followed by "\n+points", e.g. "Combo" and 50 give "Combo\n+50", and zero points leave
    /// only the extra string.
    /// </summary>
    public void CreateScoreLabel(int points, Vector3 positionOfScoreLabel, string additionalStringForLabel, Color32 additionalTextColor,string fromWhere)
    {
        Vector3 labelPos = new Vector3(positionOfScoreLabel.x * 100, positionOfScoreLabel.y * 100, -2);
        string tempString = string.Empty;

        if (points != 0)
        {
            tempString = "\n+" + points;
        }

        string labelText = (additionalStringForLabel + tempString);


		var animationTrigger = "playUp";

        // Score from a "strike" uses the faster rise animation so its labels clear sooner.
        if (fromWhere == "strike")
        {
            animationTrigger = "playUpFast";
        }

		CreateLabelInHud (
			labelText,
			additionalTextColor,
			30,
			true,
			animationTrigger,
			labelPos
			);
    }

    /// <summary>
    /// Power-up names reuse the score label style; the default Color32 makes CreateLabelInHud fall
    /// back to white.
    /// </summary>
    public void CreatePowerUpLabel (string powerUpType, Vector3 labelPosition)
	{
		CreateLabelInHud (
			powerUpType,
			new Color32(),
			30,
			true,
			"playUp",
			new Vector3 (labelPosition.x * 100, labelPosition.y * 100, -2)
		);
    }

    /// <summary>
    /// Large (size 80) static label at the HUD origin, kept for
    /// GameSettings.timeOfShowingOutMovesTimeLabel seconds; music is stopped at the same time.
    /// </summary>
    public void CreateEndLevelLabel(string txt)
    {
		CreateLabelInHud (
			txt,
			new Color32 (),
			80,
			false,
			"playUp",
			new Vector3 (),
			GameSettings.timeOfShowingOutMovesTimeLabel
		);

        SingletoneFXManager.instance.StopMusic();
    }

	/// <summary>
	/// Shared label factory: the prefab's first child holds both the Text and the Animator, and the
	/// instance destroys itself after lblDieTime seconds.
	/// </summary>
	public void CreateLabelInHud(
		string lblText = "",
		Color32 lblColor = new Color32(),
		int lblFontSize = 30,
		bool lblPlay = true,
		string lblPlayType = "playUp", 
		Vector3 lblPosition = new Vector3(),
		float lblDieTime = 1.5f
		) {
		
		GameObject labelObj = Instantiate(labelPrefab, lblPosition, Quaternion.identity);
		labelObj.SetActive(true);
		labelObj.name = "label";
		labelObj.transform.GetChild(0).GetComponent<Text>().text = lblText;

		// A fully transparent black color stands for "no color given" and becomes opaque white, so
		// that exact color cannot be requested.
		if (lblColor.ToString () == (new Color32 (0, 0, 0, 0)).ToString ()) {
			labelObj.transform.transform.GetChild(0).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
		} else {
			labelObj.transform.GetChild(0).GetComponent<Text>().color = lblColor;
		}

		labelObj.transform.transform.GetChild(0).GetComponent<Text>().fontSize = lblFontSize;
		// Capping resizeTextMaxSize at the font size keeps best-fit sizing from growing text
		// beyond the requested size.
		labelObj.transform.transform.GetChild(0).GetComponent<Text>().resizeTextMaxSize = lblFontSize;

		labelObj.transform.SetParent(this.transform);
		labelObj.transform.SetAsLastSibling();
		labelObj.transform.localScale = new Vector3(1, 1, 1);
		// Position is set again after SetParent because reparenting keeps the world position; this
		// puts the label at the requested local point with z of -2.
		labelObj.transform.localPosition = new Vector3(lblPosition.x, lblPosition.y, -2);

		if (lblPlay) labelObj.transform.transform.GetChild(0).GetComponent<Animator>().SetTrigger(lblPlayType);
		Destroy(labelObj, lblDieTime);

	}

    /// <summary>
    /// On levels with no time limit the counter rises each frame; otherwise it falls, and once it
    /// is at or below zero EndLevelTime is called on every tick until Main.endGame is set.
    /// </summary>
    public void ChangeTimeOfLevel()
    {
        if (!Main.endGame)
        {
            if (MetaData.timeToCompleteLevel == 0) //if timeToCompleteLevel is 0. we have timeToCompleteLevel else we set time to complete
            {
                tempTimeInLevel += Time.deltaTime;
            }
            else
            {
                if (tempTimeInLevel <= 0) // if time is out, start end level
                {
                    Main.instance.EndLevelTime();
                }

                // The decrement runs while the value is still non-negative, so the counter can end
                // one frame's worth below zero before stopping.
                if (tempTimeInLevel >= 0)
                {
                    tempTimeInLevel -= Time.deltaTime;
                }
            }
            UpdateTimeInOfLevelInHud();
        }
    }

    public void UpdateTimeInOfLevelInHud()
    {
        this.timeText.GetComponent<Text>().text = FloatSecondsToTimeFormat(tempTimeInLevel);
    }

    /// <summary>
    /// Chooses a format by size: above 600 seconds "mm:ss" (754 gives "12:34"), 60 to 600 uses the
    /// single-minute branch, 10 to 60 shows whole seconds (42.7 gives "42"), under 10 drops the
    /// leading zero (7.3 gives "07" then "7"), and negatives give "0".
    /// </summary>
    public string FloatSecondsToTimeFormat(float seconds)
    {
        double time = seconds;
        TimeSpan t = TimeSpan.FromSeconds(time);
        if (time > 600)
        {
            return new DateTime(t.Ticks).ToString("mm") + ":" + new DateTime(t.Ticks).ToString("ss");
        }
        else if (time >= 60 && time <= 600)
        {
            return new DateTime(t.Ticks).ToString("m") + ":" + new DateTime(t.Ticks).ToString("ss");
        }
        else if (time >= 10 && time <= 60)
        {
            return new DateTime(t.Ticks).ToString("ss");
        }
        else if (time >= 0 && time <= 10)
        {
            // Substring(1) removes the first digit of the two-digit seconds, which is always zero
            // in this range.
            return new DateTime(t.Ticks).ToString("ss").Substring(1);
        }
        return "0";
    }

    /// <summary>
    /// Refreshes the remaining counts on the order panel; each item's GameObject name is its ball
    /// type and serves as the lookup key.
    /// </summary>
    public void UpdateWokaOrderBalls()
    {
        if (!SceneArena.inArenaFlag && myUser.IsChallengeLevel(MetaData.levelType) && !myUser.IsLevelChallengePassed(MetaData.currentLevel + 1)) // if is challenge level
        {
            foreach (Transform ball in wokaOrderRoot.transform)
            {
                string one = ball.name;
                if (Main.instance.destroyedBallByType.ContainsKey(one))
                {
                    // Challenge items are named "ball_<key>", so Substring(5) strips that prefix
                    // to reach the required-count dictionary, while destroyed counts are keyed by
                    // the full name.
                    if (Main.instance.destroyedBallByType[one] >= MetaData.cylevexOrderRequiredBalls[one.Substring(5)])
                    {
                        // When the goal is met, the count text (child 1) is hidden and child 2 is
                        // shown in its place.
                        ball.GetChild(1).gameObject.SetActive(false);
                        ball.GetChild(2).gameObject.SetActive(true);
                    }
                    else
                    {
                        // Shows what is still needed, e.g. 10 required and 3 destroyed gives "x7";
                        // types with no destroyed entry keep their starting text.
                        ball.GetChild(1).GetComponent<Text>().text = "x" + (System.Convert.ToInt32(MetaData.cylevexOrderRequiredBalls[one.Substring(5)]) - System.Convert.ToInt32(Main.instance.destroyedBallByType[one])).ToString();
                    }
                }
            }
            // The flag ensures the completion effects run only once even though this method runs
            // after every destroyed ball.
            if (!isWokaTaskFinished && Main.instance.CheckWokaOrderConditions())
            {
                FinishWokaOrderTask();
            }
        }
        else if (MetaData.levelType == 5)
        { // if is sugar level
            foreach (Transform ball in wokaOrderRoot.transform)
            {
                string one = ball.name;
                // Ingredient items carry the full ball type as their name, so the destroyed count
                // and GetIngredientsBallCount use it as is.
                if (Main.instance.destroyedIngredientssBalls.ContainsKey(one))
                {
                    if (Main.instance.destroyedIngredientssBalls[one] >= GetIngredientsBallCount(one))
                    {
                        ball.GetChild(1).gameObject.SetActive(false);
                        ball.GetChild(2).gameObject.SetActive(true);
                    }
                    else
                    {
                        ball.GetChild(1).GetComponent<Text>().text = "x" + (GetIngredientsBallCount(one) - Main.instance.destroyedIngredientssBalls[one]).ToString();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the finished flag before anything else, so the arena case, which shows no effects,
    /// still counts as finished.
    /// </summary>
    public void FinishWokaOrderTask()
    {
        isWokaTaskFinished = true;
        if (!SceneArena.inArenaFlag)
        {
            starPurple.transform.GetChild(1).gameObject.SetActive(true);
            starPurple.GetComponent<Animator>().SetTrigger("PlayStar");
            SingletoneFXManager.instance.PlaySoundFX("collectStar3");
            // One particle per order item; each gets the item's name so SetPositions can place it
            // from that HUD item.
            foreach (Transform ball in wokaOrderRoot.transform)
            {
                GameObject challangeAnimObj = Instantiate(challangeParticlesPrefab);
                challangeAnimObj.transform.SetParent(this.transform);
                challangeAnimObj.transform.localScale = new Vector3(1, 1, 1);
                challangeAnimObj.GetComponent<ChallengeHUDParticle>().ballName = ball.name;
                challangeAnimObj.GetComponent<ChallengeHUDParticle>().SetPositions();
            }
        }
    }

    /// <summary>
    /// Compares the animated score, not the real one, so stars light up as the counter passes
    /// scoreStars[0], [1] and [2]; star 1 plays its animation state directly, while stars 2 and 3
    /// enable children and use a trigger.
    /// </summary>
    public void UpdateStarsInHUD()
    {
        if (tempScoreInLevel >= MetaData.scoreStars[0] && !isStar1Enabled)
        {
            star1Mobile.GetComponent<Animator>().Play("ScoreShootingStarAnimation");
            star1.GetComponent<Animator>().Play("ScoreShootingStarAnimation");
            SingletoneFXManager.instance.PlaySoundFX("collectStar1");
            isStar1Enabled = true;
        }
        if (tempScoreInLevel >= MetaData.scoreStars[1] && !isStar2Enabled)
        {
            star2Mobile.transform.GetChild(1).gameObject.SetActive(true);
            star2Mobile.GetComponent<Animator>().SetTrigger("PlayStar");
            star2.transform.GetChild(1).gameObject.SetActive(true);
            star2.transform.GetChild(2).gameObject.SetActive(true);
            star2.GetComponent<Animator>().SetTrigger("PlayStar");
            SingletoneFXManager.instance.PlaySoundFX("collectStar2");
            isStar2Enabled = true;
        }
        if (tempScoreInLevel >= MetaData.scoreStars[2] && !isStar3Enabled)
        {
            star3Mobile.transform.GetChild(1).gameObject.SetActive(true);
            star3Mobile.GetComponent<Animator>().SetTrigger("PlayStar");
            star3.transform.GetChild(1).gameObject.SetActive(true);
            star3.transform.GetChild(2).gameObject.SetActive(true);
            star3.GetComponent<Animator>().SetTrigger("PlayStar");
            SingletoneFXManager.instance.PlaySoundFX("collectStar3");
            isStar3Enabled = true;
        }
    }

    public void UpdateMovesInHUD()
    {
        // The level ends exactly when the count hits zero; timed levels set moves to -1 in
        // SetMovesInLeftBarHUD, so this never fires for them.
        if (MetaData.numberOfMoves == 0)
        {
            Main.instance.EndLevelMoves();
        }
        ;
        movesText.GetComponent<Text>().text = MetaData.numberOfMoves.ToString();
    }

    /// <summary>
    /// At random intervals highlights one usable booster: the first gap is 5 seconds, later gaps
    /// are whole numbers from 7 to 14 since the integer Random.Range excludes its maximum.
    /// </summary>
    void PlayBoosterButtonAnim()
    {
        if (!Main.isGamePaused)
        {
            timerAnimation += Time.deltaTime;
            if (timerAnimation >= waitTimeAnimation)
            {
                timerAnimation = 0f;
                waitTimeAnimation = (float)UnityEngine.Random.Range(7, 15);


                List<int> idList = new List<int>();
                for (int i = 0; i < boostersButtons.Length; i++)
                {
                    if (boostersButtons[i].interactable == true)
                    {
                        idList.Add(i);
                    }
                }
                // Nothing plays when every booster button is disabled, for example right after a
                // booster was used.
                if (idList.Count > 0)
                {
                    int boosterId = idList[UnityEngine.Random.Range(0, idList.Count)];
                    boostersButtons[boosterId].GetComponent<Animation>().Play();
                    boostersButtons[boosterId].transform.GetChild(3).GetComponent<ParticleSystem>().Play();
                }
            }
        }
    }

    public void UpdateFillBarCreated()
    {
        if (MetaData.levelType != 1) //timed levels
        {
            // Fraction of the level's balls already spawned on the first path, e.g. 30 of 120
            // gives a fill of 0.25; countdown levels (type 1) leave the bar untouched.
            fillBarCreatedBalls.fillAmount = ((float)Main.instance.pathsInLevel[0].NumberOfCreatedBalls / (float)MetaData.numberOfBallsInCurrentLevel);
        }
    }

    /// <summary>
    /// Sets the stars for curent level.
    /// </summary>
    public void SetStarsForCurentLevelHUD()
    {
        // scoreStars needs at least four entries: three star thresholds and the top score, which
        // becomes the slider's maximum.
        scoreSlide.maxValue = MetaData.scoreStars[3];
        // Each marker sits at its threshold's share of the slider height; e.g. thresholds 1000,
        // 2500, 4000 with top 5000 and height 400 give y 80, 200 and 320, and the float cast
        // prevents integer division from yielding zero.
        star1.transform.localPosition = new Vector3(0, MetaData.scoreStars[0] / (float)MetaData.scoreStars[3] * scoreSlide.GetComponent<RectTransform>().rect.height);
        star2.transform.localPosition = new Vector3(0, MetaData.scoreStars[1] / (float)MetaData.scoreStars[3] * scoreSlide.GetComponent<RectTransform>().rect.height);
        star3.transform.localPosition = new Vector3(0, MetaData.scoreStars[2] / (float)MetaData.scoreStars[3] * scoreSlide.GetComponent<RectTransform>().rect.height);
        tempScoreInLevel = 0;
    }

    /// <summary>
    /// Sets the current level in top bar HUD.
    /// </summary>
    public void SetCurrentLevelInTopBarHUD()
    {
        // Level indices are zero-based internally; the title shows them one-based.
        var l = SceneArena.inArenaFlag ? MetaData.currentArenaLevel + 1 : MetaData.currentLevel + 1;
        levelText.GetComponent<Text>().text = Language.Get("level_name") + " " + l;
    }

    /// <summary>
    /// Sets the moves in left bar HUD.
    /// </summary>
    public void SetMovesInLeftBarHUD()
    {
        switch (MetaData.levelType)
        {
            case 2: // moves level
                movesText.GetComponent<Text>().text = MetaData.numberOfMoves.ToString();
                break;
            default: // timed lvl
                // -1 keeps UpdateMovesInHUD's zero check from ending levels that are not
                // move-limited.
                MetaData.numberOfMoves = -1;				//Not used on timed level
                break;
        }
    }

    /// <summary>
    /// Only countdown levels (type 1) start from the time limit; all others start the counter at
    /// zero.
    /// </summary>
    public void SetTimeToComleteLevel()
    {
        switch (MetaData.levelType)
        {
            case 1: // countDown level
                tempTimeInLevel = MetaData.timeToCompleteLevel;
                break;
            default: // countUp lvl
                tempTimeInLevel = 0;
                break;
        }
        UpdateTimeInOfLevelInHud();
    }

    /// <summary>
    /// Sets the left bar depending on level type. (moves or time To Complete)
    /// </summary>
    public void SetMovesOrTimeBar()
    {
        // Only moves levels (type 2) show the moves box; every other type shows the timer.
        switch (MetaData.levelType)
        {
            case 1: // countDown level
                movesRoot.SetActive(false);
                timeRoot.SetActive(true);
                break;
            case 2: // moves level
                movesRoot.SetActive(true);
                timeRoot.SetActive(false);
                break;
            default: // timed lvl
                movesRoot.SetActive(false);
                timeRoot.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Required count of an ingredient type is its entries in the level data times the number of
    /// paths, e.g. 3 stone entries on 2 paths need 6; unknown types give 0.
    /// </summary>
    public int GetIngredientsBallCount(string ballType)
    {
        if (ballType == "ball_stone")
        {
            return (MetaData.stoneBallsInLevel.Length * Main.instance.pathsInLevel.Length);
        }
        if (ballType == "ball_gem")
        {
            return (MetaData.gemBallsInLevel.Length * Main.instance.pathsInLevel.Length);
        }
        if (ballType == "ball_lava")
        {
            return (MetaData.lavaBallsInLevel.Length * Main.instance.pathsInLevel.Length);
        }
        if (ballType == "ball_gummy_remover")
        {
            return (MetaData.gummyRemoverBallsInLevel.Length * Main.instance.pathsInLevel.Length);
        }
        return 0;
    }

    /// <summary>
    /// A type absent from the level counts as done, while a present type with no destroyed entry
    /// yet counts as not done; all four must be done for true.
    /// </summary>
    public bool AreAllIngredientsBallCollected()
    {
        bool stone = true;
        bool gem = true;
        bool lava = true;
        bool gummy = true;

        if (!IsArrayNullOrEmtpy(MetaData.stoneBallsInLevel))
        {
            if (Main.instance.destroyedIngredientssBalls.ContainsKey("ball_stone") == true)
            {
                if (Main.instance.destroyedIngredientssBalls["ball_stone"] < GetIngredientsBallCount("ball_stone"))
                {
                    stone = false;
                }
            }
            else stone = false;
        }
        if (!IsArrayNullOrEmtpy(MetaData.gemBallsInLevel))
        {
            if (Main.instance.destroyedIngredientssBalls.ContainsKey("ball_gem") == true)
            {
                if (Main.instance.destroyedIngredientssBalls["ball_gem"] < GetIngredientsBallCount("ball_gem"))
                {
                    gem = false;
                }
            }
            else gem = false;
        }
        if (!IsArrayNullOrEmtpy(MetaData.lavaBallsInLevel))
        {
            if (Main.instance.destroyedIngredientssBalls.ContainsKey("ball_lava") == true)
            {
                if (Main.instance.destroyedIngredientssBalls["ball_lava"] < GetIngredientsBallCount("ball_lava"))
                {
                    lava = false;
                }
            }
            else lava = false;
        }
        if (!IsArrayNullOrEmtpy(MetaData.gummyRemoverBallsInLevel))
        {
            if (Main.instance.destroyedIngredientssBalls.ContainsKey("ball_gummy_remover") == true)
            {
                if (Main.instance.destroyedIngredientssBalls["ball_gummy_remover"] < GetIngredientsBallCount("ball_gummy_remover"))
                {
                    gummy = false;
                }
            }
            else gummy = false;
        }
        if (stone && gem && lava && gummy)
        {
            return true;
        }
        return false;
    }

    private bool IsArrayNullOrEmtpy(int[] array)
    {
        if (array == null)
        {
            return true;
        }
        if (array.Length == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds the order panel at level start; the help button root is hidden first and shown only
    /// if a required ball is a power-up type.
    /// </summary>
    public void SetWokaOrderBallsHUD()
    {
        wokaOrderHelpRoot.SetActive(false);
        switch (MetaData.levelType)
        {
            case 6:
                // Already passed challenges and arena play get no order panel; purple star and
                // items stay unset, and UpdateWokaOrderBalls skips passed challenges too.
                if (myUser.IsLevelChallengePassed(MetaData.currentLevel + 1) || SceneArena.inArenaFlag)
                {
                    return;
                }
                starPurple.SetActive(true);
                foreach (KeyValuePair<string, int> requiredBall in MetaData.cylevexOrderRequiredBalls)
                {
                    GameObject obj = GameObject.Instantiate(wokaOrderItemPrefab, new Vector3(), Quaternion.identity);
                    obj.transform.SetParent(wokaOrderRoot.transform);
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    obj.transform.GetChild(0).GetComponent<Image>().sprite = TextureResources.instance.GetSpriteByBallType("ball_" + requiredBall.Key);
                    obj.transform.GetChild(1).GetComponent<Text>().text = "x" + requiredBall.Value;
                    // The "ball_" prefix here is what UpdateWokaOrderBalls strips back off with
                    // Substring(5).
                    obj.name = "ball_" + requiredBall.Key;
                    if (IsWokaPowerUpBall(requiredBall.Key))
                    {
                        wokaOrderHelpRoot.SetActive(true);
                    }
                }
                break;
            case 5: // sugar level
                if (!IsArrayNullOrEmtpy(MetaData.stoneBallsInLevel))
                {
                    CreateIngedientsBalls("ball_stone");
                }
                if (!IsArrayNullOrEmtpy(MetaData.gemBallsInLevel))
                {
                    CreateIngedientsBalls("ball_gem");
                }
                if (!IsArrayNullOrEmtpy(MetaData.lavaBallsInLevel))
                {
                    CreateIngedientsBalls("ball_lava");
                }
                if (!IsArrayNullOrEmtpy(MetaData.gummyRemoverBallsInLevel))
                {
                    CreateIngedientsBalls("ball_gummy_remover");
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ingredient items are named by the plain ball type, matching the keys of
    /// destroyedIngredientssBalls, and their first two children are forced visible.
    /// </summary>
    void CreateIngedientsBalls(string ballType)
    {
        GameObject obj = GameObject.Instantiate(wokaOrderItemPrefab, new Vector3(), Quaternion.identity);
        obj.transform.SetParent(wokaOrderRoot.transform);
        obj.transform.localScale = new Vector3(1, 1, 1);
        obj.transform.GetChild(0).GetComponent<Image>().sprite = TextureResources.instance.GetSpriteByBallType(ballType);
        obj.name = ballType;
        obj.transform.GetChild(1).GetComponent<Text>().text = "x" + GetIngredientsBallCount(ballType);

        obj.transform.GetChild(0).gameObject.SetActive(true);
        obj.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Receives the dictionary key without the "ball_" prefix; any of these types makes the
    /// challenge help visible.
    /// </summary>
    private bool IsWokaPowerUpBall(string ballType)
    {
        switch (ballType)
        {
            case "bomb":
                return true;
            case "color":
                return true;
            case "color_bomb":
                return true;
            case "fireBall":
                return true;
            case "purple_replacer":
                return true;
            case "red_cloud":
                return true;
            case "gold":
                return true;
            default:
                return false;
        }
    }

    public void ActivateChallengeHelp()
    {
        wokaOrderHelpRoot.transform.GetChild(0).GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Sets each booster button from the user's progress and stock; boostersButtons and
    /// myUser.Boosters need at least as many entries as boostersUnlockingLevel.
    /// </summary>
    public void SetBoostersInLevelHUD()
    {
        for (int x = 0; x < GameSettings.boostersUnlockingLevel.Length; x++)
        {
			bool isTutorialLevel = false;
			if (!SceneArena.inArenaFlag && Main.instance.tutorialManager.IsTutorialLevel && GameSettings.boostersUnlockingLevel[x] == MetaData.currentLevel) {
				isTutorialLevel = true;
            }

			// A booster is locked while its unlocking level is at or beyond the number of levels
			// the user has scores for, unless this is that booster's tutorial level.
			if (GameSettings.boostersUnlockingLevel[x] >= myUser.LevelsScores.Count  && !isTutorialLevel ) {

				if (myUser.Boosters[x] > 0) { // grayed they key is if user has boosters but his progress is behind boosters unlocking level

                    Button button = this.boostersButtons[x];
                    button.interactable = true;
                    GameObject background = button.transform.GetChild(0).gameObject;
                    GameObject buyIcon = button.transform.GetChild(2).gameObject;
                    GameObject key = button.transform.GetChild(1).gameObject;
                    background.GetComponent<Image>().color = new Color32(100, 100, 100, 255);
                    buyIcon.SetActive(false);
                    key.SetActive(true);
                    key.transform.GetChild(0).GetComponent<Text>().text = myUser.Boosters[x].ToString();
                    key.transform.GetChild(0).GetComponent<Text>().color = new Color32(100, 100, 100, 255);
                    key.GetComponent<Image>().color = new Color32(100, 100, 100, 255);
                }
            }
            else
            {
                // Unlocked boosters show, in order of precedence: the tutorial marker (child 1 of
                // the key) on their tutorial level, the stock count if any remain, or the buy
                // icon.
                Button button = this.boostersButtons[x];
                button.interactable = true;
                GameObject key = button.transform.GetChild(1).gameObject;
                GameObject buyIcon = button.transform.GetChild(2).gameObject;

				if (!SceneArena.inArenaFlag && Main.instance.tutorialManager.IsTutorialLevel && GameSettings.boostersUnlockingLevel[x] == MetaData.currentLevel) {
                    key.SetActive(true);
                    key.transform.GetChild(0).gameObject.SetActive(false);
                    key.transform.GetChild(1).gameObject.SetActive(true);
                    buyIcon.SetActive(false);
                }
                else if (myUser.Boosters[x] > 0)
                {
                    key.SetActive(true);
                    key.transform.GetChild(0).GetComponent<Text>().text = myUser.Boosters[x].ToString();
                    buyIcon.SetActive(false);
                }
                else {
                    key.SetActive(false);
                    buyIcon.SetActive(true);
                    buyIcon.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }

            }
        }
    }

    /// <summary>
    /// Places up to three friend avatars beside the score bar: the first in the sorted list, one
    /// random middle entry, and the last; with one friend only that one is shown.
    /// </summary>
    public void SetAvatarsInHud()
    {
        var level = SceneArena.inArenaFlag ? MetaData.currentArenaLevel : MetaData.currentLevel;
        List<FBUser> listOfFrends = myUser.SortedListOfFrendsForLevel(level + 1); //get all frends 


        if (listOfFrends.Count == 0) return;
        float posOfAvatarF1 = 0;
        float posOfAvatarF2 = 0;
        float posOfAvatarF3 = 0;

        float totalPosOfStars = 0;

        float avatarRootPos = avatarRoot.rect.height;
        float scoreSliderMaxValue = MetaData.scoreStars[3];

        if (listOfFrends.Count >= 2)
        {
            posOfAvatarF1 = (SceneArena.inArenaFlag ? listOfFrends[0].ArenaScores : listOfFrends[0].LevelsScores)[level + 1];
            if (posOfAvatarF1 > scoreSliderMaxValue) posOfAvatarF1 = scoreSliderMaxValue;
            // The score is capped at the top value, and the offset is its share of the root
            // height; the ×100 and /100 cancel, e.g. height 400, top 5000, score 2500 give 200,
            // placed at y -200.
            totalPosOfStars = ((posOfAvatarF1 / scoreSliderMaxValue) * 100 * avatarRootPos) / 100;
            CreateAvatarOnHud(listOfFrends[0], new Vector3(18, totalPosOfStars - avatarRootPos));
        }
        if (listOfFrends.Count >= 3)
        {
            // The integer Random.Range excludes its maximum, so this picks from index 1 to Count -
            // 2; with exactly three friends it is always index 1.
            int avat = UnityEngine.Random.Range(1, listOfFrends.Count - 1);
            posOfAvatarF2 = (SceneArena.inArenaFlag ? listOfFrends[avat].ArenaScores : listOfFrends[avat].LevelsScores)[level + 1];
            if (posOfAvatarF2 > scoreSliderMaxValue) posOfAvatarF2 = scoreSliderMaxValue;
            totalPosOfStars = ((posOfAvatarF2 / scoreSliderMaxValue) * 100 * avatarRootPos) / 100;
            CreateAvatarOnHud(listOfFrends[avat], new Vector3(18, totalPosOfStars - avatarRootPos));
        }
        posOfAvatarF3 = (SceneArena.inArenaFlag ? listOfFrends[listOfFrends.Count - 1].ArenaScores : listOfFrends[listOfFrends.Count - 1].LevelsScores)[level + 1];
        if (posOfAvatarF3 > scoreSliderMaxValue) posOfAvatarF3 = scoreSliderMaxValue;
        totalPosOfStars = ((posOfAvatarF3 / scoreSliderMaxValue) * 100 * avatarRootPos) / 100;
        CreateAvatarOnHud(listOfFrends[listOfFrends.Count - 1], new Vector3(18, totalPosOfStars - avatarRootPos));
    }

    /// <summary>
    /// Avatars are parented under avatarRoot and show the friend's profile picture on the first
    /// grandchild.
    /// </summary>
    void CreateAvatarOnHud(FBUser friend, Vector3 position)
    {
        GameObject avatar = Instantiate(prefabAvatar);
        avatar.transform.SetParent(avatarRoot);
        avatar.transform.localScale = new Vector3(1, 1, 1);
        avatar.transform.localPosition = position;
        avatar.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = friend.ProfilePictureSprite;
    }


    /// <summary>
    /// Zero sizeDelta and anchored position make the effect fill its anchor area on the HUD; z is
    /// reset to 0.
    /// </summary>
    public void CreateChallangeAnim()
    {
        GameObject obj = Instantiate(challangeAnim);
        obj.transform.SetParent(this.transform);
        obj.transform.localScale = new Vector3(1, 1, 1);
        obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        obj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0f);
    }

    /// <summary>
    /// Only the latest freeze overlay is kept in freezeSilverEffTemp, which RemoveFreezeEff and
    /// UpdateFreezeEffectCounter use.
    /// </summary>
    public void CreateFreezeEff()
    {
        GameObject obj = Instantiate(freezeSilverEffPrefab);
        obj.transform.SetParent(this.transform);
        obj.transform.localScale = new Vector3(1, 1, 1);
        obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        obj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0f);
        freezeSilverEffTemp = obj;
    }

    public void RemoveFreezeEff()
    {
        Destroy(freezeSilverEffTemp);
        freezeSilverEffTemp = null;
    }

    public void UpdateFreezeEffectCounter()
    {
        if (freezeSilverEffTemp != null)
        {
            // Shows shots left out of five, e.g. 2 shots taken shows "3"; at five shots the freeze
            // coroutines are stopped.
            freezeSilverEffTemp.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Text>().text = (5 - Shooter.instance.numberOfShootsFreezeEff).ToString();
            if (Shooter.instance.numberOfShootsFreezeEff == 5)
            {
                StaticCorourines.instance.StopFreezeCors();
            }
        }
    }

    /// <summary>
    /// Handles a booster button press: locked boosters show a tooltip, stocked ones are spawned and
    /// counted down, and an empty stock opens the buy popup.
    /// </summary>
    public void TriggerBooster(int boosterNum)
    {
		bool isTutorialLevel = false;
		if (!SceneArena.inArenaFlag && Main.instance.tutorialManager.IsTutorialLevel && GameSettings.boostersUnlockingLevel[boosterNum] == MetaData.currentLevel) {
			isTutorialLevel = true;
        }

		if (GameSettings.boostersUnlockingLevel[boosterNum] >= myUser.LevelsScores.Count && !isTutorialLevel)
        {
            GameObject toolTipObj = GameObject.Instantiate(boosterToolTip);
            toolTipObj.transform.SetParent(this.gameObject.transform);
            toolTipObj.transform.localScale = new Vector3(1, 1, 1);
            // Tooltip sits 0.5 world units above the pressed button and is destroyed after 3
            // seconds.
            toolTipObj.transform.position = new Vector3(boostersButtons[boosterNum].transform.position.x, boostersButtons[boosterNum].transform.position.y + 0.5F);
            GameObject.Destroy(toolTipObj, 3f);
            CylevexDebug.Log("Show ToolTip");
        }
        else
        {
            if (myUser.Boosters[boosterNum] > 0)
            {
                // Quest progress is skipped on tutorial levels, and any exception from the quest
                // check is swallowed so the booster still fires.
                try { if (!isTutorialLevel) Quests.Instance.CheckQuests("boosters", 0); } catch { }
                bool isAnyBoosterSpawned = false;

                switch (boosterNum)
                {
                case 0:
                    isAnyBoosterSpawned = true; //Lighter
                    GameLogic.CreateBooster1Lighter();
                    break;
                case 1:
                    isAnyBoosterSpawned = true; //Cannon
                    GameLogic.CreateBooster2Cannon();
                    break;
                case 2:
                    isAnyBoosterSpawned = true; //Twister
                    GameLogic.CreateBooster3Twister();
                    break;
                case 3:
                    isAnyBoosterSpawned = true; //Smasher
                    GameLogic.CreateBooster4Smasher();
                    break;
                case 4:
                    // The laser spawns only when some path holds more than one ball; otherwise
                    // nothing is consumed and the buttons stay enabled.
                    isAnyBoosterSpawned = AreThereBallsOnScreen(); //Laser
                    if (AreThereBallsOnScreen() == true && isAnyBoosterSpawned == true)
                    {
                        GameLogic.CreateBooster5Laser();
                    }
                    break;
                // An unknown booster index returns before any stock, analytics or sound handling.
                default:
                    return;
                }

                if (isAnyBoosterSpawned)
                {
                    // Once one booster is used, all booster buttons become non-interactable, which
                    // also stops the hint animation from picking them.
                    DisableBoosterButtons();
                }
                // Tutorial uses are free: stock, save, analytics and achievements are only touched
                // outside the tutorial.
                if (!isTutorialLevel && isAnyBoosterSpawned)
                {
                    myUser.RemoveUserBooster(boosterNum, 1);
                    GameObject key = boostersButtons[boosterNum].transform.GetChild(1).gameObject;
                    GameObject buyIcon = boostersButtons[boosterNum].transform.GetChild(2).gameObject;
                    if (myUser.Boosters[boosterNum] > 0)
                    {
                        key.SetActive(true);
                        key.transform.GetChild(0).GetComponent<Text>().text = myUser.Boosters[boosterNum].ToString();
                        buyIcon.SetActive(false);
                    }
                    else
                    {
                        key.SetActive(false);
                        buyIcon.SetActive(true);
                        buyIcon.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    }
                    // Analytics and the saved key use one-based booster numbers and a one-based
                    // level number.
                    SaveLoadData.Instance.SaveUserDataInstance("BoosterUsed" + (boosterNum + 1), false);
                    SingletoneAnalytics.Instance.AFWBoosterUse(boosterNum + 1, (SceneArena.inArenaFlag ? MetaData.currentArenaLevel : MetaData.currentLevel) + 1);
                    SingletoneAnalytics.Instance.FbEventBoosterUsed(boosterNum + 1, (SceneArena.inArenaFlag ? MetaData.currentArenaLevel : MetaData.currentLevel) + 1);
					SingletoneAchievements.gsInstance.TriggerUseBoosterAch();
                }

                // The voice line plays even when the laser found no balls and was not spawned.
                SingletoneFXManager.instance.PlayVO("vo_sensational");
            }
            else
            {
                SingletonePopupMain.Instance.ShowBuyBoosterPopup(boosterNum);
                CylevexDebug.Log("kupi booster " + boosterNum + "?");
            }
        }
    }

    /// <summary>
    /// Needs more than one ball on a path; a path holding a single ball does not count.
    /// </summary>
    private bool AreThereBallsOnScreen()
    {
        bool result = false;
        foreach (LevelPath path in Main.instance.pathsInLevel)
        {
            if (path.listOfAllBallsInPath.Count > 1)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    public void DisableBoosterButtons()
    {
        for (int x = 0; x < boostersButtons.Length; x++)
        {
            boostersButtons[x].interactable = false;
        }
    }

    public void BtnPausePopup()
    {
        SingletonePopupMain.Instance.ShowLevelPausePopup();
    }

    public void BtnLevelQuitPopup()
    {
        SingletonePopupMain.Instance.ShowLevelQuitPopup(false);
    }

    public void BtnChallengeHelpPopup()
    {
        SingletonePopupMain.Instance.ShowChallengeHelpPopup();
    }

    /// <summary>
    /// Level-start entry point for the HUD; SetStarsForCurentLevelHUD sets the slider range and
    /// resets the shown score, while booster buttons are set up separately through
    /// SetBoostersInLevelHUD.
    /// </summary>
    public void SetAllHUDElements()
    {
        SetMovesOrTimeBar();
        SetStarsForCurentLevelHUD();
        SetCurrentLevelInTopBarHUD();
        SetMovesInLeftBarHUD();
        SetTimeToComleteLevel();
        SetWokaOrderBallsHUD();
        SetAvatarsInHud();
        SetPumpkinArenaRoot();
    }

    private void SetPumpkinArenaRoot()
    {
        pumpkinRoot.SetActive(false);
        // The pumpkin counter shows only in arena play in Halloween mode; hiding it first keeps it
        // off for every other case.
        if (SceneArena.inArenaFlag && myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
        {
            pumpkinRoot.SetActive(true);
        }
    }

    /// <summary>
    /// Reports time used in the level: countdown levels report the full limit when descr starts
    /// with "LevelPassed", otherwise limit minus remaining (90 and 25 give 65); other level types
    /// report the upward counter.
    /// </summary>
    public float GetTimePassedForCurrentLevel(string descr)
    {
        if (MetaData.levelType == 1)
        {
            if (descr.StartsWith("LevelPassed"))
            {
                return MetaData.timeToCompleteLevel;
            }
            else
            {
                return MetaData.timeToCompleteLevel - tempTimeInLevel;
            }
        }
        return tempTimeInLevel;
    }
}
