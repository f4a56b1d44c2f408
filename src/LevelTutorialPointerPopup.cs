/*
 * Shows a spotlight tutorial over a game or popup element. OnShow waits the given delay, pauses
 * the game and resolves the target string to a position. It then lays out the text, hand and
 * optional unlimited booster panel, and a coroutine moves the spotlight from the centre to the
 * target while shrinking it before starting the bubble animation. Positions are world positions
 * times 100 divided by scaleMultiply, and btnTriggerTutorial reverses that to aim the shooter. The
 * confirm button performs the stored action and hides the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelTutorialPointerPopup : Popup
{
    public RawImage flashlightSpot;

    public Button confirmButton;

    public GameObject tutorialTextRoot;
    public Text tutorialText;
    public Text tutorialTitleText;

    public GameObject backgroundRoot;

    public GameObject tutorialHand;

    /// <summary>
    /// Set during setup and read by btnTriggerTutorial to choose what the confirm button does.
    /// </summary>
    private TutorialPointer.TutActionType actionType;

    public Sprite[] boosters;

    public GameObject boosterUnlimitedRoot;

    /// <summary>
    /// Set only for booster targets and used by the BoosterButton action.
    /// </summary>
    private int boosterNum;

    /// <summary>
    /// One-based; set only for superBall targets and used by the EnableSuperBall action.
    /// </summary>
    private int superBallNum;

    private bool tutorialSet;

    /// <summary>
    /// Target in scaled units (world position times 100, divided by scaleMultiply).
    /// </summary>
    Vector3 tutorialPosition;

    /// <summary>
    /// 1 on normal screens; on narrow aspect ratios it takes the popup root's x scale times 100.
    /// </summary>
    float scaleMultiply;

    /// <summary>
    /// Waits for the full spotlight sweep before the bubble trigger fires.
    /// </summary>
    private IEnumerator TutorialAnimation()
    {
        GetComponent<Animator>().SetTrigger("onShow");
        yield return StartCoroutine(TranslationTime(new Vector2(0f, 0f), tutorialPosition, 0.5f));
        AnimationBubble();
        yield return null;
    }

    /// <summary>
    /// value is the duration in seconds. t rises by deltaTime/value each frame while the scale
    /// falls from 5 to 1; with value 0.5 at 60 fps that is about 30 frames, and at t = 0.5 the
    /// scale is 3. The loop stops once t passes 1, so the last frame drawn may be slightly short of
    /// the target.
    /// </summary>
    private IEnumerator TranslationTime(Vector3 startPos, Vector3 endPos, float value)
    {
        float rate = 1.0f / value;
        float t = 0.0f;
        Vector3 spotPosition = new Vector2(0f, 0f);
        while (t <= 1)
        {
            spotPosition = Vector3.Lerp(startPos, endPos, t);
            var scaleRate = 4 * (1 - t) + 1;
            SetFlashlightPosition(spotPosition);
            SetFlashlightScale(scaleRate);
            t += Time.deltaTime * rate;
            yield return null;
        }
    }

    public void AnimationBubble()
    {
        GetComponent<Animator>().SetTrigger("startBubble");
    }

    /// <summary>
    /// canBeClosed is cleared at once, before the delayed setup starts.
    /// </summary>
    public void OnShow(TutorialPointer tutorial, float delayTime)
    {
        canBeClosed = false;
        StartCoroutine(DelayStartTutorial(tutorial, delayTime));

    }

    private IEnumerator DelayStartTutorial(TutorialPointer tutorial, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        // The game is paused only after the delay has passed.
        Main.isGamePaused = true;

        scaleMultiply = 1;

        if (Maths.GetAspectRatio() < GameSettings.aspectRatioMin)
        {
            scaleMultiply = SingletonePopupMain.Instance.transform.localScale.x*100;
        }

        // The position is resolved first because the background placement and the sweep both use
        // it.
        tutorialPosition = SetTutorialPosition(tutorial.target);
        SetTextPosition(tutorial.textRootPosition);
        SetText(tutorial.title, tutorial.description);
        SetRootPosition(tutorialPosition);
        SetHandRotation(tutorial.pointerRotation);
        SetActionType(tutorial.actionType);
        SetUnlimitedBoosterPanel(tutorial.target);

        StartCoroutine(TutorialAnimation());
    }

    public void HideTutorialPopup()
    {
        SingletonePopupMain.Instance.HideLevelTutorialPointerPopup();
    }

    /// <summary>
    /// Dispatches on the target's prefix; digits after a ball-related prefix index the first path's
    /// ball list. A target that matches none, such as an unBooster target, leaves the zero vector,
    /// which is the centre.
    /// </summary>
    private Vector3 SetTutorialPosition(string tutTarget)
    {
        Vector3 virtualPosition;
        virtualPosition = new Vector3();

        if (tutTarget.StartsWith("ball"))
        {
            tutTarget = tutTarget.Substring(4);
            int ballNum = System.Convert.ToInt32(tutTarget);
            // Ball positions are scaled as full vectors, so z is kept here, while the branches
            // below set z to 0.
            virtualPosition = Main.instance.pathsInLevel[0].listOfAllBallsInPath[ballNum].positionOfBall * 100;
        }
        else if (tutTarget.StartsWith("booster"))
        {
            tutTarget = tutTarget.Substring(7);
            int boosterNum = System.Convert.ToInt32(tutTarget);
            virtualPosition = HUD.instance.boostersButtons[boosterNum].gameObject.transform.position;
            virtualPosition = new Vector3(virtualPosition.x*100, virtualPosition.y*100, 0);
            this.boosterNum = boosterNum;
        }
        else if(tutTarget.StartsWith("shooter"))
        {
            virtualPosition = Shooter.instance.currentBallToShoot.transform.position;
            virtualPosition = new Vector3(virtualPosition.x * 100, virtualPosition.y * 100, 0);
        }
        else if(tutTarget.StartsWith("stopPowerUp"))
        {
            // Takes the first ball whose power-up is "stop"; if there is none, the position stays
            // zero.
            for (int i = 0; i < Main.instance.pathsInLevel[0].listOfAllBallsInPath.Count; i++)
            {
                if (Main.instance.pathsInLevel[0].listOfAllBallsInPath[i].powerUpType == "stop")
                {
                    virtualPosition = Main.instance.pathsInLevel[0].listOfAllBallsInPath[i].positionOfBall * 100;
                    break;
                }
            }          
        }
        else if(tutTarget.StartsWith("stone"))
        {
            tutTarget = tutTarget.Substring(5);
            int ballUnderStoneNum = System.Convert.ToInt32(tutTarget);
            Vector3 posBallUnder = Main.instance.pathsInLevel[0].listOfAllBallsInPath[ballUnderStoneNum].positionOfBall;
            Vector3 posBallAbove = Main.instance.pathsInLevel[0].listOfAllBallsInPath[ballUnderStoneNum - 1].positionOfBall;
            // Points midway between the given ball and the one before it, e.g. balls at (3,0) and
            // (1,0) give (2,0), then (200,0) after scaling.
            virtualPosition = (posBallUnder + ((posBallAbove - posBallUnder)/2))*100;
        }
        else if(tutTarget.StartsWith("superBall"))
        {
            tutTarget = tutTarget.Substring(9);
            superBallNum = System.Convert.ToInt32(tutTarget);
            // Needs a LevelPlayPopup in the scene, since its button supplies the position.
            LevelPlayPopup levelPlayPopup = FindObjectOfType(typeof(LevelPlayPopup)) as LevelPlayPopup;
            virtualPosition = levelPlayPopup.superBallButtons[(superBallNum-1)].gameObject.transform.position;
            virtualPosition = new Vector3(virtualPosition.x * 100, virtualPosition.y * 100, 0);
        }
        else if(tutTarget.StartsWith("task"))
        {
            virtualPosition = HUD.instance.wokaOrderRoot.transform.position;
            virtualPosition = new Vector3(virtualPosition.x * 100, virtualPosition.y * 100, 0);
        }
        else if (tutTarget.StartsWith("challenge"))
        {
            virtualPosition = HUD.instance.wokaOrderHelpRoot.transform.position;
            virtualPosition = new Vector3(virtualPosition.x * 100, virtualPosition.y * 100, 0);
        }
        else if (tutTarget.StartsWith("hole"))
        {
            virtualPosition = Main.instance.pathsInLevel[0].pathHole.transform.position;
            virtualPosition = new Vector3(virtualPosition.x * 100, virtualPosition.y * 100, 0);
        }
        else if(tutTarget.StartsWith("indicator"))
        {
            virtualPosition = HUD.instance.fillBarCreatedBalls.transform.position;
            virtualPosition = new Vector3(virtualPosition.x * 100, virtualPosition.y * 100, 0);
        }
        else if(tutTarget.StartsWith("gem"))
        {
            tutTarget = tutTarget.Substring(3);
            int ballUnderGemNum = System.Convert.ToInt32(tutTarget);
            virtualPosition = Main.instance.pathsInLevel[0].listOfAllBallsInPath[ballUnderGemNum].positionOfBall * 100;
        }
        else if (tutTarget == "replaceArea")
        {
            virtualPosition = Shooter.instance.replaceAreaRoot.transform.GetChild(1).transform.position;
            virtualPosition = new Vector3(virtualPosition.x * 100, virtualPosition.y * 100, 0);
        }

        // Every branch is divided by the same factor, which btnTriggerTutorial multiplies back.
        return (virtualPosition / scaleMultiply);
    }

    /// <summary>
    /// Offsets are local to the text root's parent; an unlisted value keeps the previous position.
    /// </summary>
    private void SetTextPosition(TutorialPointer.TutTextPosition textPosition)
    {
        switch(textPosition)
        {
            case TutorialPointer.TutTextPosition.UpperLeft:
                {
                    tutorialTextRoot.transform.localPosition = new Vector2(-154, 60);
                    break;
                }
            case TutorialPointer.TutTextPosition.UpperCenter:
                {
                    tutorialTextRoot.transform.localPosition = new Vector2(0, 83);
                    break;
                }
            case TutorialPointer.TutTextPosition.UpperRight:
                {
                    tutorialTextRoot.transform.localPosition = new Vector2(150, 60);
                    break;
                }
            case TutorialPointer.TutTextPosition.Left:
                {
                    tutorialTextRoot.transform.localPosition = new Vector2(-166, 0);
                    break;
                }
            case TutorialPointer.TutTextPosition.Right:
                {
                    tutorialTextRoot.transform.localPosition = new Vector2(166, 0);
                    break;
                }
            case TutorialPointer.TutTextPosition.DownLeft:
                {
                    tutorialTextRoot.transform.localPosition = new Vector2(-159, -79f);
                    break;
                }
            case TutorialPointer.TutTextPosition.DownCenter:
                {
                    tutorialTextRoot.transform.localPosition = new Vector2(0, -85f);
                    break;
                }
            case TutorialPointer.TutTextPosition.DownRight:
                {
                    tutorialTextRoot.transform.localPosition = new Vector2(159f, -79f);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Turns the scaled position into a UV offset for the spotlight texture. For example, (341.5,
    /// 192) gives (-0.25, -0.25). On narrow screens y is divided by 512 instead and both offsets
    /// are divided by scaleMultiply.
    /// </summary>
    private void SetFlashlightPosition(Vector3 tutorialPosition)
    {
        float flashlightPosX =0;
        float flashlightPosY = 0;
      
            flashlightPosX = (-tutorialPosition.x / 683) / 2;
            flashlightPosY = (-tutorialPosition.y / 384) / 2;
        

        if (Maths.GetAspectRatio()<GameSettings.aspectRatioMin)
        {
            flashlightPosX = ((-tutorialPosition.x / 683) / 2) / scaleMultiply;
            flashlightPosY = ((-tutorialPosition.y / 512) / 2) / scaleMultiply;
        }
        Rect flashlightRect = new Rect(flashlightPosX, flashlightPosY, 1f, 1f);
        flashlightSpot.uvRect = flashlightRect;
    }

    private void SetFlashlightScale(float scaleRate)
    {
        flashlightSpot.gameObject.transform.localScale = new Vector2(scaleRate, scaleRate);
    }

    private void SetText(string titleText, string tutorialText)
    {
        tutorialTitleText.text = Language.Get(titleText);
        this.tutorialText.text = Language.Get(tutorialText);
    }

    /// <summary>
    /// Positions the background in local space at the same scaled target.
    /// </summary>
    private void SetRootPosition(Vector3 tutorialPosition)
    {
        backgroundRoot.transform.localPosition = tutorialPosition;
    }

    /// <summary>
    /// Rotates the hand about the screen's z axis by the given degrees.
    /// </summary>
    private void SetHandRotation(int rotationDegree)
    {
        tutorialHand.transform.rotation = Quaternion.AngleAxis(rotationDegree, Vector3.forward);
    }

    private void SetActionType(TutorialPointer.TutActionType actionType)
    {
        this.actionType = actionType;
    }

    /// <summary>
    /// For unBooster targets it hides the spotlight and background and shows the unlimited booster
    /// panel. The text after nine characters indexes boosters directly, zero-based, so a trailing 2
    /// selects boosters[2].
    /// </summary>
    private void SetUnlimitedBoosterPanel(string tutorialTarget)
    {
        if(tutorialTarget.StartsWith("unBooster"))
        {
            flashlightSpot.gameObject.SetActive(false);
            backgroundRoot.SetActive(false);
            int boosterNum = System.Convert.ToInt32(tutorialTarget.Substring(9));
            boosterUnlimitedRoot.SetActive(true);
            boosterUnlimitedRoot.transform.GetChild(1).GetComponent<Image>().sprite = boosters[boosterNum];
        }
    }

    /// <summary>
    /// Performs the stored action and then always hides the popup. Most actions also advance the
    /// tutorial step; EnableSuperBall instead selects the ball and disables its button so it cannot
    /// be toggled off again.
    /// </summary>
    public void btnTriggerTutorial()
    {
        switch (actionType)
        {
            case TutorialPointer.TutActionType.ActShotBall:
                {
                    // Multiplying by scaleMultiply and dividing by 100 restores the world
                    // position, which is converted to a screen point to aim the shooter before it
                    // shoots and reloads.
                    Shooter.instance.SetRotationOfShooter(Camera.main.WorldToScreenPoint(tutorialPosition*scaleMultiply/100));
                    Shooter.instance.ShotCurentBall();
                    Shooter.instance.CreateBallForShooter();
                    Main.instance.tutorialManager.IncreseTutorialSteps();
                    break;
                }
            case TutorialPointer.TutActionType.Skip:
                {
                    Main.instance.tutorialManager.IncreseTutorialSteps();
                    break;
                }
            case TutorialPointer.TutActionType.BoosterButton:
                {
                    HUD.instance.TriggerBooster(boosterNum);
                    Main.instance.tutorialManager.IncreseTutorialSteps();
                    break;
                }
            case TutorialPointer.TutActionType.DoBoosterSmasher:
                {                   
                    Main.instance.tutorialManager.IncreseTutorialSteps();
                    break;
                }
            case TutorialPointer.TutActionType.EnableSuperBall:
                {
                    FindObjectOfType<LevelPlayPopup>().BtnSelectSuperBall(superBallNum);
                    FindObjectOfType<LevelPlayPopup>().superBallButtons[superBallNum - 1].interactable = false;
                    break;
                }
            case TutorialPointer.TutActionType.OpenChallengeHelp:
                {
                    SingletonePopupMain.Instance.ShowChallengeHelpPopup();
                    Main.instance.tutorialManager.IncreseTutorialSteps();
                    break;
                }
            case TutorialPointer.TutActionType.FreezeBall:
                {
                    // Always targets ball 10 of the first path, so that path needs at least 11
                    // balls.
                    GameLogic.StartFreezingSnowEff(Main.instance.pathsInLevel[0].pathHole.transform.position, Main.instance.pathsInLevel[0].listOfAllBallsInPath[10],1);
                    Main.instance.tutorialManager.IncreseTutorialSteps();
                    break;
                }
             case TutorialPointer.TutActionType.ReplaceShooter:
                {
                    Shooter.instance.ReplaceShooter(Shooter.instance.replaceAreaRoot.GetChild(1).GetComponent<ShooterReplaceArea>());
                    Main.instance.tutorialManager.IncreseTutorialSteps();
                    break;
                }
            case TutorialPointer.TutActionType.MakeGummyBall:
                {
                    GameLogic.StartGummyEff(Main.instance.pathsInLevel[0].pathHole.transform.position, Main.instance.pathsInLevel[0].listOfAllBallsInPath[10]);
                    Main.instance.tutorialManager.IncreseTutorialSteps();
                    break;
                }
            default:
                {
                    break;
                }
        }

        
        HideTutorialPopup();
    }

    /// <summary>
    /// Generic close requests do nothing; the popup is hidden through HideTutorialPopup.
    /// </summary>
    public override void ClosePopup()
    {
        
    }

    public override void OnClosePopup()
    {
        
    }
}
