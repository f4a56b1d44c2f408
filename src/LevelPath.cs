/*
 * Simulates a chain of balls rolling along a precomputed path of points, one fixed step per
 * MyFixedUpdate call, from spawning at the path start to removal at the last point. Balls live in
 * listOfAllBallsInPath with index 0 furthest along, and move by integer path indices scaled by
 * stepsOfMoving and MetaData.speedOfBallInPath. A shot ball flying into the chain opens a gap by
 * pushing the balls in tempListBallsToMoveForward ahead. A segment in tempListBallsToMoveBack is
 * drawn backward until it touches the ball behind it, which can start a short backward bounce
 * through tempListBounceBalls. Each tick runs spawning, flying-ball insertion, backward pull,
 * bounce decay, end-of-path checks and finally the per-ball movement that pushes touching
 * neighbours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelPath : MonoBehaviour
{
    /// <summary>
    /// Path points indexed by positionInPath; entry [0] supplies the spawn x and y, and entry [2]
    /// of every point is used as a z-axis rotation in degrees. The last index, Length - 1, is the
    /// end of the path that triggers end-game handling.
    /// </summary>
    public LineRenderer pathPatternLine;
    public LineRenderer pathPatternLineBG;
    public PathHole pathHole;
    public GameObject rootOfBalls;
    [NonSerialized]
    public float[][] pathCordinatesArray;
    [NonSerialized]
    public Balls[] arrayOfBallsForPathCurrentLevel;
    [NonSerialized]
    public int[] pathCrosses;
    /// <summary>
    /// Ordered from the ball furthest along the path (index 0) to the newest one near the start, so
    /// positionInPath decreases as the index increases.
    /// </summary>
    public List<Ball> listOfAllBallsInPath = new List<Ball>();
    /// <summary>
    /// Balls currently being shoved ahead of an incoming shot ball; their positions are recomputed
    /// from the flying ball on every tick until it lands.
    /// </summary>
    public List<Ball> tempListBallsToMoveForward = new List<Ball>();
    /// <summary>
    /// A contiguous segment being pulled backward; element 0 is its rearmost ball and later
    /// elements lie further toward the head.
    /// </summary>
    public List<Ball> tempListBallsToMoveBack = new List<Ball>();
    /// <summary>
    /// Balls briefly rolling backward after a segment closes a gap without producing a match;
    /// emptied when the bounce ends.
    /// </summary>
    public List<Ball> tempListBounceBalls = new List<Ball>();
    /// <summary>
    /// Number of queue entries already spawned, and therefore the queue index of the next ball to
    /// create.
    /// </summary>
    public int NumberOfCreatedBalls;
    public int lastDestroyedBallPositionInPath;
    public int tempSpeedUpCreatedBalls;
    /// <summary>
    /// Fixed time gathered since the last bounce step; reset whenever a bounce starts, steps or
    /// stops.
    /// </summary>
    private float bounceAccumulatedTimer;
    /// <summary>
    /// Centre-to-centre spacing of two touching balls measured in path steps, kept unrounded here
    /// while the other methods round the same quotient.
    /// </summary>
    private float tMaxDist;

    private void Start()
    {
        // The quotient is the number of path steps that one ball diameter occupies; for example
        // 0.5 / 0.05 gives 10 steps.
        this.tMaxDist = Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath;
    }

    /// <summary>
    /// Advances the path simulation by one tick; does nothing while the game is paused or has not
    /// started.
    /// </summary>
    public void MyFixedUpdate()
    {
        if (Main.isGamePaused || !Main.instance.gameIsStarted)
            return;
        // Order matters: insertion and gap handling reposition balls and set their motion flags
        // before ControlMovingAllBalls applies the movement for this tick, so changing the order
        // shifts every collision by one tick.
        this.ControlInsertingBalls();
        this.ControlMovingBallsForward2();
        this.ControlMovingBallsBackward();
        this.ControlMovingBounceBalls();
        this.ControlWhenFirstToushedEnd();
        this.ControlMovingAllBalls();
    }

    /// <summary>
    /// Spawns queued balls at the path start whenever the newest ball has moved at least one
    /// spacing forward, and hands back a newest ball that has been pushed back to position 0.
    /// </summary>
    private void ControlInsertingBalls()
    {
        // Spawning runs only while balls remain in the queue, the game has not ended, and the
        // chain is moving forward globally.
        if (this.NumberOfCreatedBalls != MetaData.numberOfBallsInCurrentLevel && (!Main.endGame && Main.instance.globalMovingForward) && Main.instance.globalMoving)
        {
            // The first ball of an empty chain is placed exactly at position 0.
            if (this.listOfAllBallsInPath.Count == 0)
                this.CreateNewBallInPath(this.arrayOfBallsForPathCurrentLevel[this.NumberOfCreatedBalls].image, 0, this.arrayOfBallsForPathCurrentLevel[this.NumberOfCreatedBalls].pumpkinBall);
            // With a spacing of 10 and the newest ball at 13, the new ball is created at |10 - 13|
            // = 3, so the gap stays exactly one diameter even when the chain moves more than one
            // step per tick.
            if (this.listOfAllBallsInPath[this.listOfAllBallsInPath.Count - 1].positionInPath >= Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath))
                this.CreateNewBallInPath(this.arrayOfBallsForPathCurrentLevel[this.NumberOfCreatedBalls].image, Mathf.Abs(Mathf.RoundToInt(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) - this.listOfAllBallsInPath[this.listOfAllBallsInPath.Count - 1].positionInPath), this.arrayOfBallsForPathCurrentLevel[this.NumberOfCreatedBalls].pumpkinBall);
        }
        // A newest ball resting at position 0 while not moving forward has been pushed back to the
        // start, so it is taken off the path and returned to the queue.
        if (this.listOfAllBallsInPath.Count == 0 || this.listOfAllBallsInPath[this.listOfAllBallsInPath.Count - 1].positionInPath != 0 || this.listOfAllBallsInPath[this.listOfAllBallsInPath.Count - 1].isMovingForward)
            return;
        this.RemoveBallFromPathOnStart(this.listOfAllBallsInPath.Count - 1);
    }

    /// <summary>
    /// True while spawning could still add a ball in front of the start: the chain moves forward
    /// and either every ball has been created or the newest ball is still less than one spacing
    /// from the start.
    /// </summary>
    public bool IsStartingFirstBallCondition()
    {
        if (Main.endGame || !Main.instance.globalMovingForward || !Main.instance.globalMoving)
            return false;
        if (this.listOfAllBallsInPath.Count != 0)
        {
            if (this.NumberOfCreatedBalls == MetaData.numberOfBallsInCurrentLevel)
                return true;
            if ((double) this.listOfAllBallsInPath[this.listOfAllBallsInPath.Count - 1].positionInPath < Convert.ToDouble(Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath)))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Builds a path ball from a type string whose suffixes pick add-ons, special states and
    /// textures, then appends it as the newest ball in the chain.
    /// </summary>
    private void CreateNewBallInPath(string BallType, int initialPosition, bool pumpkin)
    {

        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(Main.instance.ballPrefab, new Vector3(this.pathCordinatesArray[0][0], this.pathCordinatesArray[0][1]), Quaternion.identity);
        Ball component = gameObject.GetComponent<Ball>();
        // s is reduced to the base type by removing recognised suffixes one at a time; later
        // checks see what is left, so the order of the checks sets which suffix combinations are
        // recognised.
        string s = BallType;
        // -1 marks a ball without frozen hits; the snow and frozen branches overwrite it.
        component.frozenCounter = -1;
        // "_swap" is five characters. It is always stripped, but the swap add-on is only attached
        // when the remaining type is a key in Main.swapColorMatrix.
        if (s.EndsWith("_swap"))
        {
            s = s.Remove(s.Length - 5, 5);
            string s0 = string.Empty;
            if (Main.swapColorMatrix.TryGetValue(s, out s0))
            {
                component.isSwapBall = true;
                GameObject swapObj = UnityEngine.Object.Instantiate<GameObject>(TextureResources.instance.GetSwapBallAddon());
                swapObj.transform.SetParent(component.transform);
                swapObj.transform.localPosition = new Vector3(0,0,-1.05f);
            }
        }
        // "_skull" is not stripped, so it stays part of ballType and of the texture lookups below.
        if (s.EndsWith("_skull"))
        {
            GameObject skullObj = UnityEngine.Object.Instantiate<GameObject>(TextureResources.instance.skullBallColorEff);
            skullObj.transform.SetParent(component.transform);
            skullObj.transform.localPosition = new Vector3(0,0,-.95f);
        }
        // "_gummy" is six characters long and is removed, leaving the base type.
        if (s.EndsWith("_gummy"))
        {
            s = s.Remove(s.Length - 6, 6);
            component.specialBallType = "gummy";
            component.ballSpecialSprite.GetComponent<SpriteRenderer>().sprite = TextureResources.instance.GetSpriteByBallType("gummy");
            component.ballSpecialSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        }
        // The last character is dropped so that a trailing digit can be matched; "ball_red_snow2"
        // yields "ball_red_snow".
        string s1 = s.Remove(s.Length - 1, 1);

        // For "ball_red_snow2" the digit is "2" and removing six characters ("_snow2") leaves
        // "ball_red". The sprite comes from the digit, while frozenCounter is fixed at 2.
        if (s1.EndsWith("_snow"))
        {
            string snowDigit = s[s.Length - 1].ToString();
            s = s.Remove(s.Length - 6, 6);
            component.specialBallType = "snow";
            component.frozenCounter = 2;
            component.ballSpecialSprite.GetComponent<SpriteRenderer>().sprite = TextureResources.instance.GetSpriteByBallType("snow" + snowDigit);
            component.ballSpecialSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        }
        // Same digit test for frozen: in "ball_red_frozen3" the text before the digit ends in
        // "_frozen", the counter becomes 3, and removing eight characters ("_frozen3") leaves
        // "ball_red".
        string s3 = s.Remove(s.Length - 1, 1);
        if (s3.EndsWith("_frozen"))
        {
            string frozenDigit = s[s.Length - 1].ToString();
            s = s.Remove(s.Length - 8, 8);
            component.specialBallType = "frozen";
            // Convert.ToInt32 throws on a non-digit, so this suffix has to end in a decimal digit.
            component.frozenCounter = Convert.ToInt32(frozenDigit);
            component.ballSpecialSprite.GetComponent<SpriteRenderer>().sprite = TextureResources.instance.GetSpriteByBallType("frozen" + frozenDigit);
            component.ballSpecialSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        }
        // Glass balls show the shadow sprite on its own object and hide the main renderer;
        // "_glass" remains in s, so the shadow lookup gets the full name.
        if (s.EndsWith("_glass"))
        {
            GameObject glassObj = UnityEngine.Object.Instantiate<GameObject>(TextureResources.instance.glassBallRainBowPrefab);
            glassObj.transform.SetParent(component.transform);
            glassObj.transform.localPosition = new Vector3(0, 0, -1.001f);

            component.ballShadowTexture.SetActive(true);
            
            component.ballShadowTexture.GetComponent<SpriteRenderer>().sprite = TextureResources.instance.GetShadowBall(s);
            component.ballRenderer.gameObject.SetActive(false);
        }
        // The sticky add-on gets a reference back to this path.
        if (s.EndsWith("_sticky"))
        {
            GameObject stickyObj = UnityEngine.Object.Instantiate<GameObject>(TextureResources.instance.stickyBallAddonPrefab);
            stickyObj.transform.SetParent(component.transform);
            stickyObj.transform.localPosition = new Vector3(0f, 0f, -1.001f);
            stickyObj.transform.rotation = Quaternion.AngleAxis(90f, Vector3.forward);
            stickyObj.transform.GetComponent<StickySuperBall>().levelPath = this;
        }
        // These exact base types each get their own add-on prefab as a child of the ball.
        if (s == "ball_gem")
        {
            GameObject gemObj = UnityEngine.Object.Instantiate<GameObject>(TextureResources.instance.gemBallAddonPrefab);
            gemObj.transform.SetParent(component.transform);
            gemObj.transform.localPosition = new Vector3(0f, 0f, -1.001f);
            gemObj.transform.rotation = Quaternion.AngleAxis(90f, Vector3.forward);
        }
        if (s == "ball_lava")
        {
            GameObject lavaObj = UnityEngine.Object.Instantiate<GameObject>(TextureResources.instance.lavaBallAddonPrefab);
            lavaObj.transform.SetParent(component.transform);
            lavaObj.transform.localPosition = new Vector3(0f, 0f, 0f);
            lavaObj.transform.rotation = Quaternion.AngleAxis(90f, Vector3.forward);
        }
        if (s == "ball_gummy_remover")
        {
            GameObject gummyRemoverObj = UnityEngine.Object.Instantiate<GameObject>(TextureResources.instance.gummyRemoverAddonPrefab);
            gummyRemoverObj.transform.SetParent(component.transform);
            gummyRemoverObj.transform.localPosition = new Vector3(0f, 0f, -1.001f);
            gummyRemoverObj.transform.rotation = Quaternion.AngleAxis(0f, Vector3.forward);
        }
        // A pumpkin overlay reuses the special sprite slot at quarter scale, replacing any gummy,
        // snow or frozen sprite set above.
        if (pumpkin)
        {
            SpriteRenderer spr = component.ballSpecialSprite.GetComponent<SpriteRenderer>();
            spr.sprite = TextureResources.instance.GetSpriteByBallType("pumpkin");
            spr.color = new Color(1f, 1f, 1f, 1f);
            spr.transform.localScale = new Vector3(0.25f, 0.25f, 1f);
            component.hasPumpkin = true;
        }
        // An offset larger than one spacing is reset to 0, which keeps a new ball from starting
        // beyond its expected slot behind the previous one.
        if (initialPosition > Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath))
            initialPosition = 0;
        component.positionInPath = initialPosition;
        // positionOfBall starts at the instantiate position, which is path point 0 even when
        // positionInPath is larger.
        component.positionOfBall = component.transform.position;
        component.stepsOfMoving = 1;
        
        // Main texture, mask and shadow all come from the reduced type s, which is also stored as
        // ballType for later matching.
        component.ballRenderer.material.SetTexture("_MainTex", TextureResources.instance.GetTextureByBallType(s));
        component.ballRenderer.material.SetTexture("_Mask", TextureResources.instance.GetMaskTexture(s));
        
        component.ballRenderer.material.SetTexture("_Shadow", TextureResources.instance.GetShadowBall(s).texture);
        component.ballType = s;
        component.isBallMoving = true;
        component.isInPath = true;
        component.isMovingForward = true;
        component.pathLevel = this;
        component.transform.parent = this.rootOfBalls.transform;
        component.name = "ballInPath";
        this.listOfAllBallsInPath.Add(component);
        // Each spawn consumes one queue entry and refreshes the HUD fill bar for created balls.
        ++this.NumberOfCreatedBalls;
        ++this.tempSpeedUpCreatedBalls;
        HUD.instance.UpdateFillBarCreated();
    }

    /// <summary>
    /// Puts the ball back into the queue as a type string and destroys it, so the next spawn
    /// recreates it. It writes to slot NumberOfCreatedBalls - 1, which matches the newest ball that
    /// ControlInsertingBalls passes in.
    /// </summary>
    private void RemoveBallFromPathOnStart(int indexOfBallToRemove)
    {
        if (this.NumberOfCreatedBalls != 0)
        {
            // str1 drops the first five characters of the type ("ball_red" becomes "red"), and
            // str2 keeps the full type; the pair is passed to the Balls constructor.
            string str1 = this.listOfAllBallsInPath[indexOfBallToRemove].ballType.Substring(5);
            string str2 = this.listOfAllBallsInPath[indexOfBallToRemove].ballType;
            if (this.listOfAllBallsInPath[indexOfBallToRemove].specialBallType != string.Empty)
            {
                // Frozen and snow balls get their current counter appended, so a frozen ball hit
                // once with counter 2 is rebuilt as "ball_red_frozen2" and keeps its remaining
                // hits. string.Concat turns the integer into text.
                if (this.listOfAllBallsInPath[indexOfBallToRemove].specialBallType == "frozen" || this.listOfAllBallsInPath[indexOfBallToRemove].specialBallType == "snow")
                {
                    str1 = string.Concat(new object[]
                    {
                        str1,
                        "_",
                        this.listOfAllBallsInPath[indexOfBallToRemove].specialBallType,
                        this.listOfAllBallsInPath[indexOfBallToRemove].frozenCounter
                    });
                    str2 = string.Concat(new object[]
                    {
                        str2,
                        "_",
                        this.listOfAllBallsInPath[indexOfBallToRemove].specialBallType,
                        this.listOfAllBallsInPath[indexOfBallToRemove].frozenCounter
                    });
                }
                else if (str2 != "ball_pearl")
                {
                    str1 = str1 + "_" + this.listOfAllBallsInPath[indexOfBallToRemove].specialBallType;
                    str2 = str2 + "_" + this.listOfAllBallsInPath[indexOfBallToRemove].specialBallType;
                }
            }
            else if (str2 == "ball_bomb")
            {
                str1 = MetaData.typeOfballsInCurentLevel[0].ballName;
                str2 = MetaData.typeOfballsInCurentLevel[0].image;
            }
            else if (this.listOfAllBallsInPath[indexOfBallToRemove].isSwapBall)
            {
                str1 += "_swap";
                str2 += "_swap";
            }
            this.arrayOfBallsForPathCurrentLevel[this.NumberOfCreatedBalls - 1] = new Balls(str1, str2);
            // Moving the read index back makes the rewritten slot the next one to spawn.
            --this.NumberOfCreatedBalls;
            HUD.instance.UpdateFillBarCreated();
        }
        // The count check guards only the requeue; the ball is removed and destroyed in every
        // case.
        this.RemoveBallFromPath(indexOfBallToRemove, true);
    }

    /// <summary>
    /// Detaches the ball from the chain and from the forward and backward helper lists, then
    /// destroys its GameObject when toDestroy is set. The bounce list is left as it is.
    /// </summary>
    public void RemoveBallFromPath(Ball ball, bool toDestroy)
    {
        if (this.tempListBallsToMoveForward.Contains(ball))
            this.tempListBallsToMoveForward.Remove(ball);
        if (this.tempListBallsToMoveBack.Contains(ball))
            this.tempListBallsToMoveBack.Remove(ball);
        if (this.listOfAllBallsInPath.Contains(ball))
            this.listOfAllBallsInPath.Remove(ball);
        if (!toDestroy)
            return;
        UnityEngine.Object.Destroy((UnityEngine.Object) ball.gameObject);
    }

    /// <summary>
    /// Index-based variant: it clears helper-list membership and optionally destroys before
    /// removing the list entry, because those steps look the ball up by its index.
    /// </summary>
    public void RemoveBallFromPath(int ballIndex, bool toDestroy)
    {
        if (this.listOfAllBallsInPath.Contains(this.listOfAllBallsInPath[ballIndex]))
        {
            if (this.tempListBallsToMoveForward.Contains(this.listOfAllBallsInPath[ballIndex]))
                this.tempListBallsToMoveForward.Remove(this.listOfAllBallsInPath[ballIndex]);
            if (this.tempListBallsToMoveBack.Contains(this.listOfAllBallsInPath[ballIndex]))
                this.tempListBallsToMoveBack.Remove(this.listOfAllBallsInPath[ballIndex]);
        }
        if (toDestroy && this.listOfAllBallsInPath.Contains(this.listOfAllBallsInPath[ballIndex]))
            UnityEngine.Object.Destroy((UnityEngine.Object) this.listOfAllBallsInPath[ballIndex].gameObject);
        // RemoveAt is skipped for an index past the end of the list.
        if (this.listOfAllBallsInPath.Count <= ballIndex)
            return;
        this.listOfAllBallsInPath.RemoveAt(ballIndex);
    }

    /// <summary>
    /// Stone and gem balls that reach the end are counted as collected ingredients before being
    /// destroyed.
    /// </summary>
    private void RemoveBallFromPathOnEnd(Ball ballToRemove)
    {
        if (ballToRemove.ballType == "ball_stone")
        {
            Main.instance.IncreseIngredientsBall("ball_stone");
            HUD.instance.UpdateWokaOrderBalls();
        }
        if (ballToRemove.ballType == "ball_gem")
        {
            Main.instance.IncreseIngredientsBall("ball_gem");
            HUD.instance.UpdateWokaOrderBalls();
        }
        this.RemoveBallFromPath(ballToRemove, true);
    }

    /// <summary>
    /// Pulls the head ball, when it sits on the last path point, back one step so it is no longer
    /// at the end, then repacks the following balls behind it.
    /// </summary>
    public void LineUpBallFromHole()
    {
        CylevexDebug.Log("LineUpBallFromHole");
        if (this.listOfAllBallsInPath.Count == 0 || this.listOfAllBallsInPath[0].positionInPath != this.pathCordinatesArray.Length - 1)
            return;
        this.listOfAllBallsInPath[0].positionInPath = this.pathCordinatesArray.Length - 2;
        // Each following ball closer than one spacing to its predecessor is placed exactly one
        // spacing behind it. For example, with a spacing of 10, the head moves from 499 to 498 and
        // a ball at 490 moves to 488. The walk stops at the first gap of one spacing or more.
        for (int index = 1; index < this.listOfAllBallsInPath.Count; ++index)
        {
            if (index >= this.listOfAllBallsInPath.Count)
                break;
            if ((double) (this.listOfAllBallsInPath[index - 1].positionInPath - this.listOfAllBallsInPath[index].positionInPath) < Convert.ToDouble(Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath)))
            {
                this.listOfAllBallsInPath[index].positionInPath = this.listOfAllBallsInPath[index - 1].positionInPath - Mathf.RoundToInt(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath);
                this.listOfAllBallsInPath[index].SetFieldPositionOfBall();
                this.listOfAllBallsInPath[index].SetTransformPositionOfBall();
            }
            else
            {
                CylevexDebug.Log("stani poravnanje kod indexa - " + (object) index);
                break;
            }
        }
    }

    /// <summary>
    /// Removes head balls one after another for as long as the current head is on the last path
    /// point, stopping at the first ball that is not.
    /// </summary>
    private void RemoveAllBallsFromPathOnEnd()
    {
        while (true)
        {
            if ((double) this.listOfAllBallsInPath.Count != 0.0)
            {
                if ((double) this.listOfAllBallsInPath[0].positionInPath == (double) (this.pathCordinatesArray.Length - 1))
                {
                    CylevexDebug.Log("remove from end " + this.listOfAllBallsInPath[0].ballType + " - " + (object) this.listOfAllBallsInPath[0].positionInPath);
                    this.RemoveBallFromPathOnEnd(this.listOfAllBallsInPath[0]);
                }
                else
                {
                    CylevexDebug.Log("ball is not on end " + (object) this.listOfAllBallsInPath[0].positionInPath + "/" + (object) (this.pathCordinatesArray.Length - 1));
                    break;
                }
            }
            else
                break;
        }
    }

    /// <summary>
    /// Runs match detection for a ball that just joined the chain and, once the head has reached
    /// the end, decides whether the level continues or the rewind prompt is shown.
    /// </summary>
    private void CheckTypeOfCollision(Ball ball)
    {
        if ((UnityEngine.Object) ball == (UnityEngine.Object) null)
            return;
        ball.isInPath = true;
        // flag is the result of GameLogic.DetectTypeOfBallCollision; a false result leads to the
        // "balls_not_destroyed" prompt unless a backward pull or reverse power-up is active.
        bool flag = GameLogic.DetectTypeOfBallCollision(ball, true);
        if (Main.instance.isFirstBallTouchEnd)
        {
            if (!flag)
            {
                // A pending backward pull or an active reverse power-up will move the chain away
                // from the end, so the end state is cleared and the head is drawn out of the hole.
                if (this.tempListBallsToMoveBack.Count != 0 || Main.instance.activePowerUpName == "reverse" && Main.instance.isSomePowerUpActivated)
                {
                    this.LevelSaveFromEnd("spasi - ne pucaju ima reverse ");
                    this.LineUpBallFromHole();
                }
                else
                    Main.instance.StartCoroutineShowRewind(Language.Get("balls_not_destroyed"));
            }
            else if (this.tempListBallsToMoveBack.Count != 0 || Main.instance.activePowerUpName == "reverse" && Main.instance.isSomePowerUpActivated)
            {
                this.LevelSaveFromEnd("spasi - ima reverse");
                this.LineUpBallFromHole();
            }
            else if ((double) this.listOfAllBallsInPath[0].positionInPath != (double) (this.pathCordinatesArray.Length - 1))
                this.LevelSaveFromEnd("spasi - pukle one koje su usle u rupu.");
            else
                Main.instance.StartCoroutineShowRewind(Language.Get("balls_not_destroyed"));
        }
    }

    /// <summary>
    /// Clears the end-of-game flags so the chain can keep moving; debugComment is only logged.
    /// </summary>
    private void LevelSaveFromEnd(string debugComment)
    {
        Main.endGame = false;
        Main.instance.isFirstBallTouchEnd = false;
        CylevexDebug.Log(debugComment);
    }

    /// <summary>
    /// Moves the current shot ball from where it hit toward its slot in this path's chain, and lets
    /// it settle into the chain when it arrives.
    /// </summary>
    private void ControlMovingBallsForward2()
    {
        if (!((UnityEngine.Object) Shooter.instance.FlyingBall != (UnityEngine.Object) null))
            return;
        Ball component = Shooter.instance.FlyingBall.GetComponent<Ball>();
        if (!component.isFlyingInPath || !((UnityEngine.Object) component.pathLevel == (UnityEngine.Object) this))
            return;
        // Progress grows by speedOfBallShot * 0.016 per tick; with a speed of 5 that is 0.08 per
        // tick, so arrival takes 13 ticks.
        component.flyingPercentage += MetaData.speedOfBallShot * 0.016f;
        if ((double) component.flyingPercentage > 1.0)
        {
            // Progress is clamped to 1 so the final interpolation lands exactly on positionOfBall,
            // and the pushed balls end exactly one spacing apart.
            component.flyingPercentage = 1f;
            component.isFlyingInPath = false;
            component.transform.rotation = Quaternion.AngleAxis(this.pathCordinatesArray[component.positionInPath][2], Vector3.forward);
            component.SetTransformPositionOfBall();
            this.MoveFlyingBallToPath2(component, 1f - component.flyingPercentage);
            // With lineUpBalls set, the pushed balls take on the landed ball's motion state; the
            // push list is then emptied before match detection runs.
            this.MoveForwardBalls(component.flyingPercentage, component, true);
            this.tempListBallsToMoveForward.Clear();
            this.CheckTypeOfCollision(component);
            // While the chain is moving backward globally, the head is set moving again so the
            // reverse motion resumes after the insert.
            if (this.listOfAllBallsInPath.Count == 0 || Main.instance.globalMovingForward)
                return;
            this.listOfAllBallsInPath[0].isBallMoving = true;
        }
        else
        {
            this.MoveFlyingBallToPath2(component, 1f - component.flyingPercentage);
            this.MoveForwardBalls(component.flyingPercentage, component, false);
        }
    }

    /// <summary>
    /// Places each ball in tempListBallsToMoveForward ahead of the flying ball, opening a gap whose
    /// size follows the flight progress.
    /// </summary>
    private void MoveForwardBalls(float percentage, Ball FlyingBall, bool lineUpBalls)
    {
        for (int index = 0; index < this.tempListBallsToMoveForward.Count; ++index)
        {
            if (index < this.tempListBallsToMoveForward.Count && (UnityEngine.Object) this.tempListBallsToMoveForward[index] != (UnityEngine.Object) null)
            {
                // With tMaxDist 10, the flying ball at 100 and percentage 0.5, the balls go to
                // 105, 115, 125 and so on; at percentage 1 they go to 110, 120 and so on. The
                // spacing term truncates tMaxDist with (int).
                this.tempListBallsToMoveForward[index].positionInPath = FlyingBall.positionInPath + Mathf.RoundToInt(this.tMaxDist * percentage) + index * (int) this.tMaxDist;
                this.tempListBallsToMoveForward[index].SetFieldPositionOfBall();
                this.tempListBallsToMoveForward[index].SetTransformPositionOfBall();
                if (lineUpBalls)
                {
                    // On landing the pushed balls take the landed ball's motion; during flight
                    // they are kept moving forward.
                    this.tempListBallsToMoveForward[index].isMovingForward = FlyingBall.isMovingForward;
                    this.tempListBallsToMoveForward[index].stepsOfMoving = FlyingBall.stepsOfMoving;
                    this.tempListBallsToMoveForward[index].isBallMoving = FlyingBall.isBallMoving;
                }
                else
                {
                    this.tempListBallsToMoveForward[index].isMovingForward = true;
                    this.tempListBallsToMoveForward[index].stepsOfMoving = FlyingBall.stepsOfMoving;
                    this.tempListBallsToMoveForward[index].isBallMoving = true;
                }
            }
        }
    }

    /// <summary>
    /// Pulls a segment backward each tick, speeding it up, until it meets the ball behind it, then
    /// joins it to that ball and checks for a match.
    /// </summary>
    private void ControlMovingBallsBackward()
    {
        if (this.tempListBallsToMoveBack.Count == 0)
            return;
        // If the segment's rearmost ball is the last in the chain, there is nothing to meet, so
        // the pull is cancelled and the segment stops.
        if (this.listOfAllBallsInPath.IndexOf(this.tempListBallsToMoveBack[0]) == this.listOfAllBallsInPath.Count - 1)
        {
            for (int index = 0; index < this.tempListBallsToMoveBack.Count; ++index)
            {
                this.tempListBallsToMoveBack[index].stepsOfMoving = 1;
                this.tempListBallsToMoveBack[index].isBallMoving = false;
                this.tempListBallsToMoveBack[index].isMovingForward = true;
            }
            // Under global reverse motion the head is restarted backward, and a combo power-up
            // check runs at the head's position.
            if (Main.instance.globalMoving && !Main.instance.globalMovingForward)
            {
                this.listOfAllBallsInPath[0].isBallMoving = true;
                this.listOfAllBallsInPath[0].isMovingForward = false;
            }
            this.tempListBallsToMoveBack.Clear();
            GameLogic.CheckCreatingPowerUpFromCombo(GameLogic.lastPossiblePowerUpBall, this.listOfAllBallsInPath[0].positionOfBall);
            CylevexDebug.Log("prkini vracanje u nazad nema loptica");
        }
        else
        {
            for (int index = 0; index < this.tempListBallsToMoveBack.Count; ++index)
            {
                // Every ball after the rearmost is placed one spacing further along than the ball
                // before it, which keeps the segment packed while it moves.
                if (index != 0)
                {
                    this.tempListBallsToMoveBack[index].positionInPath = this.tempListBallsToMoveBack[index - 1].positionInPath + Mathf.RoundToInt(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath);
                    this.tempListBallsToMoveBack[index].SetFieldPositionOfBall();
                    this.tempListBallsToMoveBack[index].SetTransformPositionOfBall();
                }
                this.tempListBallsToMoveBack[index].isMovingForward = false;
                // Backward speed increases by one step multiplier per tick up to 26.
                if (this.tempListBallsToMoveBack[index].stepsOfMoving < 26)
                    ++this.tempListBallsToMoveBack[index].stepsOfMoving;
            }
            // Contact: the gap between the segment's rear ball and the ball behind it has closed
            // to one spacing or less.
            if ((double) this.tempListBallsToMoveBack[0].positionInPath - (double) this.listOfAllBallsInPath[this.listOfAllBallsInPath.IndexOf(this.tempListBallsToMoveBack[0]) + 1].positionInPath <= (double) Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath))
            {
                this.StopBounceBallCoroutine();
                Ball firstBallMovingBack = this.tempListBallsToMoveBack[0];
                Ball ball = this.listOfAllBallsInPath[this.listOfAllBallsInPath.IndexOf(this.tempListBallsToMoveBack[0]) + 1];
                int num1 = 0;
                // Both branches give the absolute difference between one spacing and the current
                // gap; for a spacing of 10 and a gap of 7 the segment is shifted forward by 3 so
                // the gap becomes exactly 10.
                if (this.tempListBallsToMoveBack[0].stepsOfMoving * MetaData.speedOfBallInPath <= 640)
                    num1 = Mathf.Abs(Mathf.RoundToInt(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) - Mathf.Abs(firstBallMovingBack.positionInPath - ball.positionInPath));
                else
                    num1 = Mathf.Abs(Mathf.Abs(ball.positionInPath - firstBallMovingBack.positionInPath) - Mathf.RoundToInt(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath));
                for (int index = 0; index < this.tempListBallsToMoveBack.Count; ++index)
                {
                    // Balls also being pushed by a shot ball are left to that push and are neither
                    // shifted nor given new motion.
                    if ((UnityEngine.Object) this.tempListBallsToMoveBack[index] != (UnityEngine.Object) null && !this.tempListBallsToMoveForward.Contains(this.tempListBallsToMoveBack[index]))
                    {
                        if (num1 > 0)
                        {
                            this.tempListBallsToMoveBack[index].positionInPath += num1;
                            this.tempListBallsToMoveBack[index].SetFieldPositionOfBall();
                            this.tempListBallsToMoveBack[index].SetTransformPositionOfBall();
                        }
                        // The joined segment takes over the motion of the ball it met.
                        this.tempListBallsToMoveBack[index].isBallMoving = ball.isBallMoving;
                        this.tempListBallsToMoveBack[index].isMovingForward = ball.isMovingForward;
                        this.tempListBallsToMoveBack[index].stepsOfMoving = ball.stepsOfMoving;
                    }
                }
                // If the ball it met is being pushed by a shot ball, the segment joins that push
                // so the two move together.
                if (this.tempListBallsToMoveForward.Contains(ball))
                    this.tempListBallsToMoveForward.AddRange((IEnumerable<Ball>) this.tempListBallsToMoveBack);
                // Index of the segment's front ball, read before the list is cleared; it marks
                // where the bounce group starts.
                int index1 = this.listOfAllBallsInPath.IndexOf(this.tempListBallsToMoveBack[this.tempListBallsToMoveBack.Count - 1]);
                this.tempListBallsToMoveBack.Clear();
                // When this contact produces no match, the balls returned by GetListOfBallsToStart
                // for that index start a short backward bounce.
                if (!GameLogic.DetectTypeOfBallCollision(ball, false))
                {
                    this.tempListBounceBalls = Maths.GetListOfBallsToStart(this, index1);
                    this.StartBounceBallCoroutine();
                }
                if (this.listOfAllBallsInPath.Count == 0 || Main.instance.globalMovingForward)
                    return;
                this.listOfAllBallsInPath[0].isBallMoving = true;
            }
        }
    }

    /// <summary>
    /// Advances an active bounce one step every 0.05 s of accumulated fixed time; each step keeps
    /// the balls rolling backward and lowers their step multiplier.
    /// </summary>
    private void ControlMovingBounceBalls()
    {
        if (this.tempListBounceBalls.Count == 0)
            return;
        this.bounceAccumulatedTimer += Time.fixedDeltaTime;
        // At a fixed step of 0.02 s the threshold is reached on every third tick.
        if ((double) this.bounceAccumulatedTimer < 0.0500000007450581)
            return;
        this.bounceAccumulatedTimer = 0f;
        for (int index = 0; index < this.tempListBounceBalls.Count; ++index)
        {
            this.tempListBounceBalls[index].isBallMoving = true;
            this.tempListBounceBalls[index].isMovingForward = false;
            --this.tempListBounceBalls[index].stepsOfMoving;
            // Starting from 5, the multiplier falls 4, 3, 2, 1, 0, so a bounce lasts five
            // intervals. The loop breaks because stopping clears the list it is iterating.
            if (this.tempListBounceBalls[index].stepsOfMoving <= 0)
            {
                this.StopBounceBallCoroutine();
                break;
            }
        }
    }

    /// <summary>
    /// Ends a bounce: bouncing balls that are not in a push or pull list stop with multiplier 1,
    /// and the chain's normal motion is restarted from the appropriate end.
    /// </summary>
    public void StopBounceBallCoroutine2()
    {
        for (int index = 0; index < this.tempListBounceBalls.Count; ++index)
        {
            if (!this.tempListBallsToMoveBack.Contains(this.tempListBounceBalls[index]) && !this.tempListBallsToMoveForward.Contains(this.tempListBounceBalls[index]))
            {
                this.tempListBounceBalls[index].stepsOfMoving = 1;
                this.tempListBounceBalls[index].isBallMoving = false;
            }
        }
        if (this.listOfAllBallsInPath.Count != 0)
        {
            // Under forward motion the newest ball is restarted forward, and under reverse motion
            // the head is restarted backward, but only when that ball was bouncing and is not in
            // another movement list.
            if (Main.instance.globalMoving && Main.instance.globalMovingForward)
            {
                if (this.tempListBounceBalls.Contains(this.listOfAllBallsInPath[this.listOfAllBallsInPath.Count - 1]) && !this.tempListBallsToMoveBack.Contains(this.listOfAllBallsInPath[this.listOfAllBallsInPath.Count - 1]) && !this.tempListBallsToMoveForward.Contains(this.listOfAllBallsInPath[this.listOfAllBallsInPath.Count - 1]))
                {
                    this.listOfAllBallsInPath[this.listOfAllBallsInPath.Count - 1].isBallMoving = true;
                    this.listOfAllBallsInPath[this.listOfAllBallsInPath.Count - 1].isMovingForward = true;
                }
            }
            else if (!Main.instance.globalMovingForward && this.tempListBounceBalls.Contains(this.listOfAllBallsInPath[0]) && (!this.tempListBallsToMoveBack.Contains(this.listOfAllBallsInPath[0]) && !this.tempListBallsToMoveForward.Contains(this.listOfAllBallsInPath[0])))
            {
                this.listOfAllBallsInPath[0].isBallMoving = true;
                this.listOfAllBallsInPath[0].isMovingForward = false;
            }
        }
        this.bounceAccumulatedTimer = 0f;
        this.tempListBounceBalls.Clear();
    }

    /// <summary>
    /// Sets every ball in tempListBounceBalls rolling backward with multiplier 5;
    /// ControlMovingBounceBalls then winds it down over time.
    /// </summary>
    public void StartBounceBallCoroutine()
    {
        this.bounceAccumulatedTimer = 0f;
        for (int index = 0; index < this.tempListBounceBalls.Count; ++index)
        {
            this.tempListBounceBalls[index].isBallMoving = true;
            this.tempListBounceBalls[index].isMovingForward = false;
            this.tempListBounceBalls[index].stepsOfMoving = 5;
        }
    }

    /// <summary>
    /// Delegates to StopBounceBallCoroutine2.
    /// </summary>
    public void StopBounceBallCoroutine()
    {
        this.StopBounceBallCoroutine2();
    }

    /// <summary>
    /// Starts end-game handling once when the head reaches the last path point, and while
    /// Main.ballsAreInHole is set removes the head each tick it sits exactly on that point.
    /// </summary>
    private void ControlWhenFirstToushedEnd()
    {
        if (this.listOfAllBallsInPath.Count == 0)
            return;
        if ((float) (this.pathCordinatesArray.Length - 1) <= (float) this.listOfAllBallsInPath[0].positionInPath && !Main.instance.isFirstBallTouchEnd)
            Main.instance.TriggerEndGameBallsInHole();
        if ((double) (this.pathCordinatesArray.Length - 1) != (double) this.listOfAllBallsInPath[0].positionInPath || !Main.ballsAreInHole)
            return;
        this.RemoveBallFromPathOnEnd(this.listOfAllBallsInPath[0]);
    }

    /// <summary>
    /// Moves every ball that is flagged as moving, in chain order from the head, forward or
    /// backward by its own step multiplier.
    /// </summary>
    private void ControlMovingAllBalls()
    {
        for (int index = 0; index < this.listOfAllBallsInPath.Count; ++index)
        {
            // The index is checked against the current count on every pass.
            if (index >= 0 && index <= this.listOfAllBallsInPath.Count - 1 && this.listOfAllBallsInPath[index].isBallMoving)
            {
                if (this.listOfAllBallsInPath[index].isMovingForward)
                    this.MoveBallForward(this.listOfAllBallsInPath[index], index);
                else
                    this.MoveBallBackward(this.listOfAllBallsInPath[index], index);
            }
        }
    }

    /// <summary>
    /// Advances one ball, scrolls its texture to suggest rolling, and when it catches up with a
    /// stopped ball ahead pushes that whole group forward.
    /// </summary>
    private void MoveBallForward(Ball ball, int indexOfBall)
    {
        int index = indexOfBall;
        // Moves stepsOfMoving * speedOfBallInPath path steps; with multiplier 1 and speed 3 that
        // is 3 steps and a texture offset change of -0.0012.
        ball.positionInPath += ball.stepsOfMoving * MetaData.speedOfBallInPath;
        ball.SetFieldPositionOfBall();
        Vector2 mainTextureOffset = ball.ballRenderer.material.mainTextureOffset;
        ball.ballRenderer.material.mainTextureOffset = new Vector2(mainTextureOffset.x - (float) ball.stepsOfMoving * (float) MetaData.speedOfBallInPath * 0.0004f, 0);
        // A ball still flying keeps its flight position; MoveFlyingBallToPath2 sets its transform
        // instead.
        if (!ball.isFlyingInPath)
            ball.SetTransformPositionOfBall();
        ball.transform.rotation = Quaternion.AngleAxis(this.pathCordinatesArray[ball.positionInPath][2], Vector3.forward);
        // Forward contact: under global forward motion, this ball has come within one spacing of a
        // stopped ball ahead of it.
        if (index != 0 && ball.isBallMoving && (Main.instance.globalMovingForward && (double) Mathf.Abs(ball.positionInPath - this.listOfAllBallsInPath[index - 1].positionInPath) <= Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath)) && !this.listOfAllBallsInPath[index - 1].isBallMoving)
        {
            // b is the overlap; with a spacing of 10, the ball ahead at 120 and this one at 113, b
            // is 3 and the group from index - 1 toward the head moves forward by 3.
            int b = (int) Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) - Mathf.Abs(ball.positionInPath - this.listOfAllBallsInPath[index - 1].positionInPath);
            List<Ball> listOfBallsToHole = Maths.GetListOfBallsToHole(this, index - 1);
            if (b != 0)
            {
                for (int index1 = 0; index1 < listOfBallsToHole.Count; ++index1)
                {
                    if (!this.tempListBallsToMoveForward.Contains(listOfBallsToHole[index1]))
                    {
                        listOfBallsToHole[index1].positionInPath += b;
                        listOfBallsToHole[index1].SetFieldPositionOfBall();
                        listOfBallsToHole[index1].SetTransformPositionOfBall();
                    }
                }
            }
            // The pushed group moves at this ball's speed; balls already being pushed by a shot
            // ball are skipped.
            for (int index1 = 0; index1 < listOfBallsToHole.Count; ++index1)
            {
                if (!this.tempListBallsToMoveForward.Contains(listOfBallsToHole[index1]))
                {
                    listOfBallsToHole[index1].isBallMoving = true;
                    listOfBallsToHole[index1].isMovingForward = true;
                    listOfBallsToHole[index1].stepsOfMoving = ball.stepsOfMoving;
                }
            }
            if (this.tempListBallsToMoveForward.Contains(ball))
                this.tempListBallsToMoveForward.AddRange((IEnumerable<Ball>) listOfBallsToHole);
        }
        // Under global reverse motion, the last ball pushed by a shot ball that reaches a ball
        // ahead that is not moving forward pulls that group into the push list.
        if (index != 0 && !Main.instance.globalMovingForward && (this.tempListBallsToMoveForward.Count != 0 && this.tempListBallsToMoveForward[this.tempListBallsToMoveForward.Count - 1] == ball) && ((double) Mathf.Abs(ball.positionInPath - this.listOfAllBallsInPath[index - 1].positionInPath) <= Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) && !this.listOfAllBallsInPath[index - 1].isMovingForward))
        {
            int b = (int) Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) - Mathf.Abs(ball.positionInPath - this.listOfAllBallsInPath[index - 1].positionInPath);
            List<Ball> listOfBallsToHole = Maths.GetListOfBallsToHole(this, index - 1);
            this.tempListBallsToMoveForward.AddRange((IEnumerable<Ball>) listOfBallsToHole);
            // Unlike the case above, the pulled group is only shifted and set moving when the
            // overlap is non-zero.
            if (b != 0)
            {
                for (int index1 = 0; index1 < listOfBallsToHole.Count; ++index1)
                {
                    listOfBallsToHole[index1].positionInPath += b;
                    listOfBallsToHole[index1].SetFieldPositionOfBall();
                    listOfBallsToHole[index1].SetTransformPositionOfBall();
                    listOfBallsToHole[index1].isBallMoving = true;
                    listOfBallsToHole[index1].isMovingForward = true;
                    listOfBallsToHole[index1].stepsOfMoving = ball.stepsOfMoving;
                }
            }
        }
    }

    /// <summary>
    /// Moves one ball backward, first passing the motion on to the group behind it when they touch,
    /// then scrolls its texture the opposite way.
    /// </summary>
    private void MoveBallBackward(Ball ball, int indexOfBall)
    {
        int index = indexOfBall;
        // The last ball in the chain has nothing behind it, so it only moves.
        if (index != this.listOfAllBallsInPath.Count - 1)
        {
            if (!Main.instance.globalMovingForward)
            {
                // Under reverse motion, reaching a stopped ball behind shifts that group back by
                // the overlap and moves it backward at this ball's speed; if this ball is
                // bouncing, the group joins the bounce.
                if ((double) Mathf.Abs(ball.positionInPath - this.listOfAllBallsInPath[index + 1].positionInPath) <= Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) && !this.listOfAllBallsInPath[index + 1].isBallMoving)
                {
                    int b = (int) Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) - Mathf.Abs(ball.positionInPath - this.listOfAllBallsInPath[index + 1].positionInPath);
                    List<Ball> listOfBallsToStart = Maths.GetListOfBallsToStart(this, index + 1);
                    for (int index1 = 0; index1 < listOfBallsToStart.Count; ++index1)
                    {
                        if (!this.tempListBallsToMoveForward.Contains(listOfBallsToStart[index1]))
                        {
                            if (b != 0)
                            {
                                listOfBallsToStart[index1].positionInPath -= b;
                                listOfBallsToStart[index1].SetFieldPositionOfBall();
                                listOfBallsToStart[index1].SetTransformPositionOfBall();
                            }
                            listOfBallsToStart[index1].isBallMoving = true;
                            listOfBallsToStart[index1].isMovingForward = false;
                            listOfBallsToStart[index1].stepsOfMoving = ball.stepsOfMoving;
                        }
                    }
                    if (this.tempListBounceBalls.Contains(ball))
                        this.tempListBounceBalls.AddRange((IEnumerable<Ball>) listOfBallsToStart);
                }
            }
            else if ((double) Mathf.Abs(ball.positionInPath - this.listOfAllBallsInPath[index + 1].positionInPath) <= Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) && this.tempListBounceBalls.Contains(ball) && this.tempListBounceBalls.IndexOf(ball) == this.tempListBounceBalls.Count - 1)
            {
                int b = (int) Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) - Mathf.Abs(ball.positionInPath - this.listOfAllBallsInPath[index + 1].positionInPath);
                List<Ball> listOfBallsToStart = Maths.GetListOfBallsToStart(this, index + 1);
                for (int index1 = 0; index1 < listOfBallsToStart.Count; ++index1)
                {
                    if (!this.tempListBallsToMoveForward.Contains(listOfBallsToStart[index1]))
                    {
                        if (b != 0)
                        {
                            listOfBallsToStart[index1].positionInPath -= b;
                            listOfBallsToStart[index1].SetFieldPositionOfBall();
                            listOfBallsToStart[index1].SetTransformPositionOfBall();
                        }
                        listOfBallsToStart[index1].isBallMoving = true;
                        listOfBallsToStart[index1].isMovingForward = false;
                        listOfBallsToStart[index1].stepsOfMoving = ball.stepsOfMoving;
                    }
                }
                this.tempListBounceBalls.AddRange((IEnumerable<Ball>) listOfBallsToStart);
            }
        }
        // Negative step: position falls by stepsOfMoving * speedOfBallInPath.
        ball.positionInPath += -ball.stepsOfMoving * MetaData.speedOfBallInPath;
        ball.SetFieldPositionOfBall();
        Vector2 mainTextureOffset = ball.ballRenderer.material.mainTextureOffset;
        ball.ballRenderer.material.mainTextureOffset = new Vector2((mainTextureOffset.x + ball.stepsOfMoving * MetaData.speedOfBallInPath * 0.0004f), 0);
        if (!ball.isFlyingInPath)
            ball.SetTransformPositionOfBall();
        ball.transform.rotation = Quaternion.AngleAxis(this.pathCordinatesArray[ball.positionInPath][2], Vector3.forward);
    }

    /// <summary>
    /// Returns one MoveTowards step from the ball's current position toward its path position at z
    /// -3; above a path speed of 50 the step length is speedOfBallShot, otherwise 1% of it.
    /// </summary>
    private Vector3 MoveFlyingBallToPath(Ball ball)
    {
        float num1;
        if (MetaData.speedOfBallInPath > 50)
        {
            num1 = MetaData.speedOfBallShot;
        }
        else
        {
            num1 = 0.01f * MetaData.speedOfBallShot;
        }
       
        float zPosition = -3f;
        return Vector3.MoveTowards(new Vector3(ball.transform.position.x, ball.transform.position.y, zPosition), new Vector3(ball.positionOfBall.x, ball.positionOfBall.y, zPosition), num1);
    }

    /// <summary>
    /// At percentage 0 the ball is at hittedPosition and at 1 it is at positionOfBall; z is fixed
    /// at -3.
    /// </summary>
    private void MoveFlyingBallToPath2(Ball ball, float percentage)
    {
        Vector3 vector3 = Vector3.Lerp(ball.positionOfBall, ball.hittedPosition, percentage);
        ball.transform.position = new Vector3(vector3.x, vector3.y, -3f);
    }

    /// <summary>
    /// Both sides share the same z, so only x and y are compared, using Unity's approximate Vector3
    /// equality.
    /// </summary>
    private bool IsBallArivedInPath(Ball ball)
    {
        float num = ball.positionOfBall.z - (float) ball.positionInPath / (float) this.pathCordinatesArray.Length;
        return new Vector3(ball.transform.position.x, ball.transform.position.y, num) == new Vector3(ball.positionOfBall.x, ball.positionOfBall.y, num);
    }

    /// <summary>
    /// Snaps a flying ball onto its path slot, aligns it with the path angle, and runs match
    /// detection.
    /// </summary>
    private void RelocateFlyingBallToPath(Ball ball)
    {
        ball.isFlyingInPath = false;
        ball.transform.rotation = Quaternion.AngleAxis(this.pathCordinatesArray[ball.positionInPath][2], Vector3.forward);
        ball.SetTransformPositionOfBall();
        this.CheckTypeOfCollision(ball);
    }
}
