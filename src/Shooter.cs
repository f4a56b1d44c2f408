/*
 * Runs the player's launcher in a ball-path game. It loads a current ball and a preview of the
 * next one, fires the loaded ball, starts two special booster shots, and moves the launcher
 * between two stand positions. FixedUpdate sets canShot on each physics step from the fired ball,
 * the movement lists of every path on Main.instance, and the booster and tutorial flags. Ball
 * types come from MetaData.arrayOfBallsForShootingCurrrentLevel, indexed by numberOfShoots, when
 * that array is non-empty; otherwise they are drawn at random from the types still left in the
 * level. ShotCurentBall advances numberOfShoots, so CreateBallForShooter must run after each shot
 * to load the ball at the new index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shooter : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Instantiated by AddBallForShot for each loaded ball; the clone needs a Ball component and a
    /// TrailRenderer on its child at index 7.
    /// </summary>
    public GameObject ballPrefab;

    /// <summary>
    /// Parent of the loaded ball until it is fired, when ShotCurentBall unparents it so it moves in
    /// world space.
    /// </summary>
    public Transform ballsRoot;

    public Transform[] lasersRoot;

    /// <summary>
    /// Preview object; its SpriteRenderer shows the next ball type, is cleared on each shot and is
    /// set again by AddBallForNextBall or the swap and reroll methods.
    /// </summary>
    public GameObject nextBallToShoot;

    /// <summary>
    /// Loaded ball; set to null after a normal or cannon shot, and passed to Destroy by the
    /// lightning booster.
    /// </summary>
    public GameObject currentBallToShoot;

    /// <summary>
    /// Last fired ball; while it is set, FixedUpdate keeps shooting disabled until this ball is in
    /// a path and every path has settled, then clears it.
    /// </summary>
    public GameObject FlyingBall;

    public GameObject highlighterLine;

    /// <summary>
    /// Shots taken this level; it is also the index of the current ball in the shooting array, with
    /// the next ball at the index after it.
    /// </summary>
    public int numberOfShoots = 0;

    /// <summary>
    /// Increased together with numberOfShoots on every shot, just before the HUD freeze counter is
    /// refreshed.
    /// </summary>
    public int numberOfShootsFreezeEff = 0;

    /// <summary>
    /// Ball type key such as "ball_cannon"; an empty string means no ball is left for this slot.
    /// </summary>
    public string typeBallToShoot;

    public string typeBallNextToShoot;

    /// <summary>
    /// Written here only by EnableShooter and DisableShooter.
    /// </summary>
    public bool canShot = false;

    /// <summary>
    /// Set by the lightning booster shot; while true, IsShootingConditionNoFlyingBall returns
    /// false.
    /// </summary>
    public bool blockShooterBooster = false;

    public bool booster4SmasherInput = false;

    /// <summary>
    /// Cleared when a light or cannon ball is fired; while true, ReplaceCurentBallToShootToPowerUp
    /// returns without changing anything.
    /// </summary>
    public bool boosterToShootActive = false;

    /// <summary>
    /// While true, both shooting checks return false, so FixedUpdate keeps the shooter disabled.
    /// </summary>
    public bool booster5LaserInput = false;

    public Animator shootAnimation;

    public GameObject particleDust;

    public GameObject replaceAreaPrefab;

    public Transform replaceAreaRoot;

    /// <summary>
    /// Area the shooter stands on; it is kept hidden and inactive while the other area stays
    /// tappable.
    /// </summary>
    private ShooterReplaceArea replaceAreaCurrentActive;

    /// <summary>
    /// Jump target, set by ReplaceShooter and approached step by step in TranslateShoter.
    /// </summary>
    private Vector3 translatePosition;

    private bool isShooterChangingPosition = false;

    public static Shooter instance;

    /// <summary>
    /// Distance between the two stand areas; Scale uses half of it as the point where growing turns
    /// into shrinking.
    /// </summary>
    public static float distance = 0f;

    #endregion

    private void Awake()
    {
        // The last instance to run Awake becomes the one that static callers reach.
        instance = this;
    }

    private IEnumerator Start()
    {
        // Starts on the first configured coordinate at depth -6, the depth of the stand areas, so
        // a jump between them changes only x and y.
        transform.position = new Vector3(MetaData.shooterCordinate[0].x, MetaData.shooterCordinate[0].y, -6);

        SetShooterReplaceArea();
        yield return null;
    }

    private void FixedUpdate()
    {
        // Nothing runs while paused, including a jump already in progress.
        if (!Main.isGamePaused)
        {
            if (FlyingBall != null)
            {
                // The fired ball is cleared only once shooting is allowed again, so the checks
                // repeat every step until the ball has joined a path and the paths are still.
                if (IsShootingConditionFlyingBall())
                {
                    EnableShooter();
                    FlyingBall = null;
                }
                else
                {
                    DisableShooter();
                }
            }
            else if (IsShootingConditionNoFlyingBall() && !Main.instance.laserActivated)
            {
                EnableShooter();
            }
            else
            {
                DisableShooter();
            }
            // The jump advances whatever the shooting state is.
            TranslateShoter();
        }
    }

    private void SetShooterReplaceArea()
    {
        // Stand areas exist only with at least two coordinates, and only the first two are used.
        // Area 1, under the shooter, is inactive, and area 2 is the tappable target.
        if (MetaData.shooterCordinate.Length > 1)
        {
            var area1 = Instantiate(replaceAreaPrefab);

            area1.name = "ReplaceArea1";

            area1.transform.position = new Vector3(MetaData.shooterCordinate[0].x, MetaData.shooterCordinate[0].y, -6f);

            area1.GetComponent<ShooterReplaceArea>().isActive = false;

            area1.transform.SetParent(replaceAreaRoot);

            var area2 = Instantiate(replaceAreaPrefab);

            area2.name = "ReplaceArea2";

            area2.transform.position = new Vector3(MetaData.shooterCordinate[1].x, MetaData.shooterCordinate[1].y, -6f);

            area2.GetComponent<ShooterReplaceArea>().isActive = true;

            area2.transform.SetParent(replaceAreaRoot);

            replaceAreaCurrentActive = area1.GetComponent<ShooterReplaceArea>();

            distance = Vector3.Distance(area1.transform.position, area2.transform.position);
        }
    }

    public void ReplaceShooter(ShooterReplaceArea toArea)
    {
        // The old area is shown and made active again before the current reference moves to the
        // new one; reversing the order would re-show the target instead.
        translatePosition = toArea.transform.position;

        isShooterChangingPosition = true;

        toArea.isActive = false;

        toArea.transform.gameObject.SetActive(false);

        replaceAreaCurrentActive.transform.gameObject.SetActive(true);

        replaceAreaCurrentActive.isActive = true;

        replaceAreaCurrentActive = toArea;

        SingletoneFXManager.instance.PlaySoundFX("jump");
    }

    private void TranslateShoter()
    {
        if (isShooterChangingPosition)
        {
            shootAnimation.enabled = false;

            Scale();

            // Moves 13 units per second of fixed time; with a 0.02 s step that is 0.26 units per
            // step, so a 5-unit jump lasts about 20 steps.
            var jumpStepDistance = 13 * Time.fixedDeltaTime;

            transform.position = Vector3.MoveTowards(transform.position, translatePosition, jumpStepDistance);

            // Exact equality is reached because MoveTowards returns the target once the remaining
            // distance is within one step.
            if (transform.position == translatePosition)
            {
                shootAnimation.enabled = true;

                SingletoneFXManager.instance.PlaySoundFX("landing");

                var playDusk = Instantiate(particleDust);

                playDusk.transform.position = new Vector3(transform.position.x, transform.position.y, -6);

                playDusk.GetComponent<ParticleSystem>().Play();

                Destroy(playDusk, 2f);

                // Scale grows by 2.4 and shrinks by 2.5 per second over an uneven number of steps,
                // so the scale is reset to exactly 1 on landing.
                transform.localScale = new Vector3(1f, 1f, 1f);

                isShooterChangingPosition = false;

                // Lets the tutorial move on past a step that waits for the shooter to be moved.
                Main.instance.tutorialManager.ActivateConditionShooterReplaced();
            }
        }
    }

    public void Scale()
    {
        // The shooter grows during the first half of the jump and shrinks during the second. For
        // example, with distance 4 and 3 units left, 3 > 2, so each axis grows by 2.4 × deltaTime;
        // at exactly half, neither branch runs.
        var remainingDistance = Vector3.Distance(transform.position, translatePosition);

        if (remainingDistance > distance / 2)
        {
            transform.localScale += new Vector3(1f, 1f, 1f) * Time.deltaTime * 2.4f;
        }
        else if (remainingDistance < distance / 2)
        {
            transform.localScale -= new Vector3(1f, 1f, 1f) * Time.deltaTime * 2.5f;
        }
    }

    public Vector3 GetShooterCordinate()
    {
        return transform.position;
    }

    /// <summary>
    /// Returns true when no ball is in flight. Otherwise it needs the fired ball to be in a path,
    /// no path to have balls moving back, forward or bouncing, no laser input and no active
    /// tutorial.
    /// </summary>
    public bool IsShootingConditionFlyingBall()
    {
        if (FlyingBall != null)
        {
            if (FlyingBall.GetComponent<Ball>().isInPath && CheckMovingBallCondition() && !booster5LaserInput && !Main.instance.tutorialManager.IsTutorialActiveInLevel)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    public bool IsShootingConditionNoFlyingBall()
    {
        // Returns false until Main and its tutorial manager exist, so FixedUpdate keeps the
        // shooter disabled during setup.
        if (Main.instance == null || Main.instance.tutorialManager == null)
            return false;

        // Unlike the flying-ball check, this ignores bouncing balls but also requires that no
        // lightning booster is blocking the shooter.
        if (!blockShooterBooster && !booster5LaserInput && !Main.instance.tutorialManager.IsTutorialActiveInLevel && CheckMovingBallConditionNoFlying())
        {
            return true;
        }
        return false;
    }

    private bool CheckMovingBallCondition()
    {
        // Returns false at the first path with a non-empty back, forward or bounce list; with no
        // paths it returns true.
        for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
        {
            if (Main.instance.pathsInLevel[i].tempListBallsToMoveBack.Count == 0 && Main.instance.pathsInLevel[i].tempListBallsToMoveForward.Count == 0 && Main.instance.pathsInLevel[i].tempListBounceBalls.Count == 0)
            {
                continue;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    private bool CheckMovingBallConditionNoFlying()
    {
        // Same as CheckMovingBallCondition except that bouncing balls do not count.
        for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
        {
            if (Main.instance.pathsInLevel[i].tempListBallsToMoveBack.Count == 0 && Main.instance.pathsInLevel[i].tempListBallsToMoveForward.Count == 0)
            {
                continue;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    public bool CheckMovingBallForwardCondition()
    {
        // True only when no path has balls moving forward.
        for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
        {
            if (Main.instance.pathsInLevel[i].tempListBallsToMoveForward.Count != 0)
            {
                return false;
            }
        }
        return true;
    }

    public bool CheckMovingBallBackwardCondition()
    {
        // True only when no path has balls moving back.
        for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
        {
            if (Main.instance.pathsInLevel[i].tempListBallsToMoveBack.Count != 0)
            {
                return false;
            }
        }
        return true;
    }

    public void CreateBallForShooter()
    {
        // Types are chosen first because both steps below read them; an empty type, when the
        // shooting array is used up, skips that slot.
        SetBallsForShooter();

        if (typeBallNextToShoot != string.Empty)
        {
            AddBallForNextBall();
        }

        if (typeBallToShoot != string.Empty)
        {
            AddBallForShot();
        }
    }

    private void AddBallForShot()
    {
        // The given position is overridden once the ball is parented, which places it at local x
        // 0.719 under ballsRoot.
        var ball = Instantiate(ballPrefab, new Vector3(0.819f, -0f, 0f), transform.rotation);

        ball.transform.parent = ballsRoot;

        ball.transform.localPosition = new Vector3(0.719f, 0f, 0f);

        ball.name = "ballToShot";

        SetSpritesTexturesTypeForBall(ball.GetComponent<Ball>(), typeBallToShoot);

        var shotBall = ball.GetComponent<Ball>();

        shotBall.isInPath = false;

        shotBall.isBallMoving = false;

        shotBall.isFlyingInPath = false;

        shotBall.isMovingForward = false;

        shotBall.frozenCounter = -1;

        // Ordinary balls start at zero scale and grow through the "inShooter" animator trigger; a
        // cannon ball keeps the prefab's scale.
        if (typeBallToShoot != "ball_cannon")
        {
            ball.transform.localScale = new Vector3(0f, 0f, 0f);
            ball.GetComponent<Ball>().scaleAnimation.SetTrigger("inShooter");
        }

        currentBallToShoot = ball;

        // The trail on child 7 is drawn above other balls and tinted with the colour of the ball
        // type.
        var trainer = currentBallToShoot.transform.GetChild(7).GetComponent<TrailRenderer>();
        trainer.sortingLayerName = "BallOver";
        trainer.sortingOrder = 11;

        var colorOfMat = TextureResources.instance.GetColorByBallType(typeBallToShoot);

        trainer.material.SetColor("_TintColor", colorOfMat);
    }

    private void AddBallForNextBall()
    {
        nextBallToShoot.GetComponent<SpriteRenderer>().sprite = TextureResources.instance.GetSpriteByBallType(typeBallNextToShoot);
    }

    public void ShotCurentBall()
    {
        TriggerAnimationShoot();

        // The preview is emptied until CreateBallForShooter fills it again with the type at the
        // new index.
        nextBallToShoot.GetComponent<SpriteRenderer>().sprite = null;

        // Recording the fired ball makes FixedUpdate keep shooting disabled until the ball settles
        // in a path.
        FlyingBall = currentBallToShoot;

        try
        {
            // Any exception from finding or enabling the trail is swallowed, so the shot goes on
            // without a trail.
            currentBallToShoot.transform.GetChild(7).GetComponent<TrailRenderer>().enabled = true;
        }
        catch { }

        currentBallToShoot.transform.position = new Vector3(currentBallToShoot.transform.position.x, currentBallToShoot.transform.position.y, -5.5f);

        // Unparenting lets the ball move freely instead of following the shooter's rotation.
        currentBallToShoot.transform.parent = null;

        currentBallToShoot.GetComponent<Ball>().isBallShooted = true;

        currentBallToShoot.GetComponent<Ball>().shotPosition = new Vector2(transform.position.x, transform.position.y);

        // Types outside GameSettings.typesOfAllBalls, the special balls, get an extra sound.
        if (!GameSettings.typesOfAllBalls.Contains(currentBallToShoot.GetComponent<Ball>().ballType))
        {
            SingletoneFXManager.instance.PlaySoundFX("stickyBomb");
        }

        // The light and cannon handlers still need currentBallToShoot, so only the ordinary branch
        // clears it here.
        if (currentBallToShoot.GetComponent<Ball>().ballType == "ball_light")
        {
            boosterToShootActive = false;
            DoBooster1LightningFromShooter();
        }
        else if (currentBallToShoot.GetComponent<Ball>().ballType == "ball_cannon")
        {
            boosterToShootActive = false;
            DoBooster2CannonFromShooter();
        }
        else
        {
            currentBallToShoot = null;
        }

        DisableShooter();

        // Advancing the count moves SetBallsForShooter on to the next array entry.
        numberOfShoots++;

        numberOfShootsFreezeEff++;

        MetaData.numberOfMoves--;

        HUD.instance.UpdateMovesInHUD();
        HUD.instance.UpdateFreezeEffectCounter();

        SingletoneFXManager.instance.PlaySoundFX("ballRelese");
    }

    public void SetRotationOfShooter(Vector3 targetPosition)
    {
        // targetPosition is in screen coordinates, because it is compared with the shooter's
        // screen position. For example, a target 100 px right of and 100 px above the shooter
        // gives Atan2(100, 100) = 45°, a rotation about z.
        var aimDirection = targetPosition - Camera.main.WorldToScreenPoint(transform.position);

        var angle = Mathf.Atan2(aimDirection.y, aimDirection.x) * Mathf.Rad2Deg;

        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    public void DisableShooter()
    {
        canShot = false;
    }

    public void EnableShooter()
    {
        // Once the game has ended, the shooter is never enabled again.
        if (!Main.endGame)
        {
            canShot = true;
        }
    }

    private void SetBallsForShooter()
    {
        // Array mode example with 5 entries: at numberOfShoots 3, 5 − 3 = 2 > 1, so next = [4] and
        // current = [3]; at 4, next is empty and current = [4]; at 5, both are empty.
        if (MetaData.arrayOfBallsForShootingCurrrentLevel.Length != 0)
        {
            if (MetaData.arrayOfBallsForShootingCurrrentLevel.Length - numberOfShoots > 1)
            {
                typeBallNextToShoot = MetaData.arrayOfBallsForShootingCurrrentLevel[numberOfShoots + 1].image;
            }
            else
            {
                typeBallNextToShoot = string.Empty;
            }

            if (MetaData.arrayOfBallsForShootingCurrrentLevel.Length - numberOfShoots > 0)
            {
                typeBallToShoot = MetaData.arrayOfBallsForShootingCurrrentLevel[numberOfShoots].image;
            }
            else
            {
                typeBallToShoot = string.Empty;
            }
        }
        else
        {
            // Random mode: the current ball takes the previous next type. On the first load, with
            // no next type yet, it uses MetaData.firstShooterBall with a "ball_" prefix, or a
            // random type when that value is empty.
            if (typeBallNextToShoot == string.Empty)
            {
                if (MetaData.firstShooterBall == string.Empty)
                {
                    typeBallToShoot = GetRandomBallType();
                }
                else
                {
                    typeBallToShoot = "ball_" + MetaData.firstShooterBall;
                }
            }
            else
            {
                typeBallToShoot = typeBallNextToShoot;
            }

            typeBallNextToShoot = GetRandomBallType();
        }
    }

    //Replace shooter Balls

    public void ReplaceBallForShootAndCurrentBall()
    {
        // Swapping is ignored until the game has started.
        if (!Main.instance.gameIsStarted) { return; }

        if (MetaData.arrayOfBallsForShootingCurrrentLevel.Length != 0)
        {
            // The array entries at numberOfShoots and the index after it are swapped, so later
            // loads follow the new order; with no next ball nothing is swapped. The switch sound
            // still plays in every case.
            if (typeBallNextToShoot != string.Empty)
            {
                var typeBallToCurrent = MetaData.arrayOfBallsForShootingCurrrentLevel[numberOfShoots];
                MetaData.arrayOfBallsForShootingCurrrentLevel[numberOfShoots] = MetaData.arrayOfBallsForShootingCurrrentLevel[numberOfShoots + 1];
                MetaData.arrayOfBallsForShootingCurrrentLevel[numberOfShoots + 1] = typeBallToCurrent;

                ReplaceSpritesOfBallsAndStaticFields();
            }
        }
        else
        {
            ReplaceSpritesOfBallsAndStaticFields();
        }

        SingletoneFXManager.instance.PlaySoundFX("shooterSwitch");
    }

    private void ReplaceSpritesOfBallsAndStaticFields()
    {
        // The order matters: the preview takes the old current type and the loaded ball is
        // restyled to the old next type. The fields are then swapped, and the current type is read
        // back from the ball, whose ballType SetSpritesTexturesTypeForBall has just set.
        nextBallToShoot.GetComponent<SpriteRenderer>().sprite = TextureResources.instance.GetSpriteByBallType(typeBallToShoot);

        SetSpritesTexturesTypeForBall(currentBallToShoot.GetComponent<Ball>(), typeBallNextToShoot);

        typeBallNextToShoot = typeBallToShoot;

        typeBallToShoot = currentBallToShoot.GetComponent<Ball>().ballType;
        var colorOfMat = TextureResources.instance.GetColorByBallType(typeBallToShoot);

        currentBallToShoot.transform.GetChild(7).GetComponent<TrailRenderer>().material.SetColor("_TintColor", colorOfMat);
    }

    public void ReplaceCurentBallToShootToPowerUp(string powerUpType)
    {
        // The power-up replaces the loaded ball's look and type in place.
        if (instance.boosterToShootActive) { return; }

        SetSpritesTexturesTypeForBall(currentBallToShoot.GetComponent<Ball>(), powerUpType);

        typeBallToShoot = powerUpType;

        // In array mode with an entry still at this index, the entry is overwritten so a later
        // reload keeps the power-up. Substring(5) drops the first five characters, so "ball_light"
        // gives "light".
        if (MetaData.arrayOfBallsForShootingCurrrentLevel.Length != 0 && MetaData.arrayOfBallsForShootingCurrrentLevel.Length != numberOfShoots)
        {
            MetaData.arrayOfBallsForShootingCurrrentLevel[numberOfShoots].image = powerUpType;
            MetaData.arrayOfBallsForShootingCurrrentLevel[numberOfShoots].ballName = powerUpType.Substring(5);
        }
    }

    public void CheckIsBallsInShooterExistInGame()
    {
        // Gathers every type still to be spawned, unfiltered, plus the ordinary types of balls
        // already on each path.
        var remainingTypeOfBalls = new List<string>();

        for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
        {
            for (int j = Main.instance.pathsInLevel[i].NumberOfCreatedBalls; j < Main.instance.pathsInLevel[i].arrayOfBallsForPathCurrentLevel.Length; j++)
            {
                var ball = Main.instance.pathsInLevel[i].arrayOfBallsForPathCurrentLevel[j].image;

                if (!remainingTypeOfBalls.Contains(ball))
                {
                    remainingTypeOfBalls.Add(ball);
                }
            }

            for (int j = 0; j < Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count; j++)
            {
                var ball = Main.instance.pathsInLevel[i].listOfAllBallsInPath[j].ballType;

                if (!remainingTypeOfBalls.Contains(ball) && GameSettings.typesOfAllBalls.Contains(ball))
                {
                    remainingTypeOfBalls.Add(ball);
                }
            }
        }

        // When the next or current ball is an ordinary type that no longer appears anywhere in the
        // level, it is rerolled. The preview or loaded ball and the matching array entry are
        // updated too; special types are never rerolled.
        if (!remainingTypeOfBalls.Contains(typeBallNextToShoot) && typeBallNextToShoot != string.Empty && GameSettings.typesOfAllBalls.Contains(typeBallNextToShoot))
        {
            typeBallNextToShoot = GetRandomBallType();

            nextBallToShoot.GetComponent<SpriteRenderer>().sprite = TextureResources.instance.GetSpriteByBallType(typeBallNextToShoot);

            if (MetaData.arrayOfBallsForShootingCurrrentLevel.Length != 0 && MetaData.arrayOfBallsForShootingCurrrentLevel.Length - numberOfShoots > 1)
            {
                MetaData.arrayOfBallsForShootingCurrrentLevel[numberOfShoots + 1].image = typeBallNextToShoot;
            }
        }

        if (!remainingTypeOfBalls.Contains(typeBallToShoot) && typeBallToShoot != string.Empty && GameSettings.typesOfAllBalls.Contains(typeBallToShoot))
        {
            typeBallToShoot = GetRandomBallType();

            SetSpritesTexturesTypeForBall(currentBallToShoot.GetComponent<Ball>(), typeBallToShoot);

            if (MetaData.arrayOfBallsForShootingCurrrentLevel.Length != 0 && MetaData.arrayOfBallsForShootingCurrrentLevel.Length - numberOfShoots > 0)
            {
                MetaData.arrayOfBallsForShootingCurrrentLevel[numberOfShoots].image = typeBallToShoot;
            }
        }
    }

    public bool CheckForgottenArrays(string ball_name)
    {
        // True if the level's type list contains the given image key.
        for (int i = 0; i < MetaData.typeOfballsInCurentLevel.Length; i++)
        {
            if (MetaData.typeOfballsInCurentLevel[i].image == ball_name)
            {
                return true;
            }
        }
        return false;
    }

    public string GetRandomBallType()
    {
        // Normally picks one of the ordinary types still in the level, each with equal chance.
        var remainingBalls = GetListOfRemainingBalls();

        // Fallback when nothing is left, or when the only type left is white or black or sits next
        // to gold, silver or white/black settings: white when gold balls exist, else black when
        // silver balls exist, else white or black if the level lists them.
        if (IsEmptyOrWhiteBlack(remainingBalls))
        {
            remainingBalls.Clear();

            if (MetaData.goldBallsInLevel.Length != 0)
            {
                remainingBalls.Add("ball_white");
            }
            else if (MetaData.silverBallsInLevel.Length != 0)
            {
                remainingBalls.Add("ball_black");
            }
            else
            {
                if (CheckForgottenArrays("ball_white"))
                {
                    Debug.Log("Usao u dodat fix ball_white");
                    remainingBalls.Add("ball_white");
                }
                else if (CheckForgottenArrays("ball_black"))
                {
                    Debug.Log("Usao u dodat fix ball_black");
                    remainingBalls.Add("ball_black");
                }
            }

            bool flag = false;

            // Adds the first level type that matches the current type, or else the next type,
            // skipping white and black, so the fallback keeps a colour already in play. For
            // example, with gold balls present and a current type of "ball_blue" in the level
            // list, the choice is between "ball_white" and "ball_blue".
            for (int i = 0; i < MetaData.typeOfballsInCurentLevel.Length; i++)
            {
                if (MetaData.typeOfballsInCurentLevel[i].image == typeBallToShoot && typeBallToShoot != "ball_white" && typeBallToShoot != "ball_black")
                {
                    flag = true;

                    remainingBalls.Add(typeBallToShoot);

                    break;
                }
                else if (MetaData.typeOfballsInCurentLevel[i].image == typeBallNextToShoot && typeBallNextToShoot != "ball_white" && typeBallNextToShoot != "ball_black")
                {
                    flag = true;

                    remainingBalls.Add(typeBallNextToShoot);

                    break;
                }
            }

            if (!flag)
            {
                // With no match, a random level type is added instead; Random.Range with ints
                // excludes the upper bound.
                remainingBalls.Add(MetaData.typeOfballsInCurentLevel[Random.Range(0, MetaData.typeOfballsInCurentLevel.Length)].image);
            }
        }

        return remainingBalls[Random.Range(0, remainingBalls.Count)];
    }

    private bool IsEmptyOrWhiteBlack(List<string> remainingBalls)
    {
        // An empty list always needs the fallback, and two or more types never do.
        if (remainingBalls.Count == 0)
        {
            return true;
        }
        else if (remainingBalls.Count == 1)
        {
            // A single type needs the fallback if it is white or black, or if gold or silver balls
            // exist, or if the level lists white or black.
            if (remainingBalls[0] == "ball_white" || remainingBalls[0] == "ball_black")
            {
                return true;
            }
            else if (MetaData.goldBallsInLevel.Length != 0 || MetaData.silverBallsInLevel.Length != 0)
            {
                return true;
            }
            else if (CheckForgottenArrays("ball_white") || CheckForgottenArrays("ball_black"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private List<string> GetListOfRemainingBalls()
    {
        var result = new List<string>();

        for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
        {
            // Balls from index NumberOfCreatedBalls onward are still to be spawned on that path.
            // Their types and those of balls already on the path are counted once each, and only
            // if they are ordinary types.
            var count = Main.instance.pathsInLevel[i].arrayOfBallsForPathCurrentLevel.Length - Main.instance.pathsInLevel[i].NumberOfCreatedBalls;

            if (count != 0)
            {
                for (int j = Main.instance.pathsInLevel[i].NumberOfCreatedBalls; j < Main.instance.pathsInLevel[i].arrayOfBallsForPathCurrentLevel.Length; j++)
                {
                    var ball = Main.instance.pathsInLevel[i].arrayOfBallsForPathCurrentLevel[j].image;

                    if (!result.Contains(ball) && GameSettings.typesOfAllBalls.Contains(ball))
                    {
                        result.Add(ball);
                    }
                }
            }

            if (Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count != 0)
            {
                for (int j = 0; j < Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count; j++)
                {
                    var ball = Main.instance.pathsInLevel[i].listOfAllBallsInPath[j].GetComponent<Ball>().ballType;

                    if (!result.Contains(ball) && GameSettings.typesOfAllBalls.Contains(ball))
                    {
                        result.Add(ball);
                    }
                }
            }
        }

        return result;
    }

    public void SetSpritesTexturesTypeForBall(Ball ball, string ballType)
    {
        if (ball != null)
        {
            // Effects are removed before ballType is overwritten at the end, because
            // RemoveAdditionalAnimationInBall uses the old type to choose which child to destroy.
            RemoveAdditionalAnimationInBall(ball);

            AddAdditionalAnimationsInBall(ball, ballType);

            ball.ballRenderer.material.mainTexture = TextureResources.instance.GetTextureByBallType(ballType);

            ball.ballRenderer.material.SetTexture("_Mask", TextureResources.instance.GetMaskTexture(ballType));

            // Types without a shadow sprite turn the shader's shadow off instead of keeping the
            // previous shadow texture.
            if (TextureResources.instance.GetShadowBall(ballType) != null)
            {
                ball.ballRenderer.material.SetTexture("_Shadow", TextureResources.instance.GetShadowBall(ballType).texture);
            }
            else
            {
                ball.ballRenderer.material.SetFloat("_ShadowActive", 0f);
            }

            ball.ballMegaWokaSprite.sprite = TextureResources.instance.GetMegaWokaPowerSprite(ballType);

            ball.ballType = ballType;
        }
    }

    public void RemoveAdditionalAnimationInBall(Ball ball)
    {
        if (ball != null)
        {
            // Each old type removes only the child with the name that
            // AddAdditionalAnimationsInBall gave it.
            var ballTypeName = ball.ballType;

            if (ballTypeName.EndsWith("_cloud"))
            {
                foreach (Transform tr in ball.transform)
                {
                    if (tr.name == "MegaWokaCloudBallParticle")
                    {
                        Destroy(tr.gameObject);
                    }
                }
            }
            if (ballTypeName == "ball_bomb")
            {
                foreach (Transform tr in ball.transform)
                {
                    if (tr.name == "MegaWokaBombAnim")
                    {
                        Destroy(tr.gameObject);
                    }
                }
            }
            if (ballTypeName == "ball_fireBall")
            {
                foreach (Transform tr in ball.transform)
                {
                    if (tr.name == "MegaWokaFireBomb")
                    {
                        Destroy(tr.gameObject);
                    }
                }
            }
            if (ballTypeName == "ball_light")
            {
                foreach (Transform tr in ball.transform)
                {
                    if (tr.name == "Booster1Light")
                    {
                        Destroy(tr.gameObject);
                    }
                }
            }
            if (ballTypeName == "ball_cannon")
            {
                foreach (Transform tr in ball.transform)
                {
                    if (tr.name == "Booster2Cannon")
                    {
                        Destroy(tr.gameObject);
                    }
                }
            }
        }
    }

    public void AddAdditionalAnimationsInBall(Ball ball, string ballType)
    {
        // Cloud types tint the particle system's start colour and recolour particles that already
        // exist. They also show the ball's shadow sprite for that type.
        if (ballType.EndsWith("_cloud"))
        {
            var go = Instantiate(TextureResources.instance.cloudBallParticle);

            var colorP = TextureResources.instance.GetCloudColor(ballType);

            go.GetComponent<ParticleSystem>().startColor = colorP;
            ParticleSystem newParticleSystem = go.GetComponent<ParticleSystem>();

            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[newParticleSystem.particleCount];
            newParticleSystem.GetParticles(particles);

            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].startColor = colorP;
            }
            newParticleSystem.SetParticles(particles, newParticleSystem.particleCount);

            go.name = "MegaWokaCloudBallParticle";

            go.transform.SetParent(ball.transform);

            go.transform.localPosition = new Vector3(0.027f, 0f, -1f);

            ball.ballShadowTexture.SetActive(true);

            ball.ballShadowTexture.GetComponent<SpriteRenderer>().sprite = TextureResources.instance.GetShadowBall(ballType);
        }

        if (ballType == "ball_bomb")
        {
            // The other effects are parented to the ball with their local rotation and scale
            // reset, so they line up with it.
            var go = Instantiate(TextureResources.instance.wokaBombAdditionalAnim);

            go.name = "MegaWokaBombAnim";

            go.transform.SetParent(ball.transform);

            go.transform.localPosition = new Vector3(0f, 0f, -1f);

            go.transform.localRotation = new Quaternion();

            go.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        if (ballType == "ball_fireBall")
        {
            var go = Instantiate(TextureResources.instance.fireBallAnimation);

            go.name = "MegaWokaFireBomb";

            go.transform.SetParent(ball.transform);

            go.transform.localPosition = new Vector3(0f, 0f, -1f);

            go.transform.localRotation = new Quaternion();

            go.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        if (ballType == "ball_light")
        {
            var go = Instantiate(TextureResources.instance.booster1AddAnim);

            go.name = "Booster1Light";

            go.transform.SetParent(ball.transform);

            go.transform.localPosition = new Vector3(0f, 0f, -2f);

            go.transform.localRotation = new Quaternion();

            go.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        if(ballType == "ball_cannon")
        {
            var go = Instantiate(TextureResources.instance.booster2AddAnim);

            go.name = "Booster2Cannon";

            go.transform.SetParent(ball.transform);

            go.transform.localPosition = new Vector3(0f, 0f, 0f);

            go.transform.localRotation = new Quaternion();

            go.transform.localScale = new Vector3(1f, 1f, 1f);

            // Children 1 and 2 of the cannon effect are tilted to −45° and +45° and shrunk to 0.8.
            go.transform.GetChild(1).transform.localRotation = Quaternion.AngleAxis(-45, Vector3.forward);
            go.transform.GetChild(1).transform.localPosition = new Vector3(-0.05f, -0.2f, -2f);
            go.transform.GetChild(1).transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            go.transform.GetChild(2).transform.localRotation = Quaternion.AngleAxis(45, Vector3.forward);
            go.transform.GetChild(2).transform.localPosition = new Vector3(-0.1f, 0.2f, -2f);
            go.transform.GetChild(2).transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        }
    }

    public void DoBooster1LightningFromShooter()
    {
        // Marks the game as started, since a booster shot can be the first action of a level.
        Main.instance.gameIsStarted = true;
        SingletoneFXManager.instance.PlaySoundFX("booster_lightning");

        var booster = Instantiate(TextureResources.instance.booster1Light);

        // Keeps the shooter disabled after the lightning shot while the flag stays set.
        blockShooterBooster = true;

        // The lightning effect starts where the loaded ball was and points the way the shooter
        // faces; the ball itself is destroyed.
        booster.transform.position = new Vector3(currentBallToShoot.transform.position.x, currentBallToShoot.transform.position.y, -6);

        booster.transform.rotation = transform.rotation;

        Destroy(currentBallToShoot);
    }

    public void DoBooster2CannonFromShooter()
    {
        currentBallToShoot.GetComponent<Ball>().isInteractable = false;

        Main.instance.gameIsStarted = true;

        SingletoneFXManager.instance.PlaySoundFX("booster_cannonBall");

        // The firing particle, child 3 of the cannon effect, is moved onto the shooter so it can
        // play out and be destroyed after 1 s while the ball is cleared.
        var particle = currentBallToShoot.transform.Find("Booster2Cannon").transform.GetChild(3).gameObject;

        particle.GetComponent<ParticleSystem>().Play();

        particle.transform.parent = transform;

        particle.transform.localScale = new Vector3(1f, 1f, 1f);

        Destroy(particle, 1f);

        var cannonBooster = new GameObject("cannonChecker");

        cannonBooster.AddComponent<CannonBooster>();

        // Child 0 is taken on each pass because unparenting a cannon removes it from the effect,
        // so the next cannon moves into index 0. The three cannons fill slots 1 to 3 of the
        // checker.
        for (int j = 0; j < 3; j++)
        {
            var cannon = currentBallToShoot.transform.Find("Booster2Cannon").transform.GetChild(0).gameObject;

            var particleCallDegreeAnim = cannon.transform.GetChild(0).GetComponent<ParticleSystem>();

            particleCallDegreeAnim.Play(true);

            cannon.transform.parent = null;

            cannon.transform.localScale = new Vector3(1f, 1f, 1f);

            cannon.name = "ballCannon";

            cannon.GetComponent<SpriteRenderer>().sortingLayerName = "BallOver";

            cannon.GetComponent<SpriteRenderer>().sortingOrder = 10;

            // Each cannon is pushed along its own x axis with a force scaled by the shot speed.
            cannon.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(0.01f * MetaData.speedOfBallShot, 0f));

            if (j == 0)
            {
                cannonBooster.GetComponent<CannonBooster>().cannon1 = cannon;
            }
            if (j == 1)
            {
                cannonBooster.GetComponent<CannonBooster>().cannon2 = cannon;
            }
            if (j == 2)
            {
                cannonBooster.GetComponent<CannonBooster>().cannon3 = cannon;
            }
        }

        // The checker is armed only after all three cannons are assigned.
        cannonBooster.GetComponent<CannonBooster>().checkStart = true;

        currentBallToShoot = null;

        GameLogic.BoosterUsingFinished();
    }

    public void DoBooster5LaserBoosterShot()
    {
        var mousePosition = Input.mousePosition;
        // Converts the pointer to world space; only x and y are compared below.
        mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
      
        for (int j = 0; j < Main.instance.pathsInLevel.Length; j++)
        {
            for (int i = 0; i < Main.instance.pathsInLevel[j].listOfAllBallsInPath.Count; i++)
            {
                var ball = Main.instance.pathsInLevel[j].listOfAllBallsInPath[i].GetComponent<Ball>();

                // The break ends only the inner loop, so up to one ball within 0.32 units can be
                // hit on each path.
                if (Vector3.Distance(new Vector3(ball.transform.position.x, ball.transform.position.y), new Vector3(mousePosition.x, mousePosition.y)) < 0.32f)
                {
                    FindObjectOfType<LaserBooster>().TriggerLaserCoroutine(ball);
                    break;
                }
            }
        }    
    }

    public void AnimParticleDust()
    {
        // Plays the jump animation and a dust burst at depth -2 that is destroyed after 2 s.
        shootAnimation.SetTrigger("TriggerJump");

        var groundParticle = Instantiate(particleDust);

        groundParticle.transform.position = new Vector3(transform.position.x, transform.position.y, -2);

        groundParticle.GetComponent<ParticleSystem>().Play();

        Destroy(groundParticle, 2f);
    }

    public void TriggerAnimationGlow()
    {
        shootAnimation.SetBool("TriggerPowerGlow", true);
    }

    public void TriggerAnimationShoot()
    {
        shootAnimation.SetBool("TriggerShoot", true);
    }
}
