/*
 * Runs one ball in a Unity scene, both while it flies from the shooter and once it sits in a level
 * path. Each physics step, an unpaused shot ball moves forward and is destroyed if it leaves the
 * screen without joining a path. If it comes within 0.6 units of an eligible path ball, it is
 * either handed to GameLogic as a power-up or inserted into that path's ordered ball list. Path
 * balls hold a step index into their path's coordinate array. A stone, gem, lava or gummy-remover
 * ball that becomes the leading ball is detached and rolled, speeding up, to the path's end, where
 * its reward code runs. Timed power-up, bomb and color-swap effects run as coroutines that keep
 * count only while the game is not paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ball : MonoBehaviour
{
	public string ballType;

	public LevelPath pathLevel;

	public GameObject ballRollTexture;

	public Renderer ballRenderer;

	public GameObject ballShadowTexture;

	public GameObject ballPowerSprite;

	public SpriteRenderer ballMegaWokaSprite;

	public GameObject ballSpecialSprite;

	public bool isInteractable = true;

	public bool isSwapBall;

	public bool isInPath;

	public bool isBallMoving;

	public bool isMovingForward;

	public bool isFlyingInPath;

	public bool isInsertInNext;

	public bool isBallCollided;

	public bool isBallShooted;

	public bool isMarked;

	public bool hasPumpkin;

	public string powerUpType;

	public string specialBallType;

	public int frozenCounter;

	public Vector2 shotPosition = default(Vector2);

	public Vector2 hittedPosition = new Vector3(0f, 0f);

	public Vector3 positionOfBall;

	/// <summary>
	/// Path steps added to positionInPath on each MoveStoneGemBall call; for other balls it is
	/// copied from a neighbour when inserted.
	/// </summary>
	public int stepsOfMoving;

	/// <summary>
	/// Index into pathLevel.pathCordinatesArray; each entry supplies x at [0], y at [1] and, as
	/// used for rotation, an angle in degrees at [2].
	/// </summary>
	public int positionInPath;

	public float flyingPercentage;

	public Animator scaleAnimation;

	public bool isPassThrowGap;

	public Vector3 gapPosition;

	/// <summary>
	/// Rounded spacing between the two balls a shot passed between; see CheckGap for how it is
	/// scaled.
	/// </summary>
	public float gapSize;

	public DestroyCause destroyCause;

	/// <summary>
	/// A ball destroyed by CheckingIsOnMap returns at once, so nothing else in this step touches
	/// it. A ball that hits a path here is inserted but not marked isInPath, so the stone check
	/// waits for a later step; MovingStoneBall acts only on "_end" balls.
	/// </summary>
	private void FixedUpdate()
	{
		if (!Main.isGamePaused)
		{
			if (!isInPath)
			{
				if (!CheckingIsOnMap())
				{
					return;
				}
				CheckingIsCollidedAndMoving();
			}
			if (isInPath)
			{
				CheckingIsStoneLast();
			}
			MovingStoneBall();
		}
	}

	private bool CheckingIsOnMap()
	{
		// Only a shot ball that has not collided is tested. It must lie more than one ball radius
		// (half the double radius) beyond ±screenWorldWidth or ±screenWorldHeight. A ball already
		// listed in some path is kept even when off screen.
		if (!isBallCollided && isBallShooted && (base.transform.position.x > MetaData.screenWorldWidth + Maths.GetDubleRadiusOfBall() / 2f || base.transform.position.x < 0f - MetaData.screenWorldWidth - Maths.GetDubleRadiusOfBall() / 2f || base.transform.position.y > MetaData.screenWorldHeight + Maths.GetDubleRadiusOfBall() / 2f || base.transform.position.y < 0f - MetaData.screenWorldHeight - Maths.GetDubleRadiusOfBall() / 2f))
		{
			bool flag = false;
			for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
			{
				if (Main.instance.pathsInLevel[i].listOfAllBallsInPath.Contains(this))
				{
					flag = true;
				}
			}
			if (!flag)
			{
				// Clears the shooter's flying ball and resets the strike counter so a missed shot
				// ends the streak before the object is removed.
				Shooter.instance.FlyingBall = null;
				Main.instance.strikeCounter = 0;
				UnityEngine.Object.Destroy(base.gameObject);
				return false;
			}
		}
		return true;
	}

	private void CheckingIsCollidedAndMoving()
	{
		if (!isBallCollided && isBallShooted)
		{
			// Flies along the ball's local right axis at 1.8 × speedOfBallShot world units per
			// second, scaled by frame time.
			base.transform.position += base.transform.right * UnityEngine.Time.deltaTime * 1.8f * MetaData.speedOfBallShot;
			// A non-interactable ball still flies but never collides, so only the off-screen check
			// can remove it.
			if (!isInteractable)
			{
				return;
			}
			for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
			{
				int count = Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count;
				for (int j = 0; j < count; j++)
				{
					if (j <= -1 || j >= count)
					{
						continue;
					}
					Ball ball = Main.instance.pathsInLevel[i].listOfAllBallsInPath[j];
					// Distance is measured in x and y only, because path balls use z for depth
					// layering (see SetTransformPositionOfBall).
					if (UnityEngine.Vector3.Distance(new UnityEngine.Vector3(ball.transform.position.x, ball.transform.position.y), new UnityEngine.Vector3(base.transform.position.x, base.transform.position.y)) < 0.6f)
					{
						// A close ball can still be rejected, for example at a path crossing, so
						// the search goes on with the next ball.
						if (!CollisionBetweenTwoBalls(ball))
						{
							continue;
						}
						GameLogic.hittedBallIndex = j;
						isBallCollided = true;
						// Zeroes both widths of the TrailRenderer on child index 7 so the trail
						// stops once the ball lands.
						base.transform.GetChild(7).GetComponent<TrailRenderer>().endWidth = 0f;
						base.transform.GetChild(7).GetComponent<TrailRenderer>().startWidth = 0f;
						hittedPosition = base.transform.position;
						break;
					}
				}
				if (isBallCollided)
				{
					break;
				}
			}
		}
	}

	private void MovingStoneBall()
	{
		if (!(ballType == "ball_stone_end") && !(ballType == "ball_gem_end") && !(ballType == "ball_lava_end") && !(ballType == "ball_gummy_remover_end"))
		{
			return;
		}
		// SetFieldPositionOfBall clamps the index to the last step, so a rolling ball reaches this
		// value exactly instead of skipping past it.
		if (positionInPath == pathLevel.pathCordinatesArray.Length - 1)
		{
			// Rewards, sounds and level-finish checks are skipped while Main.ballsAreInHole is
			// set, but the ball is still destroyed.
			if (!Main.ballsAreInHole)
			{
				if (ballType == "ball_stone_end")
				{
					FinishStoneBall();
				}
				else if (ballType == "ball_gem_end")
				{
					FinishGemBall();
				}
				else if (ballType == "ball_lava_end")
				{
					FinishLavaBall();
				}
				else if (ballType == "ball_gummy_remover_end")
				{
					FinishGummyRemoverBall();
				}
			}
			// Unity destroys the object only after the current frame, so MoveStoneGemBall below
			// still runs once on the final step.
			UnityEngine.Object.Destroy(base.gameObject);
		}
		MoveStoneGemBall();
	}

	private void FinishStoneBall()
	{
		// Counts the ingredient, scores 1000 at the hole, fires the tutorial condition, swaps the
		// rolling sound for the drop sound and plays the hole animation before checking whether
		// the level is finished.
		Main.instance.IncreseIngredientsBall("ball_stone");
		HUD.instance.UpdateWokaOrderBalls();
		HUD.instance.IncreseScore(1000, pathLevel.pathHole.transform.position, string.Empty, default(Color32), string.Empty);
		Main.instance.tutorialManager.ActivateConditionStoneBallInHole();
		SingletoneFXManager.instance.StopSoundFX("rollingStoneBall");
		SingletoneFXManager.instance.PlaySoundFX("dropStoneBall");
		pathLevel.pathHole.AnimTriggerStoneBallIn();
		Main.instance.CheckLevelFinishedAfterIngredients();
	}

	private void FinishGemBall()
	{
		Main.instance.IncreseIngredientsBall("ball_gem");
		HUD.instance.UpdateWokaOrderBalls();
		// Worth 5000 rather than 1000; after the shared ingredient steps it calls
		// GameLogic.GemBallDestroy on this path, and it has no tutorial trigger.
		HUD.instance.IncreseScore(5000, pathLevel.pathHole.transform.position, string.Empty, default(Color32), string.Empty);
		SingletoneFXManager.instance.StopSoundFX("rollingStoneBall");
		SingletoneFXManager.instance.PlaySoundFX("dropStoneBall");
		pathLevel.pathHole.AnimTriggerStoneBallIn();
		Main.instance.CheckLevelFinishedAfterIngredients();
		GameLogic.GemBallDestroy(pathLevel);
	}

	/// <summary>
	/// Public, unlike the other finish methods, and adds no ingredient count; it scores 5000 and
	/// hands this ball to GameLogic.FireworksBallDestroy.
	/// </summary>
	public void FinishFireworksBall()
	{
		HUD.instance.IncreseScore(5000, pathLevel.pathHole.transform.position, string.Empty, default(Color32), string.Empty);
		SingletoneFXManager.instance.PlaySoundFX("dropStoneBall");
		GameLogic.FireworksBallDestroy(pathLevel, this);
	}

	private void FinishLavaBall()
	{
		Main.instance.IncreseIngredientsBall("ball_lava");
		HUD.instance.UpdateWokaOrderBalls();
		HUD.instance.IncreseScore(1000, pathLevel.pathHole.transform.position, string.Empty, default(Color32), string.Empty);
		SingletoneFXManager.instance.StopSoundFX("rollingStoneBall");
		SingletoneFXManager.instance.PlaySoundFX("dropStoneBall");
		pathLevel.pathHole.AnimTriggerStoneBallIn();
		Main.instance.CheckLevelFinishedAfterIngredients();
		// After the shared ingredient steps, the path is passed to GameLogic.LavaBallMelt.
		GameLogic.LavaBallMelt(pathLevel);
	}

	private void FinishGummyRemoverBall()
	{
		Main.instance.IncreseIngredientsBall("ball_gummy_remover");
		HUD.instance.UpdateWokaOrderBalls();
		HUD.instance.IncreseScore(1000, pathLevel.pathHole.transform.position, string.Empty, default(Color32), string.Empty);
		SingletoneFXManager.instance.StopSoundFX("rollingStoneBall");
		SingletoneFXManager.instance.PlaySoundFX("dropStoneBall");
		// Unlike the stone, gem and lava cases, no hole animation is triggered before
		// GameLogic.GummyBallRemover runs.
		Main.instance.CheckLevelFinishedAfterIngredients();
		GameLogic.GummyBallRemover(pathLevel);
	}

	private void MoveStoneGemBall()
	{
		// SetFieldPositionOfBall must run before SetTransformPositionOfBall, since it clamps the
		// index and fills positionOfBall, which the transform then reads.
		positionInPath += stepsOfMoving;
		SetFieldPositionOfBall();
		Vector2 mainTextureOffset = ballRenderer.material.mainTextureOffset;
		// Scrolls the texture left by 0.0004 per step to show rolling; for example, 25 steps shift
		// the x offset by 0.01.
		ballRenderer.material.mainTextureOffset = new Vector2(mainTextureOffset.x - (float)stepsOfMoving * 0.0004f, 0f);
		SetTransformPositionOfBall();
		base.transform.rotation = Quaternion.AngleAxis(pathLevel.pathCordinatesArray[positionInPath][2], Vector3.forward);
	}

	private void CheckingIsStoneLast()
	{
		// Only the leading ball (list index 0) of one of these four types leaves the path, and
		// only when frozenCounter is below zero.
		if ((ballType == "ball_stone" || ballType == "ball_gem" || ballType == "ball_lava" || ballType == "ball_gummy_remover") && pathLevel.listOfAllBallsInPath.IndexOf(this) == 0 && frozenCounter < 0)
		{
			SetStoneGemOnEnd(ballType);
		}
	}

	private void SetStoneGemOnEnd(string ballTypeIn)
	{
		// Taken out of the path's ball list without destroying it, so it stops blocking the chain
		// and rolls on its own.
		pathLevel.RemoveBallFromPath(this, toDestroy: false);
		// The "_end" suffix makes MovingStoneBall move this ball and stops CheckingIsStoneLast
		// from matching it again.
		ballType = ballTypeIn + "_end";
		base.name = ballTypeIn + "_end";
		isBallMoving = true;
		isMovingForward = true;
		// Starts at the minimum end speed; IncreaseSpeedOfStoneBall raises it every 0.2 seconds.
		stepsOfMoving = GameSettings.minSpeedOfStoneOnEnd;
		StartCoroutine(IncreaseSpeedOfStoneBall());
		GameObject gameObject = UnityEngine.Object.Instantiate(TextureResources.instance.stoneSparcleParticle);
		gameObject.transform.SetParent(base.transform);
		// The sparkle effect is parented to the ball and set one unit lower in z so it stays
		// layered over the ball while it rolls.
		gameObject.transform.localPosition = new Vector3(0f, 0f, -1f);
		SingletoneFXManager.instance.PlaySoundFX("rollingStoneBall");
	}

	public void SetTransformPositionOfBall()
	{
		// z drops linearly with progress along the path, by up to 3 units at the last step. For
		// example, step 5000 of 10000 gives positionOfBall.z − 1.5, and positionOfBall.z is 0 when
		// set by SetFieldPositionOfBall.
		base.transform.position = new Vector3(positionOfBall.x, positionOfBall.y, positionOfBall.z - (float)positionInPath / (float)pathLevel.pathCordinatesArray.Length * 3f);
	}

	public void SetFieldPositionOfBall()
	{
		// Clamps the index to 0 through Length − 1 before reading coordinates, and writes the
		// clamped value back to positionInPath.
		if (positionInPath > pathLevel.pathCordinatesArray.Length - 1)
		{
			positionInPath = pathLevel.pathCordinatesArray.Length - 1;
		}
		else if (positionInPath < 0)
		{
			positionInPath = 0;
		}
		positionOfBall = new Vector3(pathLevel.pathCordinatesArray[positionInPath][0], pathLevel.pathCordinatesArray[positionInPath][1]);
	}

	private bool CollisionBetweenTwoBalls(Ball tempCollidedBall)
	{
		if (!tempCollidedBall.isInPath)
		{
			return false;
		}
		// Balls within the last 450 steps of their path cannot be hit.
		if (tempCollidedBall.positionInPath >= tempCollidedBall.pathLevel.pathCordinatesArray.Length - 450)
		{
			return false;
		}
		// pathCrosses holds inclusive [start, end] step pairs; a target inside any pair is
		// ignored, so a shot does not land where paths overlap.
		for (int i = 0; i < tempCollidedBall.pathLevel.pathCrosses.Length; i += 2)
		{
			if (tempCollidedBall.positionInPath >= tempCollidedBall.pathLevel.pathCrosses[i] && tempCollidedBall.positionInPath <= tempCollidedBall.pathLevel.pathCrosses[i + 1])
			{
				return false;
			}
		}
		CheckGap();
		// These power-up shots are handed to GameLogic and never join the path. A plain bomb ball
		// does both: it triggers its power-up and is also inserted below.
		if (ballType == "ball_color_bomb" || ballType.EndsWith("_cloud") || ballType.EndsWith("_replacer") || ballType == "ball_fireBall")
		{
			GameLogic.DetectTypeOfPowerUpFromShooter(this, tempCollidedBall);
		}
		else
		{
			if (ballType == "ball_bomb")
			{
				GameLogic.DetectTypeOfPowerUpFromShooter(this, tempCollidedBall);
			}
			SpecialBallTypeDispecer(tempCollidedBall);
			if (tempCollidedBall.ballType == "ball_sticky")
			{
				UnityEngine.Object.FindObjectOfType<StickySuperBall>().ActivateSticky();
			}
			InsertBallInPath(tempCollidedBall);
		}
		SingletoneFXManager.instance.PlaySoundFX("ballHitPath");
		return true;
	}

	private void SpecialBallTypeDispecer(Ball collidedBall)
	{
		// For a frozen target, the counter goes down only on a matching color, an indestructible
		// target type or a ball_color shot, and the snow check below still runs. For a snow
		// target, the counter goes down and the method returns before that check.
		if (GameSettings.typesOfSpecilaBalls.Contains(collidedBall.specialBallType))
		{
			switch (collidedBall.specialBallType)
			{
			case "frozen":
				if (ballType == collidedBall.ballType || GameSettings.typesOfBallsIndestructible.Contains(collidedBall.ballType) || ballType == "ball_color")
				{
					GameLogic.DecreaseFrozenCounter(collidedBall);
				}
				break;
			case "snow":
				GameLogic.DecreaseSnowCounter(collidedBall);
				return;
			}
		}
		if (MetaData.snowBallsInLevel != null && MetaData.snowBallsInLevel.Length != 0)
		{
			GameLogic.TriggerSnowFreezing();
		}
	}

	private void InsertBallInPath(Ball collidedBall)
	{
		LevelPath levelPath = collidedBall.pathLevel;
		// A target still bouncing has its bounce coroutine stopped before positions are read from
		// it.
		if (levelPath.tempListBounceBalls.Contains(collidedBall))
		{
			levelPath.StopBounceBallCoroutine();
		}
		int indexOfBall = levelPath.listOfAllBallsInPath.IndexOf(collidedBall);
		int positionOfBall = collidedBall.positionInPath;
		Vector3 vector2 = collidedBall.positionOfBall;
		// Neighbouring path points one step ahead of and behind the target decide which side the
		// shot came from.
		Vector3 vector3 = new Vector3(levelPath.pathCordinatesArray[positionOfBall + 1][0], levelPath.pathCordinatesArray[positionOfBall + 1][1]);
		Vector3 vector4 = new Vector3(levelPath.pathCordinatesArray[positionOfBall - 1][0], levelPath.pathCordinatesArray[positionOfBall - 1][1]);
		float num = UnityEngine.Vector3.Distance(base.transform.position, vector3);
		float num2 = UnityEngine.Vector3.Distance(base.transform.position, vector4);
		int position;
		Vector3 vector5;
		int num3;
		// Closer to the point behind: the ball takes the target's own step and goes after it in
		// the list (index + 1). Otherwise it goes ahead of the target, one ball spacing further
		// along the path.
		if (num > num2)
		{
			position = positionOfBall;
			vector5 = vector2;
			num3 = indexOfBall + 1;
			isInsertInNext = false;
		}
		else
		{
			if (indexOfBall != 0 && indexOfBall != levelPath.listOfAllBallsInPath.Count - 1)
			{
				// Round(GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) is the gap between neighbouring balls in
				// path steps. For example, a double radius of 0.5 gives 500 steps. If the ball
				// ahead is exactly one gap away, the new ball reuses that ball's position.
				if (levelPath.listOfAllBallsInPath[indexOfBall - 1].positionInPath - positionOfBall == (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath))
				{
					position = levelPath.listOfAllBallsInPath[indexOfBall - 1].positionInPath;
					vector5 = levelPath.listOfAllBallsInPath[indexOfBall - 1].positionOfBall;
				}
				else
				{
					position = positionOfBall + (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath);
					if (position > levelPath.pathCordinatesArray.Length - 1)
					{
						position = levelPath.pathCordinatesArray.Length - 1;
					}
					vector5 = new Vector3(levelPath.pathCordinatesArray[position][0], levelPath.pathCordinatesArray[position][1]);
				}
			}
			else
			{
				// At either end of the list there is no neighbour to align with, so the ball is
				// placed one spacing ahead and clamped to the last step.
				position = positionOfBall + (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath);
				if (position > levelPath.pathCordinatesArray.Length - 1)
				{
					position = levelPath.pathCordinatesArray.Length - 1;
				}
				vector5 = new Vector3(levelPath.pathCordinatesArray[position][0], levelPath.pathCordinatesArray[position][1]);
			}
			num3 = indexOfBall;
			isInsertInNext = true;
		}
		// The new ball copies the target's path, speed and direction, so it moves with the chain
		// from the next step on.
		pathLevel = collidedBall.pathLevel;
		stepsOfMoving = collidedBall.stepsOfMoving;
		positionInPath = position;
		this.positionOfBall = vector5;
		isFlyingInPath = true;
		isBallMoving = collidedBall.isBallMoving;
		isMovingForward = collidedBall.isMovingForward;
		base.transform.parent = levelPath.rootOfBalls.transform;
		base.name = "ballInPath";
		levelPath.listOfAllBallsInPath.Insert(num3, this);
		// Done if the ball is first in the list or the ball ahead is at least one spacing away.
		// For example, with a 500-step spacing, a ball ahead at 10500 and a new ball at 10200
		// leaves only 300 steps, so the chain must make room.
		if (num3 == 0 || levelPath.listOfAllBallsInPath[num3 - 1].positionInPath - position >= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath))
		{
			return;
		}
		// When the target is not in a chain moving back, every ball from the one ahead toward the
		// hole is pushed forward at shot speed and stored as tempListBallsToMoveForward.
		if (!levelPath.tempListBallsToMoveBack.Contains(collidedBall))
		{
			List<Ball> listOfBallsToHole = Maths.GetListOfBallsToHole(levelPath, num3 - 1);
			for (int i = 0; i < listOfBallsToHole.Count; i++)
			{
				listOfBallsToHole[i].isBallMoving = true;
				listOfBallsToHole[i].isMovingForward = true;
				listOfBallsToHole[i].stepsOfMoving = (int)MetaData.speedOfBallShot;
			}
			levelPath.tempListBallsToMoveForward = listOfBallsToHole;
			return;
		}
		// When the target is in a chain moving back, the ball joins that chain at once, ending its
		// flight, and takes the slot next to the target.
		int num4 = levelPath.tempListBallsToMoveBack.IndexOf(collidedBall);
		isFlyingInPath = false;
		isInPath = true;
		if (isInsertInNext)
		{
			num4++;
			// If the target is last in the chain, the new ball is placed one spacing beyond it at
			// its speed.
			if (num4 > levelPath.tempListBallsToMoveBack.Count - 1)
			{
				stepsOfMoving = levelPath.tempListBallsToMoveBack[num4 - 1].stepsOfMoving;
				positionInPath = levelPath.tempListBallsToMoveBack[num4 - 1].positionInPath + (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath);
				SetTransformPositionOfBall();
			}
			else
			{
				stepsOfMoving = levelPath.tempListBallsToMoveBack[num4].stepsOfMoving;
				positionInPath = levelPath.tempListBallsToMoveBack[num4].positionInPath;
				SetTransformPositionOfBall();
			}
		}
		else
		{
			stepsOfMoving = levelPath.tempListBallsToMoveBack[num4].stepsOfMoving;
			positionInPath = levelPath.tempListBallsToMoveBack[num4].positionInPath;
			SetTransformPositionOfBall();
		}
		levelPath.tempListBallsToMoveBack.Insert(num4, this);
		// Each later chain member takes the stored step and point of the member after it, and the
		// final member moves one spacing further, opening room for the new ball.
		for (int j = num4 + 1; j < levelPath.tempListBallsToMoveBack.Count; j++)
		{
			if (j != levelPath.tempListBallsToMoveBack.Count - 1)
			{
				levelPath.tempListBallsToMoveBack[j].positionInPath = levelPath.tempListBallsToMoveBack[j + 1].positionInPath;
				levelPath.tempListBallsToMoveBack[j].positionOfBall = levelPath.tempListBallsToMoveBack[j + 1].positionOfBall;
			}
			else
			{
				levelPath.tempListBallsToMoveBack[j].positionInPath += (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath);
				levelPath.tempListBallsToMoveBack[j].SetTransformPositionOfBall();
			}
		}
		// Match detection runs only on this branch; the other branches return first.
		GameLogic.DetectTypeOfBallCollision(this, isFromShooter: true);
	}

	public void CheckGap()
	{
		// Tests whether the straight segment from the shot origin to the current position crosses
		// the segment between any two consecutive balls in any path, meaning the shot passed
		// between them. Only the first such pair found is recorded.
		Vector2 vector = shotPosition;
		Vector2 vector2 = new Vector2(base.transform.position.x, base.transform.position.y);
		for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
		{
			for (int j = 1; j < Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count; j++)
			{
				Vector2 vector3 = new Vector2(Main.instance.pathsInLevel[i].listOfAllBallsInPath[j - 1].transform.position.x, Main.instance.pathsInLevel[i].listOfAllBallsInPath[j - 1].transform.position.y);
				Vector2 vector4 = new Vector2(Main.instance.pathsInLevel[i].listOfAllBallsInPath[j].transform.position.x, Main.instance.pathsInLevel[i].listOfAllBallsInPath[j].transform.position.y);
				if (Maths.LineSegmentIntersection(vector, vector2, vector3, vector4))
				{
					isPassThrowGap = true;
					gapPosition = base.transform.position;
					int num = Math.Abs(Main.instance.pathsInLevel[i].listOfAllBallsInPath[j].positionInPath - Main.instance.pathsInLevel[i].listOfAllBallsInPath[j - 1].positionInPath);
					// The step distance is scaled as (steps − 640) / 640 and rounded to one
					// decimal. Values up to 1.5 become 1.5; larger ones are rounded to a whole
					// number and capped at 10. For example, 1920 steps give 2, and 9000 steps give
					// 10.
					gapSize = (float)Math.Round((float)(num - 640) / 640f, 1);
					if (gapSize > 1.5f)
					{
						gapSize = (float)Math.Round(gapSize);
						if (gapSize >= 10f)
						{
							gapSize = 10f;
						}
					}
					else
					{
						gapSize = 1.5f;
					}
					return;
				}
			}
		}
	}

	/// <summary>
	/// Every 0.2 seconds the speed grows by i², with i starting at 2 (+4, +9, +16 and so on). The
	/// check comes before the addition, so the speed can exceed the maximum for one tick before it
	/// is clamped and the loop ends.
	/// </summary>
	private IEnumerator IncreaseSpeedOfStoneBall()
	{
		int i = 2;
		while (true)
		{
			yield return new WaitForSeconds(0.2f);
			if (stepsOfMoving > GameSettings.maxSpeedOfStoneOnEnd)
			{
				stepsOfMoving = GameSettings.maxSpeedOfStoneOnEnd;
				break;
			}
			stepsOfMoving += i * i;
			i++;
		}
	}

	public void PowerUpCoroutine(float timeOfPower, string typeOfPowerUp)
	{
		StartCoroutine(DoPowerUpCoroutine(timeOfPower, typeOfPowerUp));
	}

	/// <summary>
	/// Each timer grows by 0.2 only while unpaused, so pauses lengthen every phase. The phases are
	/// a delay of about 0.8 seconds before powerUpType is set, then timeOfPower, then the hide
	/// trigger, then about 2.1 seconds more before the type is cleared.
	/// </summary>
	private IEnumerator DoPowerUpCoroutine(float timeOfPower, string typeOfPowerUp)
	{
		float timer = 0f;
		// Runs alongside the power-up phases and fires the tutorial condition after about 2
		// seconds of unpaused time.
		StartCoroutine(ActivateStopPowerUpTutorial());
		while (timer < 0.8f)
		{
			if (!Main.isGamePaused)
			{
				timer += 0.2f;
			}
			yield return new WaitForSeconds(0.2f);
		}
		powerUpType = typeOfPowerUp;
		timer = 0f;
		while (timer < timeOfPower)
		{
			if (!Main.isGamePaused)
			{
				timer += 0.2f;
			}
			yield return new WaitForSeconds(0.2f);
		}
		scaleAnimation.SetTrigger("hidePowerUp");
		timer = 0f;
		while (timer < 2.1f)
		{
			if (!Main.isGamePaused)
			{
				timer += 0.2f;
			}
			yield return new WaitForSeconds(0.2f);
		}
		powerUpType = string.Empty;
	}

	private IEnumerator ActivateStopPowerUpTutorial()
	{
		float timer = 0f;
		while (timer < 2f)
		{
			if (!Main.isGamePaused)
			{
				timer += 0.2f;
			}
			yield return new WaitForSeconds(0.2f);
		}
		Main.instance.tutorialManager.ActivateConditionStopCreated();
	}

	public void StartBombCoroutine()
	{
		StartCoroutine(DoBombPowerUp());
	}

	private IEnumerator DoBombPowerUp()
	{
		SingletoneFXManager.instance.PlaySoundFX("megaWoka_bomb");
		float timer = 0f;
		while (timer < 2f)
		{
			// This timer also stops while a rewind is active, so the bomb fires only after about 2
			// seconds of play.
			if (!Main.isGamePaused && !Main.instance.isRewindActive)
			{
				timer += 0.2f;
			}
			yield return new WaitForSeconds(0.2f);
		}
		GameLogic.DoBombBallPowerUp(this);
	}

	public void SwapBallColor()
	{
		string text = string.Empty;
		// Types with no entry in swapColorMatrix are left unchanged. The type changes at once, but
		// the textures follow 0.4 seconds later through SwapTextureDelay.
		if (Main.swapColorMatrix.TryGetValue(ballType, out text))
		{
			ballType = text;
			CylevexDebug.Log("res = " + text);
			StartCoroutine(SwapTextureDelay(text));
			GameObject gameObject = UnityEngine.Object.Instantiate(TextureResources.instance.swapBallColorEff);
			gameObject.transform.SetParent(base.transform);
			gameObject.transform.localPosition = new Vector3(0f, 0f, -1.001f);
			gameObject.transform.localRotation = Quaternion.AngleAxis(-90f, Vector3.forward);
			UnityEngine.Object.Destroy(gameObject, 1f);
		}
	}

	/// <summary>
	/// The ballType parameter hides the field of the same name, so this.ballType is needed.
	/// specialBallType is cleared, and effect children 1 and 2 are tinted with the new type's
	/// color.
	/// </summary>
	public void SwapPearlBallColor(string ballType, Vector3 position)
	{
		this.ballType = ballType;
		specialBallType = string.Empty;
		StartCoroutine(SwapTextureDelay(ballType));
		Color32 colorByBallType = TextureResources.instance.GetColorByBallType(ballType);
		GameObject gameObject = UnityEngine.Object.Instantiate(TextureResources.instance.pearlBallColorEff2);
		gameObject.transform.SetParent(base.transform);
		gameObject.transform.localPosition = new Vector3(0f, 0f, -1.001f);
		gameObject.transform.localRotation = Quaternion.AngleAxis(-90f, Vector3.forward);
		gameObject.transform.GetChild(1).GetComponent<SpriteRenderer>().color = colorByBallType;
		gameObject.transform.GetChild(2).GetComponent<ParticleSystem>().startColor = colorByBallType;
		UnityEngine.Object.Destroy(gameObject, 1.5f);
	}

	private IEnumerator SwapTextureDelay(string ballType)
	{
		yield return new WaitForSeconds(0.4f);
		// Renderer.material gives this renderer its own material instance, so only this ball's
		// main, mask and shadow textures change.
		ballRenderer.material.SetTexture("_MainTex", TextureResources.instance.GetTextureByBallType(ballType));
		ballRenderer.material.SetTexture("_Mask", TextureResources.instance.GetMaskTexture(ballType));
		ballRenderer.material.SetTexture("_Shadow", TextureResources.instance.GetShadowBall(ballType).texture);
	}

	public override string ToString()
	{
		// The index is found with IndexOf, so it reads −1 when the ball is not in its path's list.
		return string.Format("Ball - type: {0}, indexInPath: {1}, isMoving: {2}, isMovingForward: {3}, speed: {4}, isInPath: {5}", ballType, pathLevel.listOfAllBallsInPath.IndexOf(this), isBallMoving, isMovingForward, stepsOfMoving, isInPath);
	}
}
