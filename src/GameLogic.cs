/*
 * Resolves what happens when a shot or a chain reaction touches the ball chain.
 * DetectTypeOfBallCollision decides whether a match, a skull or a firework triggers, then collects
 * the indexes and halts the chain around the hit. It hands them to DestroyBallsInPath, which
 * scores, spawns gold or silver balls, plays particles and restarts motion. Power-up balls, path
 * power-ups, frozen, snow and gummy special balls and the boosters each pick their own index lists
 * and mostly destroy through CheckGapMeargingBalls. Lower list indexes sit further along the path
 * (larger positionInPath), and destroy lists run highest index first so removal by index does not
 * shift pending entries. Shared state lives in Main.instance (comboCounter, strikeCounter, the
 * global moving flags, the active power-up), in each LevelPath's lists and in the static fields
 * here; coroutines run on the instance set in Awake, and after most destructions gaps from
 * CheckAllGaps are tested with CheckCombo to pull separated balls back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameLogic : MonoBehaviour {
	/// <summary>
	/// Singleton handle set in Awake; every static method that starts a coroutine goes through it,
	/// so those calls need this component to have woken first.
	/// </summary>
	public static GameLogic instance;
	//set index of hitted ball
	public static int hittedBallIndex;
	//last possible power up ball
	public static string lastPossiblePowerUpBall;



	//Set vars
	void Awake() {
		// Each Awake overwrites the handle, so with two GameLogic components the one that wakes
		// later hosts every coroutine started from the static methods.
		instance = this;
	}


	/// <summary>
	/// Position of the ball in its own path's list; List.IndexOf yields -1 when the ball is not in
	/// that list.
	/// </summary>
	private static int DTOBC_SetindexOfFlyingBall(Ball flyingBall)
	{
		return flyingBall.pathLevel.listOfAllBallsInPath.IndexOf (flyingBall);
	}

	/// <summary>
	/// Returns the type at the given index, which becomes the colour remembered for a later combo
	/// power-up; any exception, such as an index of -1 or one past the end, falls back to the image
	/// field of the first ball type listed for the current level.
	/// </summary>
	private static string DTOBC_SetPowerUpColor(LevelPath levelPath,int indexOfFlyingBall)
	{
		try
		{
			return levelPath.listOfAllBallsInPath [indexOfFlyingBall].ballType;
		}
		catch
		{
			return MetaData.typeOfballsInCurentLevel[0].image;
		}
	}

	/// <summary>
	/// Restarts the front ball (index 0, the one furthest along the path) moving backward, which is
	/// how the chain is set to reverse after a hit while the level runs backward; the list must not
	/// be empty.
	/// </summary>
	private static void DTOBC_SetLastBallReverce(LevelPath levelPath)
	{
		levelPath.listOfAllBallsInPath [0].isBallMoving = true;
		levelPath.listOfAllBallsInPath [0].isMovingForward = false;
	}
		
	/// <summary>
	/// Chain reactions only: if the ball right behind the first entry of the destroy list (entry +
	/// 1) touches that entry, the bounce coroutine is restarted with the balls from that index on,
	/// as returned by Maths.GetListOfBallsToStart. The destroy list must have at least one entry.
	/// </summary>
	private static void DTOBC_SetBounceBallMovement(List<int> ballsToDestry, LevelPath levelPath)
	{
		// Skips the case where the first entry is already the last ball in the list, so there is
		// no ball behind it.
		if (ballsToDestry [0] + 1 < levelPath.listOfAllBallsInPath.Count) 
		{
			// The difference is not absolute: it is lower index minus higher index, positive
			// because lower indexes sit further along the path. Example with a touching distance
			// of 70 steps: positions 1200 and 1140 give 60, so the bounce restarts; 1200 and 1000
			// give 200, so nothing changes.
			if (levelPath.listOfAllBallsInPath [ballsToDestry [0]].positionInPath - levelPath.listOfAllBallsInPath [ballsToDestry [0] + 1].positionInPath <= (int)Mathf.Round (Maths.GetDubleRadiusOfBall () / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath) 
			{
				// The running bounce coroutine is stopped before tempListBounceBalls is replaced
				// and started again afterwards, so the restart runs on the new list.
				levelPath.StopBounceBallCoroutine ();
				levelPath.tempListBounceBalls = Maths.GetListOfBallsToStart (levelPath, ballsToDestry [0] + 1);
				levelPath.StartBounceBallCoroutine ();
			}
		}
	}

	/// <summary>
	/// Looks for the first gap whose two facing balls match under CheckCombo; on a hit it sends the
	/// separated balls back, records the colour for a later power-up and leaves isComboEnded false
	/// so the caller keeps the combo alive. With no matching gap, or no gaps at all, isComboEnded
	/// stays true.
	/// </summary>
	private static void DTOBC_CheckCombo(LevelPath levelPath, string posiblePowerUpColor, out bool isComboEnded)
	{
		isComboEnded = true;
				
		List<string> listForGaps = CheckAllGaps (levelPath);

		if (listForGaps.Count != 0) 
		{
			for (int i = 0; i < listForGaps.Count; i++) 
			{
				// Each gap string is index i+1 then index i, as built by CheckAllGaps, so
				// indexes[0] is the ball behind the gap and indexes[1] the ball in front of it.
				string[] indexes = listForGaps [i].Split (new char[] { '|' });

				int indexOfFirstBall = System.Convert.ToInt32 (indexes [0]);
				int indexOfSecondBall = System.Convert.ToInt32 (indexes [1]);

				if (CheckCombo (levelPath, indexOfFirstBall, indexOfSecondBall)) 
				{
					// MoveSeparatedBallsToLeading receives the front index of the gap; it returns
					// without doing anything while another group is still moving back.
					MoveSeparatedBallsToLeading (levelPath, indexOfSecondBall);
					lastPossiblePowerUpBall = posiblePowerUpColor;
					isComboEnded = false;
					// Only the first matching gap is handled per call, front of the path first,
					// because CheckAllGaps lists gaps from index 0 upward.
					break;
				}
			}
		} 
	}

	/// <summary>
	/// Same gap scan as DTOBC_CheckCombo but without touching the combo state; it runs only when no
	/// group is already moving back and the hit ball is neither the front ball (index 0) nor the
	/// rearmost ball of the list.
	/// </summary>
	private static void DTOBC_CheckComboIfNotMatch3(LevelPath levelPath, int indexOfFlyingBall)
	{
		if(	levelPath.tempListBallsToMoveBack.Count == 0 && //bonus gap nema
			indexOfFlyingBall != 0 && //nepogodjena prva loptica
			indexOfFlyingBall != levelPath.listOfAllBallsInPath.Count - 1)//nepogodjena poslednja loptica
		{
			List<string>listForGaps = CheckAllGaps (levelPath);

			if (listForGaps.Count != 0) 
			{
				for (int i = 0; i < listForGaps.Count; i++) 
				{
					string[] indexes = listForGaps [i].Split (new char[] { '|' });

					int indexOfFirstBall = System.Convert.ToInt32 (indexes [0]);
					int indexOfSecondBall = System.Convert.ToInt32 (indexes [1]);

					if (CheckCombo (levelPath, indexOfFirstBall, indexOfSecondBall)) 
					{
						MoveSeparatedBallsToLeading (levelPath, indexOfSecondBall);
						break;
					}
				}
			} 
		}
	}


    /// <summary>
    /// Central handler for a ball that has settled into or knocked against the chain: isFromShooter
    /// is true for a shot and false for a chain reaction. Returns true when balls were destroyed
    /// and false when nothing triggered.
    /// </summary>
    public static bool DetectTypeOfBallCollision(Ball flyingBall, bool isFromShooter)
	{
		LevelPath levelPath = flyingBall.pathLevel;												//uzmi level path u kome je se nalazi  loptica
		int indexOfFlyingBall = DTOBC_SetindexOfFlyingBall (flyingBall);						//uzmi index loptice u listi
        // The type is read before any destruction, since DestroyBallsInPath reshuffles the list;
        // it is the colour later passed to the power-up check.
        string posiblePowerUpColor = DTOBC_SetPowerUpColor(levelPath, indexOfFlyingBall);		//uzmi boju loptice koja se gadja

		bool comboIsEnded = true;																//postavi da je combo zavrsen

		// Is3InARow also accepts a touching pair of white, black, colour or glass balls when the
		// call is a chain reaction, so such pairs clear only through chain reactions.
		bool triggerIs3 = Is3InARow (levelPath, indexOfFlyingBall, isFromShooter);              //trigeruje da li su 3 uzastopna elementa u nizu
		// A shot that lands right behind a skull (index - 1, further along the path) and touches
		// it triggers the skull even without a colour match; chain reactions never trigger skulls
		// or fireworks this way.
		bool triggerSkullBallPrev = 
			isFromShooter &&																//ukoliko je pogodak iz shootera
			indexOfFlyingBall >= 1 &&														//i ukoliko se ne radi o prvoj loptici u nizu
			levelPath.listOfAllBallsInPath [indexOfFlyingBall - 1].ballType == GameSettings.ballTypeSkull && //i ukoliko je loptica prethodnica loptica sa lobanjom
			AreBallsCollided (levelPath.listOfAllBallsInPath [indexOfFlyingBall - 1].positionInPath, levelPath.listOfAllBallsInPath [indexOfFlyingBall].positionInPath); //i ukoliko do sudara stvarno doslo a ne ja medju njih min proslo

		// Mirror of the previous check for the ball behind the hit one (index + 1); LINQ Count()
		// on the list gives the same value as its Count property.
		bool triggerSkullBallNext =
			isFromShooter &&                                                                  //ukoliko je pogodak iz shootera
			indexOfFlyingBall < levelPath.listOfAllBallsInPath.Count () - 1 &&                //i ukoliko se ne radi o posnioj loptici u nizu
            levelPath.listOfAllBallsInPath [indexOfFlyingBall + 1].ballType == GameSettings.ballTypeSkull && //i ukoliko je loptica prethodnica loptica sa lobanjom
			AreBallsCollided (levelPath.listOfAllBallsInPath [indexOfFlyingBall].positionInPath, levelPath.listOfAllBallsInPath [indexOfFlyingBall + 1].positionInPath); //i ukoliko do sudara stvarno doslo a ne ja medju njih min proslo

		// Firework triggers use the same neighbour and touching rules as skulls, testing only for
		// the firework type.
		bool triggerFireworkBallPrev =
			isFromShooter &&																//ukoliko je pogodak iz shootera
			indexOfFlyingBall >= 1 &&														//i ukoliko se ne radi o prvoj loptici u nizu
            levelPath.listOfAllBallsInPath [indexOfFlyingBall - 1].ballType == GameSettings.ballTypeFirework && //i ukoliko je loptica prethodnica loptica sa lobanjom
			AreBallsCollided (levelPath.listOfAllBallsInPath [indexOfFlyingBall - 1].positionInPath, levelPath.listOfAllBallsInPath [indexOfFlyingBall].positionInPath); //i ukoliko do sudara stvarno doslo a ne ja medju njih min proslo

		bool triggerFireworkBallNext =
			isFromShooter &&                                                                  //ukoliko je pogodak iz shootera
			indexOfFlyingBall < levelPath.listOfAllBallsInPath.Count () - 1 &&                //i ukoliko se ne radi o posnioj loptici u nizu
            levelPath.listOfAllBallsInPath [indexOfFlyingBall + 1].ballType == GameSettings.ballTypeFirework && //i ukoliko je loptica prethodnica loptica sa lobanjom
			AreBallsCollided (levelPath.listOfAllBallsInPath [indexOfFlyingBall].positionInPath, levelPath.listOfAllBallsInPath [indexOfFlyingBall + 1].positionInPath); //i ukoliko do sudara stvarno doslo a ne ja medju njih min proslo

		// Any one trigger is enough; from here the method builds the destroy list, freezes the
		// chain around the hit, destroys, then decides whether the combo continues.
		if (triggerIs3 || triggerSkullBallPrev || triggerSkullBallNext || triggerFireworkBallPrev || triggerFireworkBallNext) {            //ukoliko su pogodjen neuslo sledeci
			if (isFromShooter) {
				// Strike and gap bonuses are only for shots; CheckStrikeBonus raises
				// strikeCounter, which is reset further down when a shot triggers nothing.
				CheckStrikeBonus (flyingBall.ballType, flyingBall.transform.position);       //gatetry bonus?
				CheckGapBonus (flyingBall);                             //gapetry bonus?=
			}

			// Build order matters: the rear neighbour goes in first so GetIndexesOfSameBallType
			// sorts it with the match, and the front neighbour is appended last. Example: hit at 5
			// with a match over 5 to 7 and a skull at 4 gives [7,6,5] then [7,6,5,4], still
			// highest first. Without a match only the skull or firework neighbour is listed, and
			// the hit ball itself stays in the chain.
			List<int> ballsToDestry = new List<int> ();									//sacubiraj pogodjene loptice

			if (triggerSkullBallNext) {														//ukpliko je trigerovan sledeci skull
                ballsToDestry.Add(indexOfFlyingBall + 1);                                       //sacuvaj index prve
			}

			if (triggerFireworkBallNext) {														//ukpliko je trigerovan sledeci firework
				ballsToDestry.Add(indexOfFlyingBall + 1);                                       //sacuvaj index prve
			}

			if (triggerIs3) {														//ukoliko je trigerovan match 3
				ballsToDestry = GetIndexesOfSameBallType (ballsToDestry, levelPath, indexOfFlyingBall); //uzmi i ostale indexe od tog match 3
			}

			if (triggerSkullBallPrev) {                                                     //ukpliko je trigerovan prethodni skull
				ballsToDestry.Add(indexOfFlyingBall - 1);                                       //sacuvaj index prve
			}

			if (triggerFireworkBallPrev) {                                                     //ukpliko je trigerovan prethodni firework
				ballsToDestry.Add(indexOfFlyingBall - 1);                                       //sacuvaj index prve
			}

			// Chain reactions raise comboCounter; shots leave it alone, so the combo only grows
			// while destruction keeps reopening matches.
			if(!isFromShooter) 
			{
				Main.instance.comboCounter++;										//dodi combo counter
			}

			// Freezes the chain around the hit so the new gap stays open. While moving forward
			// only balls ahead of the hit (lower indexes) stop; StopAllBallsAfter(n) stops n-1
			// down to 0, so the call with index + 1 for a rear skull or firework also stops the
			// hit ball itself.
			if (Main.instance.globalMovingForward) {							    //ukoliko se level pomera napred
				if (!triggerSkullBallNext && !triggerFireworkBallNext) {            //ukoliko nije pogodjen sledeci skull i ukoliko nije trigerovan sledeci firework
	                StopAllBallsAfter (levelPath, indexOfFlyingBall);				//zaustavi sve loptice posle pogodjene
				} else {                                                            //ukpliko je skull ili firework
					StopAllBallsAfter (levelPath, indexOfFlyingBall + 1);           //ukoliko je skull ili firework trigerovan ostavi ga u miru
				}
            } else {															    //ukoliko se level ne pomera napred
				if (!triggerSkullBallPrev) {                                        //ukoliko nije pogodjem se skull
					StopAllBallsBefore (levelPath, indexOfFlyingBall);				//zaustavi sve loptice koja su ispred nje i posle nje
					StopAllBallsAfter (levelPath, indexOfFlyingBall);		        //isto tako i iza nje
				} else {                                                            //ukoliko je skull
					StopAllBallsBefore (levelPath, indexOfFlyingBall - 1);			//zaustaivi sve loptice posle njega
					StopAllBallsAfter (levelPath, indexOfFlyingBall - 1);           //i ispred njega
				}
				// Runs after the stops, so it overrides the stop for index 0 only.
				DTOBC_SetLastBallReverce (levelPath);                               //i postavi reverce
			}

		    if (!isFromShooter)
			{
				DTOBC_SetBounceBallMovement (ballsToDestry, levelPath);			//podesi bounce ball
			}

			// Destroys the listed indexes; pearls are recoloured here (testForPearls true), and
			// gold or silver balls are only created when isFromShooter is false.
			DestroyBallsInPath (levelPath, ballsToDestry, GameSettings.regularParticleType, isFromShooter, true);	//uniopti loptice
			 
			// Gaps are checked on the list as it stands after removal; a match here keeps the
			// combo alive and starts the next reaction.
			DTOBC_CheckCombo (levelPath, posiblePowerUpColor, out comboIsEnded);				//trigeruj combo

			// When the reaction stops, a combo of 2 or more may turn the shooter's ball into a
			// power-up chosen by the hit ball's colour, and the counter is reset, which may also
			// play the voice line for the combo size.
			if (comboIsEnded) 
			{
				CheckCreatingPowerUpFromCombo (posiblePowerUpColor, flyingBall.positionOfBall);		                                //ukoliko combo nije podignut provrisi i power up ball
				ResetComboCounter ();													                                //oresetuj combo brojac
			}

			// Returning true tells the caller that this contact removed balls.
			return true;																				                            //promeni true iz shootera
		} 
			
        // A shot that triggers nothing ends the strike streak.
        if(isFromShooter)
		{
			Main.instance.strikeCounter = 0;														//resetuj jik counter ukoliko nema pogodka i ukoliko je loptica iz shootera
		}

		// Even without a match the contact may have closed a gap whose two sides now match.
		DTOBC_CheckComboIfNotMatch3 (levelPath, indexOfFlyingBall);									//ukoliko ne match3, triggeruj combo olako

		// A chain reaction that ends without a match has no destroyed colour of its own, so the
		// power-up colour comes from lastPossiblePowerUpBall, saved by an earlier step of the same
		// combo in DTOBC_CheckCombo.
		if (!isFromShooter) 
		{
			CheckCreatingPowerUpFromCombo (lastPossiblePowerUpBall, flyingBall.positionOfBall);      //proveri da li je ispunjen uslov za pravljenje power up loptice
		}
			

        // The combo always ends on a non-match; ResetComboCounter picks the voice line from the
        // current count before zeroing it.
        ResetComboCounter ();                                                                        //resetuj brojac combo

		SingletoneFXManager.instance.PlaySoundFX (GameSettings.soundSomeBallInPath);

		return false;																			//ne pomeraj shooter
	}

	/// <summary>
	/// Needs comboCounter of at least 2 and a plain coloured ball in the shooter (one listed in
	/// typesOfAllBalls), so a power-up already loaded is never replaced. Example: counter 3 with a
	/// blue ball loaded creates the combo-3 power-up for ballType, then resets the counter.
	/// </summary>
	public static void CheckCreatingPowerUpFromCombo(string ballType, Vector3 comboPosition)
	{
		if(Main.instance.comboCounter >= 2 &&                                                       //provrei da li je combo >= 2
            GameSettings.typesOfAllBalls.Contains(Shooter.instance.typeBallToShoot))                //i ukoliko ne nije jedan od power upa
		{
			CreatePowerUpBall (ballType, Main.instance.comboCounter, comboPosition);                //ukoliko je johonda je kreiraj power up ball
			ResetComboCounter ();                                                                       //oresetuj combo brojac
		}
	}


	/// <summary>
	/// Plays a voice line by combo size before zeroing: 0 to 2 play none, 3, 4 and 5 each have
	/// their own line, and any other value plays the default line.
	/// </summary>
	public static void ResetComboCounter()
	{
		switch (Main.instance.comboCounter) {
		case 0:
		case 1:
		case 2:
			break;
		case 3:
			SingletoneFXManager.instance.PlayVO (GameSettings.VODomination);
			break;
		case 4:
			SingletoneFXManager.instance.PlayVO (GameSettings.VOAwesome);
			break;
		case 5:
			SingletoneFXManager.instance.PlayVO (GameSettings.VOPerfect);
			break;
		default:
			SingletoneFXManager.instance.PlayVO (GameSettings.VOWokastic);
			break;
		}
		// Zeroing here also means AddScore adds no combo bonus on the next destruction.
		Main.instance.comboCounter = 0;
	}

	/// <summary>
	/// Runs the effect of a power-up ball fired from the shooter against hittedBall. The bomb keeps
	/// its object alive to run its own bomb coroutine and animation; every other branch, including
	/// unknown types, destroys the fired ball.
	/// </summary>
	public static void DetectTypeOfPowerUpFromShooter(Ball powerUpBall, Ball hittedBall)
	{
		string typeOfPowerUp = powerUpBall.ballType;

		// Cloud and replacer types carry a colour in front of their suffix, so only the suffix is
		// tested and the type is reduced to a fixed key for the switch.
		if (typeOfPowerUp.EndsWith (GameSettings.ballTypeCloud)) {
			typeOfPowerUp = "cloud";
		}

		if (typeOfPowerUp.EndsWith (GameSettings.ballTypeReplacer)) {
			typeOfPowerUp = "replacer";
		}

		switch (typeOfPowerUp) {
		// The bomb's destruction is not done here; StartBombCoroutine and the trigger on the named
		// animator child start it.
		case GameSettings.ballTypeBomb:
			powerUpBall.StartBombCoroutine ();
			powerUpBall.gameObject.transform.Find ("MegaWokaBombAnim").transform.GetComponent<Animator>().SetTrigger("startBomb");
			break;
		case GameSettings.ballTypeColorbomb:
			DoColorBombBallPowerUp (hittedBall);
			Destroy (powerUpBall.gameObject);
			break;
		case "cloud":
			DoCloudBallPowerUp (powerUpBall, hittedBall);
			Destroy (powerUpBall.gameObject);
			break;
		case "replacer":
			DoReplacerBallPowerUp (powerUpBall, hittedBall);
			Destroy (powerUpBall.gameObject);
			break;
		// The gap bonus is checked before the explosion, while the fireball object and its gap
		// data still exist.
		case GameSettings.ballTypeFireball:
			CheckGapBonus (powerUpBall);
			DoFireBallPowerUp (powerUpBall, hittedBall);
			Destroy (powerUpBall.gameObject);
			break;
		default:
			Destroy (powerUpBall.gameObject);
			break;
		}
	}


	//Contform if ball is power up and launch power up
	public static void DetectTypeOfPowerUpFromPath(string typeOfPowerUp, Vector3 labelPostion)
	{
		// Path power-ups are ignored once isFirstBallTouchEnd is set.
		if (Main.instance.isFirstBallTouchEnd) 
		{
			return;
		}

		// Time is handled before the blocking check, so extra time is granted even while freeze or
		// another power-up runs.
		if (typeOfPowerUp == "time") 
		{
			DoTimeBallPower ();
			return;
		}

		//Blokiraj pkafanje loptica ukoliko je freeze aktivan ili je neki power up aktivan
		if (Main.instance.activePowerUpName == "freeze" || Main.instance.isSomePowerUpActivated) 
		{
			return;
		}

		// Each case starts its effect, shows its localized label at the destroyed ball's position
		// and records the active name; the shared flag and the score award after the switch apply
		// to every type that passed the checks above.
		switch (typeOfPowerUp) 
		{ 
		case "reverse":
			DoReverseBallPowerUp ();
			HUD.instance.CreatePowerUpLabel (Language.Get ("reverse_activated"), labelPostion);
			Main.instance.activePowerUpName = "reverse";
			break;
		case "stop":
			DoStopBallPowerUp ();
			HUD.instance.CreatePowerUpLabel (Language.Get ("stop_activated"), labelPostion);
			Main.instance.activePowerUpName = "stop";
			break;
		case "slow":
			DoSlowBallPowerUp ();
			HUD.instance.CreatePowerUpLabel (Language.Get ("slow_activated"), labelPostion);
			Main.instance.activePowerUpName = "slow";
			break;
		case "speedy":
			DoSpeedyBallPowerUp ();
			HUD.instance.CreatePowerUpLabel (Language.Get ("speedy_activated"), labelPostion);
			Main.instance.activePowerUpName ="speed-shot";
			break;
		}

        //Set Bool //bilokaj dalje pokretanje power upova
        Main.instance.isSomePowerUpActivated = true;

        //Increase Score
        HUD.instance.IncreseScore(1500, Shooter.instance.GetShooterCordinate(), string.Empty, new Color32(), string.Empty);

	}

	//Stop all balls after certain balls index  in list
	public static void StopAllBallsAfter(LevelPath levelPath, int indexOfBall)
	{
		// Walks from indexOfBall - 1 down to 0, the balls ahead of the given one. Example:
		// indexOfBall 5 stops 4, 3, 2, 1 and 0. Balls in the move-back or move-forward groups keep
		// moving because their gap animations drive them; an index past the end is skipped by the
		// bounds check.
		for (int i = indexOfBall - 1; i >= 0; i--) 
		{
			if (i < levelPath.listOfAllBallsInPath.Count && i >= 0) 
			{
				if (levelPath.tempListBallsToMoveBack.Contains (levelPath.listOfAllBallsInPath [i]) || levelPath.tempListBallsToMoveForward.Contains (levelPath.listOfAllBallsInPath [i])) 
				{
				}
				else
				{
					levelPath.listOfAllBallsInPath [i].isBallMoving = false;
				}
			}
		}
	}

	//Stop all balls before certain balls index  in list
	public static void StopAllBallsBefore(LevelPath levelPath, int indexOfBall)
	{
		// Stops every ball behind the given index, from indexOfBall + 1 to the end; the given ball
		// itself is left alone. Example: 10 balls and index 5 stop 6 through 9. Gap-group balls
		// are skipped as in StopAllBallsAfter.
		for (int i = indexOfBall + 1; i < levelPath.listOfAllBallsInPath.Count; i++) 
		{
			if (levelPath.tempListBallsToMoveBack.Contains (levelPath.listOfAllBallsInPath [i]) || levelPath.tempListBallsToMoveForward.Contains (levelPath.listOfAllBallsInPath [i])) 
			{
			}
			else
			{
				levelPath.listOfAllBallsInPath [i].isBallMoving = false;
			}
		}
	}

	/// <summary>
	/// Stores the front ball's path position; DestroyBallsInPath calls it before the removal loop,
	/// so the value reflects the chain before this destruction.
	/// </summary>
	public static void DBINP_SetLastDestroyedBall(LevelPath levelPath)
	{
		if (levelPath.listOfAllBallsInPath.Count > 0) 
		{
			levelPath.lastDestroyedBallPositionInPath = levelPath.listOfAllBallsInPath [0].positionInPath;
		}
	}

	/// <summary>
	/// Picks one listed ball as the anchor for the score label, before any ball is removed. Three
	/// or more entries pick a later entry: 5 entries give entry (5+1)/2 = 3, 4 entries give 4/2+1 =
	/// 3, 3 entries give 2; one or two entries use entry 0. An empty list, or any exception while
	/// reading, gives the zero vector.
	/// </summary>
	private static Vector3 DBINP_SetPositionOfScoreLabel(LevelPath levelPath, List<int> ballindexesInList)
	{
		int scoreIndexOfBall = 0;

		//check if ballIndexesList >0
		if (ballindexesInList.Count == 0) 
		{
			return new Vector3();
		}

		try
		{
			if (ballindexesInList.Count > 2) 		//ukoliko je vise od 2 loptice u nizu
			{
				if (ballindexesInList.Count % 2 == 0) 
				{
					scoreIndexOfBall = ballindexesInList [(ballindexesInList.Count / 2) + 1];
				}
				else 
				{
					scoreIndexOfBall = ballindexesInList [(ballindexesInList.Count + 1) / 2];
				}
			} 
			else 								//ukoliko je manje od 2
			{
				scoreIndexOfBall = ballindexesInList [0];
			}

			return levelPath.listOfAllBallsInPath [scoreIndexOfBall].transform.position;
		}
		catch
		{
			return new Vector3();
		}
	}

	/// <summary>
	/// Decides whether this destruction spawns a gold or silver ball; both outs stay 0 for none. If
	/// the first entry is white and every listed ball is white, colour or glass, createGoldBall
	/// becomes the midpoint path position; the same test with black yields createSilverBall. The
	/// list must not be empty.
	/// </summary>
	private static void DBINP_SetSilverOrGoldBalls (LevelPath levelPath, List<int> ballindexesInList,out int createGoldBall, out int createSilverBall)
	{
		createGoldBall=0;
		createSilverBall=0;

		if (levelPath.listOfAllBallsInPath [ballindexesInList [0]].ballType == GameSettings.ballTypeWhite) 
		{																																//check if first index multicollor(white) one
			for (int i = 0; i < ballindexesInList.Count; i++) 
			{
				string ballType = levelPath.listOfAllBallsInPath [ballindexesInList [i]].ballType;

				if ( ballType != GameSettings.ballTypeWhite && 
					ballType != GameSettings.ballTypeColor && 
					ballType != GameSettings.ballTypeGlass) 
				{
					break;
				}

				// Reached only when the loop did not break, so every entry qualified. Example:
				// first and last positions 1000 and 1205 give 1000 + 205/2 = 1102 with integer
				// division.
				if (i == ballindexesInList.Count - 1) 
				{
					int positionOfFirstBallInPath = levelPath.listOfAllBallsInPath [ballindexesInList [0]].positionInPath;
					int positionOfLastBallInPath = levelPath.listOfAllBallsInPath [ballindexesInList [ballindexesInList.Count - 1]].positionInPath;
                    createGoldBall = positionOfFirstBallInPath + ((positionOfLastBallInPath - positionOfFirstBallInPath) / 2);
				}
			}



		} 
		else if ( levelPath.listOfAllBallsInPath [ballindexesInList [0]].ballType == GameSettings.ballTypeBlack ) 
		{																																	    //check if first index black one
			for (int i = 0; i < ballindexesInList.Count; i++) 
			{
				string ballType = levelPath.listOfAllBallsInPath [ballindexesInList [i]].ballType;

				if (ballType != GameSettings.ballTypeBlack && 
					ballType != GameSettings.ballTypeColor && 
					ballType != GameSettings.ballTypeGlass) 
				{
					break;
				}

				if (i == ballindexesInList.Count - 1) 
				{
                    int positionOfFirstBallInPath = levelPath.listOfAllBallsInPath [ballindexesInList [0]].positionInPath;
                    int positionOfLastBallInPath = levelPath.listOfAllBallsInPath [ballindexesInList [ballindexesInList.Count - 1]].positionInPath;
                    createSilverBall = positionOfFirstBallInPath + ((positionOfLastBallInPath - positionOfFirstBallInPath) / 2);
				}
			}
		}
	}

	//check if there is mispositioned balls and move them together
	private static void CheckBallMispositions(LevelPath path)
	{
		//probaj pronaci misposition ballove
		//start hence end
		for (int i = path.listOfAllBallsInPath.Count - 1; i >= 1; i--)
		{
			//check if i and i -1 ball is in mispostio
			int ballIntervalPosition = path.listOfAllBallsInPath[i - 1].positionInPath - path.listOfAllBallsInPath[i].positionInPath;

			//ukoliko je interval manji od erttalon 
			if (ballIntervalPosition < 640)
			{
				//spojiballove
				MoveBallsForward(path, i);
			}
		}
	}

	/// <summary>
	/// Pushes balls forward so neighbours end at least 640 path steps apart, starting at index and
	/// walking toward the front, and stops at the first pair already far enough apart; the
	/// mispositions scan calls it after a gold or silver ball is inserted. Example: the ball at
	/// index - 1 sits at 1500 and the one at index at 1000, an interval of 500, so the front ball
	/// moves to 1640.
	/// </summary>
	private static void MoveBallsForward(LevelPath path, int index)
	{
		for(int i = index; i >= 1; i--)
		{
			//uzmi ball ind index i and  ind i-1 i uporedi
			Ball ball = path.listOfAllBallsInPath[i];
			Ball lastBall = path.listOfAllBallsInPath[i - 1];

			int ballInterval = (lastBall.positionInPath) - (ball.positionInPath);
			//ukolikl je ballInterval < 640, pomeri tu ball za 640-ballinterval unapred
			if (ballInterval < 640)
			{
				lastBall.positionInPath += (640 - ballInterval);
				// Field and transform positions are refreshed after each move so the ball is drawn
				// where its path step now is.
				lastBall.SetFieldPositionOfBall();
				lastBall.SetTransformPositionOfBall();
			}
			else
			{
				break;
			}
		}
	}

    /// <summary>
    /// Removes the listed balls one by one while recording each one's world position and type for
    /// particles and counters. Entries outside the list range are skipped and leave a zero vector
    /// and a null type in the arrays. Gummy balls only lose their coating and stop, balls still
    /// flying in the path are logged and kept, and all others run their side effects and are
    /// removed.
    /// </summary>
    private static void DBINP_LoopForballDestroy(LevelPath levelPath, List<int> ballindexesInList, out Vector3[] arrayForParticleVectors, out string[] arrayForParticleTypes, out bool isFirstBallInIndexList)
	{
		arrayForParticleVectors = new Vector3[ballindexesInList.Count];
		arrayForParticleTypes = new string[ballindexesInList.Count];
		isFirstBallInIndexList = false;

		//first step - destroy balls in path
		//for loop for destroy balls in path
		for (int i = 0; i < ballindexesInList.Count; i++) 
		{
			if (ballindexesInList [i] < levelPath.listOfAllBallsInPath.Count && ballindexesInList [i] >= 0) 
			{
				Ball ballInList = levelPath.listOfAllBallsInPath [ballindexesInList [i]];
				arrayForParticleVectors [i] = ballInList.transform.position;
				arrayForParticleTypes [i] = ballInList.ballType;

				// A gummy ball survives this hit: coating and sprite are cleared and it stops, yet
				// its type was already recorded, so it still gets a particle and a counter entry.
				if (ballInList.specialBallType == GameSettings.specialBallTypeGummy) {
					ballInList.specialBallType = string.Empty;
					ballInList.ballSpecialSprite.GetComponent<SpriteRenderer> ().sprite = null;
					ballInList.ballSpecialSprite.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
					ballInList.isBallMoving = false;
				} else if (ballInList.isFlyingInPath) {
					Debug.Log ("shooter loptica");
				} else {
					// Flags when the first entry is the rearmost ball (Count - 1); with the list
					// highest index first, that means the group included the back of the chain,
					// which DBINP_StartPathAgain uses to restart movement.
					if (i == 0 && ballindexesInList [0] == levelPath.listOfAllBallsInPath.Count - 1) {
                        isFirstBallInIndexList = true;
					}

					// A ball carrying a path power-up fires it as it is destroyed.
					if (ballInList.powerUpType != string.Empty) {
						DetectTypeOfPowerUpFromPath (ballInList.powerUpType, ballInList.transform.position);
					}

					// Ingredient balls raise their per-type count, refresh the order HUD and let
					// Main check whether the level goal is met; the four ingredient types run the
					// same three steps.
					if (ballInList.ballType == GameSettings.gemBall) {
						Main.instance.IncreseIngredientsBall (GameSettings.gemBall);
						HUD.instance.UpdateWokaOrderBalls ();
						Main.instance.CheckLevelFinishedAfterIngredients ();
					} else if (ballInList.ballType == GameSettings.stoneBall) {
						Main.instance.IncreseIngredientsBall (GameSettings.stoneBall);
						HUD.instance.UpdateWokaOrderBalls ();
						Main.instance.CheckLevelFinishedAfterIngredients ();
					} else if (ballInList.ballType == GameSettings.lavaBall) {
						Main.instance.IncreseIngredientsBall (GameSettings.lavaBall);
						HUD.instance.UpdateWokaOrderBalls ();
						Main.instance.CheckLevelFinishedAfterIngredients ();
					} else if (ballInList.ballType == GameSettings.gummyRemoverBall) {
						Main.instance.IncreseIngredientsBall (GameSettings.gummyRemoverBall);
						HUD.instance.UpdateWokaOrderBalls ();
						Main.instance.CheckLevelFinishedAfterIngredients ();
					} else if (ballInList.ballType == GameSettings.ballTypeFirework) {
						ballInList.FinishFireworksBall ();
					}

					// Removal by index relies on descending order: removing 7 before 6 before 5
					// keeps each remaining index pointing at the intended ball, while ascending
					// order would shift the later ones.
					levelPath.RemoveBallFromPath (ballindexesInList [i], true);
				}
			}
		}
	}

	/// <summary>
	/// A gold ball among the destroyed ones rewards a power-up built as a combo of 3 with the green
	/// type; only the first gold found counts per call.
	/// </summary>
	private static void DBINP_DestroyGold(string[] arrayForParticleTypes, Vector3[] arrayForParticleVectors)
	{
		//destroy gold
		for (int i = 0; i < arrayForParticleTypes.Length; i++) 
		{
			if (arrayForParticleTypes [i] == GameSettings.ballTypeGold) 
			{
				DestroyGoldBalls (arrayForParticleVectors [i]);
				break;
			}
		}
	}

	/// <summary>
	/// A destroyed silver ball starts the freeze coroutine once per call, however many silver balls
	/// were in the list.
	/// </summary>
	private static void DBINP_DestroySilver(string[] arrayForParticleTypes, Vector3[] arrayForParticleVectors)
	{
		for (int i = 0; i < arrayForParticleTypes.Length; i++) 
		{
			if (arrayForParticleTypes [i] == GameSettings.ballTypeSilver) 
			{
				DestroySilverBalls ();
				break;
			}
		}
	}

	/// <summary>
	/// Restarts chain movement after removal; nothing happens when the path is now empty, and balls
	/// already in the bounce list are left to the bounce coroutine.
	/// </summary>
	private static void DBINP_StartPathAgain(LevelPath levelPath, List<int> ballindexesInList, bool isFirstBallInIndexList)
	{
		//start new caurrent path
		if (levelPath.listOfAllBallsInPath.Count != 0) 
		{
			//if last ball in list, start level if is posible
		    //ukpliko je pogodjena prva loptica u listi
			if (isFirstBallInIndexList && 													//sa vrha se pomera
				levelPath.NumberOfCreatedBalls == MetaData.numberOfBallsInCurrentLevel && 	//nestvorene sve lopticee
				Main.instance.globalMoving)													//global moving je trute
			{																				//
				// Runs only when the rear ball was destroyed after every ball of the level was
				// spawned while the level moves. Moving forward restarts the new rearmost ball
				// forward; moving backward restarts the front ball in reverse.
				if (Main.instance.globalMovingForward) 										//pokreni naprapromeni imager
				{
					int lastBallIndex = levelPath.listOfAllBallsInPath.Count - 1;
					if (!levelPath.tempListBounceBalls.Contains(levelPath.listOfAllBallsInPath[lastBallIndex]))
					{
						levelPath.listOfAllBallsInPath[lastBallIndex].isBallMoving = true;
						levelPath.listOfAllBallsInPath[lastBallIndex].isMovingForward = true;
					}
				} 
				else 
				{																			//pokreni nazad
					if (!levelPath.tempListBounceBalls.Contains(levelPath.listOfAllBallsInPath[0]))
					{
						levelPath.listOfAllBallsInPath[0].isBallMoving = true;
						levelPath.listOfAllBallsInPath[0].isMovingForward = false;
					}
				}
			}

			// The front ball (index 0) was destroyed while the level moves backward, so the new
			// front ball is pushed in reverse.
			if (ballindexesInList.Contains (0) && 											//ukoliko je prva u nizu i sssto pomera b
				!Main.instance.globalMovingForward &&
				!levelPath.tempListBounceBalls.Contains (levelPath.listOfAllBallsInPath [0])) 
			{
				levelPath.listOfAllBallsInPath [0].isBallMoving = true;						//arti pokret
				levelPath.listOfAllBallsInPath [0].isMovingForward = false;
			}

			//ukpliko se pomera nastre
			if (Main.instance.globalMovingForward && Main.instance.globalMoving) 
			{
				// Forward motion: the rearmost ball is pushed forward if every ball has been
				// spawned, or otherwise only if it sits within one ball diameter of the path
				// start. Example with a diameter of 64 steps: a rear ball at 40 restarts, one at
				// 300 does not.
				int lastBallIndex = levelPath.listOfAllBallsInPath.Count - 1;
				if (!levelPath.tempListBounceBalls.Contains (levelPath.listOfAllBallsInPath [lastBallIndex])) 
				{
					//ukoliko je kreiiranje zzavrsenon (verson1.546 amd 2.364)
					if (levelPath.NumberOfCreatedBalls == MetaData.numberOfBallsInCurrentLevel) 
					{
						levelPath.listOfAllBallsInPath [lastBallIndex].isMovingForward = true;		//pokreni nastre
						levelPath.listOfAllBallsInPath [lastBallIndex].isBallMoving = true;
					} 
					else if (levelPath.listOfAllBallsInPath [lastBallIndex].positionInPath <= 
						(int)Mathf.Round (Maths.GetDubleRadiusOfBall () / GameSettings.lengthOfOneStepInPath)) 															//ukpliko je iza prve lopticee pomry
					{
						levelPath.listOfAllBallsInPath [lastBallIndex].isMovingForward = true;			//pokreni nastre jos
						levelPath.listOfAllBallsInPath [lastBallIndex].isBallMoving = true;
					}
				}
			}

			// Runs whenever balls remain, so the shooter re-checks its loaded balls after balls
			// were removed.
			Shooter.instance.CheckIsBallsInShooterExistInGame ();
		}
	}

	/// <summary>
	/// Shared destruction routine; indexes must come highest first, as GetIndexesOfSameBallType
	/// returns them, since removal goes by index. Steps that read balls by index run before the
	/// removal loop; inserted gold or silver balls, rewards, particles, counters, score and the
	/// restart come after it.
	/// </summary>
	public static void DestroyBallsInPath(LevelPath levelPath, List<int> ballindexesInList, string particleType, bool isFromShooter = true, bool testForPearls = false)
	{
		bool isFirstBallInIndexList = false;
		Vector3[] arrayForParticleVectors = { };
		string[] arrayForParticleTypes = { };
		int createGoldBall = 0;
		int createSilverBall = 0;

		// Taken before removal because it reads the transform of a listed ball.
		Vector3 positionOfScoreLabel = DBINP_SetPositionOfScoreLabel (levelPath, ballindexesInList);				//zauzmi poziciju gde ce se postaviti label za skor 
 
		DBINP_SetLastDestroyedBall (levelPath);																		//sacuvaj poziciju u path poslednje unistene loptice

		// Gold and silver balls only come from chain reactions; shots never create them here.
		if(!isFromShooter)
		{																											//ukoliko iz pathsa dolazi
			DBINP_SetSilverOrGoldBalls (levelPath, ballindexesInList, out createGoldBall, out createSilverBall);  	//kreiraj gold ili silver balls
		}

		//Pearls
		if (testForPearls && MetaData.pearlBallPercentage > 0) 
		{
			// Pearl recolouring runs before removal because it reads the types at the listed
			// indexes and walks outward from them.
			CheckPearlBals (levelPath, ballindexesInList);
		}

        //pumpkins
        AddPumpkins(levelPath, ballindexesInList);

		DBINP_LoopForballDestroy (levelPath, ballindexesInList, out arrayForParticleVectors, out arrayForParticleTypes, out isFirstBallInIndexList);

		//create gold or silver balls
		if (createGoldBall != 0) 
		{
			// The last entry is the lowest index of the group; after removal that index sits
			// between the balls that flanked the group, so the gold ball lands in the gap.
			// Example: removing 7, 6, 5 shifts old 8 to 5, and inserting at 5 puts gold between
			// old 4 and old 8. CheckBallMispositions then spaces the chain around it.
			CreateGoldBallInPath(levelPath, createGoldBall, ballindexesInList[ballindexesInList.Count - 1]);
			CheckBallMispositions(levelPath);
		}

		if (createSilverBall != 0) 
		{
			CreateSilverBallInPath(levelPath, createSilverBall, ballindexesInList[ballindexesInList.Count - 1]);
			CheckBallMispositions(levelPath);
		}

		// Gold and silver rewards work from the recorded types, so they still fire after the balls
		// are gone.
		DBINP_DestroyGold (arrayForParticleTypes, arrayForParticleVectors);
		DBINP_DestroySilver(arrayForParticleTypes, arrayForParticleVectors);

		PlayParticlesOnDestroyedBalls (arrayForParticleVectors, arrayForParticleTypes, particleType);

		// isException true leaves colour and bomb entries out of the destroyed-by-type counts.
		UpdateBallsCounter (arrayForParticleTypes, true);

		// Score counts every list entry, including ones that were skipped or only lost a coating.
		AddScore (ballindexesInList.Count, positionOfScoreLabel);

		//start new caurrent path
		DBINP_StartPathAgain (levelPath, ballindexesInList, isFirstBallInIndexList);

		SingletoneFXManager.instance.PlaySoundFX (GameSettings.soundSomeBallsDestroyed);
	}

    /// <summary>
    /// Reads each listed ball by index, so it must run before the balls are removed. Every pumpkin
    /// ball adds marbleweenBallValue to the level count and launches a flying pumpkin toward the
    /// HUD counter.
    /// </summary>
    private static void AddPumpkins(LevelPath levelPath, List<int> ballindexesInList)
    {
        foreach (int index in ballindexesInList)
        {
            Ball ball = levelPath.listOfAllBallsInPath[index];
            if (ball.hasPumpkin)
            {
                //Add pumpkins
                Main.instance.pumpkinsInCurrentLevel += GameSettings.marbleweenBallValue;

                //fly label
                Vector3 pos = ball.transform.position;
                // World x and y are multiplied by 100 before CreateFlyingPumpkin uses them as a
                // local position under the HUD object; z is dropped.
                CreateFlyingPumpkin(new Vector3(pos.x * 100, pos.y * 100, 0));
            }
        }
    }

    /// <summary>
    /// Recolours pearl balls directly beyond the destroyed group on either side. From the first
    /// entry it walks to higher indexes, giving each consecutive pearl the type of the first
    /// entry's ball; from the last entry it walks to lower indexes using the last entry's type.
    /// Each walk stops at the first non-pearl or the list edge, and distance is not checked.
    /// Example: group [7,6,5] with pearls at 8 and 9 and red at 10 gives 8 and 9 the type of ball
    /// 7.
    /// </summary>
    public static void CheckPearlBals(LevelPath levelPath, List<int> ballindexesInList)
    {
        int first= ballindexesInList[0];
        int last = ballindexesInList[ballindexesInList.Count-1];
        while (true)
        {
            first++;
            if (first >= 0 && first < levelPath.listOfAllBallsInPath.Count)
            { 
                if (levelPath.listOfAllBallsInPath[first] != null &&
                levelPath.listOfAllBallsInPath[first].ballType.Equals(GameSettings.ballTypePearl))
                {
                    levelPath.listOfAllBallsInPath[first].SwapPearlBallColor(
                        levelPath.listOfAllBallsInPath[ballindexesInList[0]].ballType, levelPath.listOfAllBallsInPath[first].positionOfBall);

                    CylevexDebug.Log("balltupe od ball[0] = " + levelPath.listOfAllBallsInPath[ballindexesInList[0]].ballType);
                }
                else
                {
                    break;
                }
            }
            else 
            {
                break;
            }
        }

        while (true)
        {
            last--;
            if (last >= 0 && last < levelPath.listOfAllBallsInPath.Count)
            {
                if (levelPath.listOfAllBallsInPath[last] != null &&
                levelPath.listOfAllBallsInPath[last].ballType.Equals(GameSettings.ballTypePearl))
                {
                    levelPath.listOfAllBallsInPath[last].SwapPearlBallColor(
                    levelPath.listOfAllBallsInPath[ballindexesInList[ballindexesInList.Count - 1]].ballType, levelPath.listOfAllBallsInPath[last].positionOfBall);
                    CylevexDebug.Log("balltupe od ball[ballindexesInList.Count-1] = " + levelPath.listOfAllBallsInPath[ballindexesInList[ballindexesInList.Count - 1]].ballType);
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }
    }

	/// <summary>
	/// Score is pointsForOneBall times ballCount plus a bonus chosen by the current comboCounter: 0
	/// adds nothing, 1 adds 500, 2 adds 1000, 3 adds 1500, 4 adds 3000, 5 adds 6000 and anything
	/// else 12000, each with its own label. Example: 3 balls at combo 2 give 1000 + 3 ×
	/// pointsForOneBall.
	/// </summary>
	private static void AddScore(int ballCount, Vector3 positionOfScore)
	{
		//Score
		switch (Main.instance.comboCounter) 
		{
		case 0:
			HUD.instance.IncreseScore (GameSettings.pointsForOneBall * ballCount, positionOfScore, string.Empty, new Color32 (), string.Empty);
			break;
		case 1:
			HUD.instance.IncreseScore (500 + (GameSettings.pointsForOneBall * ballCount), positionOfScore, Language.Get ("combo") + " x1", new Color32 (), string.Empty);
			break;
		case 2:
			HUD.instance.IncreseScore (1000 + (GameSettings.pointsForOneBall * ballCount), positionOfScore, Language.Get ("combo") + " x2", new Color32 (), string.Empty);
			break;
		case 3:
			HUD.instance.IncreseScore (1500 + (GameSettings.pointsForOneBall * ballCount), positionOfScore, Language.Get ("combo") + " x3", new Color32 (), string.Empty);
			break;
		case 4:
			HUD.instance.IncreseScore (3000 + (GameSettings.pointsForOneBall * ballCount), positionOfScore, Language.Get ("awesome"), new Color32 (), string.Empty);
			break;
		case 5:
			HUD.instance.IncreseScore (6000 + (GameSettings.pointsForOneBall * ballCount), positionOfScore, Language.Get ("perfect"), new Color32 (), string.Empty);
			break;
		default:
			HUD.instance.IncreseScore (12000 + (GameSettings.pointsForOneBall * ballCount), positionOfScore, Language.Get ("wokastic"), new Color32 (), string.Empty);
			break;
		}
	}

	/// <summary>
	/// Tests whether the balls on the two sides of a gap match. Colour and glass act as wildcards
	/// that copy the other side's type, so red against colour matches, red against blue does not,
	/// and two wildcards match each other. The guard checks only indexOfSecondBall above -1 and
	/// indexOfFirstBall below Count; gap strings have first = second + 1, so both are in range.
	/// </summary>
	public static bool CheckCombo(LevelPath levelPath, int indexOfFirstBall, int indexOfSecondBall)
	{

		if (indexOfSecondBall > -1 && indexOfFirstBall < levelPath.listOfAllBallsInPath.Count) 
		{

			string firstBall = levelPath.listOfAllBallsInPath [indexOfFirstBall].ballType;
			string secondBall = levelPath.listOfAllBallsInPath [indexOfSecondBall].ballType;

			if (firstBall == GameSettings.ballTypeColor || firstBall == GameSettings.ballTypeGlass) 
			{
				firstBall = secondBall;
			} 
			else if (secondBall == GameSettings.ballTypeColor || secondBall == GameSettings.ballTypeGlass) 
			{
				secondBall = firstBall;
			}

			if (firstBall == secondBall) 
			{
				return true;
			} 
		}
		return false;

	}

	//treba da sve sam vodi racuna o to da se na poziciji indexOfFirstBall+1 ne nalazi loptica
	public static void MoveSeparatedBallsToLeading(LevelPath levelPath, int indexOfFirstBall)
	{
		// Does nothing while a previous group is still in tempListBallsToMoveBack, so only one
		// group is pulled back at a time. Otherwise each ball from Maths.GetListOfBallsToHole is
		// set moving backward with stepsOfMoving 6; that list must not be empty, since its last
		// element is read.
		if (levelPath.tempListBallsToMoveBack.Count == 0) 
		{
			List<Ball> listWithSeparatedBalls = Maths.GetListOfBallsToHole(levelPath, indexOfFirstBall);
			for (int i = 0; i < listWithSeparatedBalls.Count; i++) 
			{
				listWithSeparatedBalls [i].isBallMoving = true;
				listWithSeparatedBalls [i].isMovingForward = false;
				listWithSeparatedBalls [i].stepsOfMoving = 6;
				if (i != 0) 
				{
					// Every ball after the first is snapped to exactly one ball diameter (in path
					// steps) beyond the previous one, so the group travels packed. Example with 64
					// steps: first at 2000, then 2064 and 2128.
					listWithSeparatedBalls [i].positionInPath = (listWithSeparatedBalls [i - 1].positionInPath) + (int)Mathf.Round (Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath);
				    listWithSeparatedBalls [i].SetFieldPositionOfBall();
				    listWithSeparatedBalls [i].SetTransformPositionOfBall();
				}
			}
			// The trail on child 8 of the last ball of the group is switched on.
			listWithSeparatedBalls [listWithSeparatedBalls.Count - 1].transform.GetChild (8).GetComponent<TrailRenderer> ().enabled = true;
			// Storing the group makes StopAllBallsAfter, StopAllBallsBefore and the boosters leave
			// these balls moving, and blocks further calls until the list is emptied.
			levelPath.tempListBallsToMoveBack = listWithSeparatedBalls;	
		}
	}
	
	//treba da se obozebedi da se na indexOfBall i indexOfBall+1, ne nalazi loptica iste BallType ako ih ima tako ostaviti
	public static List<int> GetIndexesOfSameBallType(List<int> listOfSameBalls, LevelPath levelPath, int indexOfBall)
	{
		//Color mix handling
		int indexOfMultiColoredBall = indexOfBall;							//index multikolor loptice
		bool flyIsInsertInNext = levelPath.listOfAllBallsInPath [indexOfMultiColoredBall].isInsertInNext;        //gde se nalazi fly ball
		string flyBallType = levelPath.listOfAllBallsInPath [indexOfMultiColoredBall].ballType;                 //typ fly bal
		string typeOfOtherBallInMatch3 = string.Empty;                     //typ loptice u maczu
		int indexBallForCheckType;															    //index loptice u nizu
		if (flyIsInsertInNext) {
			indexBallForCheckType = indexOfBall + 1;                                            //setuj gde se nalazi loptica u nizu
		} else {
			indexBallForCheckType = indexOfBall - 1;															//setuj gde se nalazi loptica u nizu
		}

		if (indexBallForCheckType < 0) 
		{
			indexBallForCheckType = 1;
		} 
		else if (indexBallForCheckType > levelPath.listOfAllBallsInPath.Count - 1) 
		{
			indexBallForCheckType = levelPath.listOfAllBallsInPath.Count - 2;
		}

		if (indexBallForCheckType != -1 && indexBallForCheckType != levelPath.listOfAllBallsInPath.Count) 
		{
			typeOfOtherBallInMatch3 = levelPath.listOfAllBallsInPath [indexBallForCheckType].ballType;
			if (typeOfOtherBallInMatch3 == GameSettings.ballTypeColor || typeOfOtherBallInMatch3 == GameSettings.ballTypeGlass) 
			{
				typeOfOtherBallInMatch3 = flyBallType;
			}

		}

		// Collects the given index plus every touching neighbour of the same type on both sides,
		// then returns them highest index first. The given index is always included whatever its
		// type, and indexes already in listOfSameBalls are kept and sorted in. Colour and glass
		// balls pair with any destructible neighbour.
		listOfSameBalls.Add(indexOfMultiColoredBall);

		//go backward
		for (int i = indexOfMultiColoredBall - 1; i >= 0; i--)
		{
			// Backward walk toward the front, comparing each ball with the one just behind it (i +
			// 1). Example: red hit at 5, colour at 4, red at 3, blue at 2: 4 pairs by the
			// wildcard, 3 pairs with the colour ball, and 2 is blue against red, which ends the
			// walk with 5, 4, 3.
			string tempTypeCurrentBall = levelPath.listOfAllBallsInPath [i].ballType;
			string tempTypeSecondBall = levelPath.listOfAllBallsInPath [i + 1].ballType;
            string specialCurrentBallType = levelPath.listOfAllBallsInPath[i].specialBallType;
            string specialSecondBallType = levelPath.listOfAllBallsInPath[i + 1].specialBallType;

			if (tempTypeCurrentBall == GameSettings.ballTypeColor || 			//ukoliko su na prvoj ili na drugoj indexoj lopticee color ball
				tempTypeSecondBall == GameSettings.ballTypeColor ||
				tempTypeCurrentBall == GameSettings.ballTypeGlass || 			
				tempTypeSecondBall == GameSettings.ballTypeGlass) 
			{
                // The wildcard copy is refused when either ball is indestructible, so such a pair
                // falls to the indestructible check below.
                if (!GameSettings.typesOfBallsIndestructible.Contains(tempTypeCurrentBall) && !GameSettings.typesOfBallsIndestructible.Contains(tempTypeSecondBall)) 
				{
					tempTypeCurrentBall = tempTypeSecondBall;		//zameni prvu ball type sa drugom
				} 
			}

            // A ball whose special type is listed in typesOfSpecilaBalls, on either side of the
            // pair, ends the walk.
            if (GameSettings.typesOfSpecilaBalls.Contains(specialCurrentBallType) ||
                GameSettings.typesOfSpecilaBalls.Contains(specialSecondBallType))
            {
                break;
            }

            // An indestructible ball ends the walk unless both balls are gold or both silver,
            // which lets runs of gold or silver balls match.
            if ((GameSettings.typesOfBallsIndestructible.Contains(tempTypeCurrentBall)   
                || GameSettings.typesOfBallsIndestructible.Contains(tempTypeSecondBall)) 	//ukpliko je jedna od loptica indestruktible
				&& 	(tempTypeCurrentBall != GameSettings.ballTypeGold || tempTypeSecondBall != GameSettings.ballTypeGold)
				&&  (tempTypeCurrentBall != GameSettings.ballTypeSilver || tempTypeSecondBall != GameSettings.ballTypeSilver))
			{																//izadi iz mec3
				break;
			}

            // Skulls and fireworks never join a match; they go only through the skull and firework
            // triggers.
            if(tempTypeCurrentBall == GameSettings.ballTypeSkull || tempTypeCurrentBall == GameSettings.ballTypeFirework)
            {
                break;
            }

            // Same type and within the touching distance adds the index; the first mismatch or gap
            // ends the walk.
            if(tempTypeCurrentBall == tempTypeSecondBall &&     //ukoliko su iste loptice i ukoliko su iste
               Mathf.Abs(levelPath.listOfAllBallsInPath[i].positionInPath - levelPath.listOfAllBallsInPath[i + 1].positionInPath) <= (int)Mathf.Round (Maths.GetDubleRadiusOfBall () / GameSettings.lengthOfOneStepInPath)+MetaData.speedOfBallInPath) { //i loptice nisu odvojene jedna od druge
				listOfSameBalls.Add (i);			//dodaj u listu zimuje desnika
			} 
			else 
			{
				break;							//ukoliko na indexu nije ista lopticaa, break
			}
		}

		for (int i = indexOfMultiColoredBall + 1; i < levelPath.listOfAllBallsInPath.Count; i++)
		{
			// Forward walk toward the rear with the same rules, comparing each ball with the one
			// in front (i - 1); here the wildcard copies the current ball's type onto the previous
			// one.
			string tempTypeCurrentBall = levelPath.listOfAllBallsInPath [i].ballType;
			string tempTypeSecondBall = levelPath.listOfAllBallsInPath [i - 1].ballType;
            string specialCurrentBallType = levelPath.listOfAllBallsInPath[i].specialBallType;
            string specialSecondBallType = levelPath.listOfAllBallsInPath[i - 1].specialBallType;

			if (tempTypeCurrentBall == GameSettings.ballTypeColor || 
				tempTypeSecondBall == GameSettings.ballTypeColor||
				tempTypeCurrentBall == GameSettings.ballTypeGlass || 
				tempTypeSecondBall == GameSettings.ballTypeGlass) 
			{
                if (!GameSettings.typesOfBallsIndestructible.Contains(tempTypeCurrentBall) && !GameSettings.typesOfBallsIndestructible.Contains(tempTypeSecondBall))
				{
					tempTypeSecondBall = tempTypeCurrentBall;		//zameni drugu ball type sa prvom
				} 
			}

            if (GameSettings.typesOfSpecilaBalls.Contains(specialCurrentBallType) ||
                GameSettings.typesOfSpecilaBalls.Contains(specialSecondBallType))
            {
                break;
            }

            if ((GameSettings.typesOfBallsIndestructible.Contains(tempTypeCurrentBall) || 
				 GameSettings.typesOfBallsIndestructible.Contains(tempTypeSecondBall)) &&	//ukpliko je jedna od loptica indestruktible
				(tempTypeCurrentBall != GameSettings.ballTypeGold || tempTypeSecondBall != GameSettings.ballTypeGold) &&
				(tempTypeCurrentBall != GameSettings.ballTypeSilver || tempTypeSecondBall != GameSettings.ballTypeSilver))
			{																//izadi iz mec3
				break;
			}

            if (tempTypeCurrentBall == GameSettings.ballTypeSkull || tempTypeCurrentBall == GameSettings.ballTypeFirework)
            {
                break;
            }

			if(tempTypeCurrentBall == tempTypeSecondBall &&     //ukoliko su iste loptice i ukoliko su iste
                Mathf.Abs(levelPath.listOfAllBallsInPath[i].positionInPath - levelPath.listOfAllBallsInPath[i -1].positionInPath) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath)+MetaData.speedOfBallInPath)
            { //i loptice nisu odvojene jedna od druge
                listOfSameBalls.Add (i);			//dodaj u listu zimuje desnika
			} 
			else 
			{
				break;							//ukoliko na indexu nije ista lopticaa, break
			}
		}

		// Highest index first, so callers can remove by index without shifting the entries still
		// to go.
		listOfSameBalls.Sort();					//presortiraje sve po redu
		listOfSameBalls.Reverse();				//okreni uvo da gui ostala loopovatn brojenj
		return listOfSameBalls;
	}

	/// <summary>
	/// Decides whether the ball at indexOfBall completes a match. Three or more collected indexes
	/// always count. Exactly two count only for chain reactions and only when both are white,
	/// colour, glass or black; example: white and colour touching after a gap closes return true,
	/// while the same pair from a shot returns false.
	/// </summary>
	public static bool Is3InARow(LevelPath levelPath, int indexOfBall, bool isFromShooter)
	{
		bool is3InARow = false;
		List<int> listOfSameBalls = new List<int> ();
		listOfSameBalls = GetIndexesOfSameBallType (listOfSameBalls, levelPath, indexOfBall);

		if (listOfSameBalls.Count >= 3) 
		{
			is3InARow = true;
		} 
		else if  (listOfSameBalls.Count == 2 && !isFromShooter)	//ukoliko je lista od 2 loptice i ukoliko nije na pathu
		{
			for (int i = 0; i < listOfSameBalls.Count; i++) 
			{
				string ballType = levelPath.listOfAllBallsInPath [listOfSameBalls [i]].ballType;

				if (ballType != GameSettings.ballTypeWhite && 
					ballType != GameSettings.ballTypeColor && 
					ballType != GameSettings.ballTypeGlass &&
					ballType != GameSettings.ballTypeBlack) 
				{
					break;
				}

				// Reached with i == 1 only if the first entry passed, so both entries qualified.
				if (i == 1) 
				{
                    is3InARow = true;
				}
			}
		}
		else 
		{
			is3InARow = false;
		}


		return is3InARow;
	}

	/// <summary>
	/// Adds one per entry to Main's destroyed-by-type dictionary, creating the key on first use,
	/// then refreshes the order HUD. Null entries are skipped; with isException true colour and
	/// bomb entries are skipped too, while power-up creation passes false so those types are
	/// counted.
	/// </summary>
	public static void UpdateBallsCounter(string[] arrayOfBallsType, bool isException = false)
	{
		for (int i = 0; i < arrayOfBallsType.Length; i++) {
			if (isException && (arrayOfBallsType [i] == GameSettings.ballTypeColor || arrayOfBallsType [i] == GameSettings.ballTypeBomb)) 
			{
				continue;
			}

			if (i >= 0 && i < arrayOfBallsType.Length && arrayOfBallsType[i] != null) 
			{
				if (Main.instance.destroyedBallByType.ContainsKey (arrayOfBallsType [i])) 
				{
					Main.instance.destroyedBallByType [arrayOfBallsType [i]]++;
				} 
				else 
				{
					Main.instance.destroyedBallByType.Add (arrayOfBallsType [i], 1);
				} 
			}

		}
		HUD.instance.UpdateWokaOrderBalls ();
	}

	/// <summary>
	/// Lists every adjacent pair whose path distance is at least the touching distance, scanning
	/// from the front (index 0) to the rear; each entry reads i+1, a bar, then i. Example with a
	/// touching distance of 70: positions 900, 840, 500 give no gap between 0 and 1 (60) and 2|1
	/// for the 340 gap.
	/// </summary>
	public static List<string> CheckAllGaps(LevelPath levelPath)
	{
		//enslize all gaps in level path
		List<string> listForGaps = new List<string>();

		for (int i = 0; i < levelPath.listOfAllBallsInPath.Count - 1; i++) 
		{
			if (Mathf.Abs (levelPath.listOfAllBallsInPath [i].positionInPath - levelPath.listOfAllBallsInPath [i + 1].positionInPath) >= ((int)Mathf.Round (Maths.GetDubleRadiusOfBall () / GameSettings.lengthOfOneStepInPath))+MetaData.speedOfBallInPath) 
			{
				listForGaps.Add (((i + 1) + "|" + i));
			}
		}

		return listForGaps;
	}

	/// <summary>
	/// Counts one more consecutive successful shot and, from minStrikeCounter on, awards 200 plus
	/// 20 per strike beyond the minimum. Example: a minimum of 3 and a counter of 5 award 240. The
	/// score label sits one unit above the shooter.
	/// </summary>
	public static void CheckStrikeBonus(string ballType, Vector3 ballPosition)
	{
		Color32 color = TextureResources.instance.GetColorByBallType (ballType);

        Main.instance.strikeCounter++;

		if (Main.instance.strikeCounter >= GameSettings.minStrikeCounter) 
		{
			Vector3 scorePosition = new Vector3 (Shooter.instance.GetShooterCordinate().x, Shooter.instance.GetShooterCordinate().y + 1, Shooter.instance.GetShooterCordinate().z);
			// The ball position is scaled by 100 and lowered by half a unit for the label created
			// in HUD space.
			Vector3 labelPosition = new Vector3 (ballPosition.x * 100, (ballPosition.y - 0.5f) * 100, Shooter.instance.GetShooterCordinate().z);

			HUD.instance.IncreseScore (200 + ((Main.instance.strikeCounter - GameSettings.minStrikeCounter) *20), scorePosition, Language.Get ("strike_bonus") + Main.instance.strikeCounter, color, "strike");
            
            // Only exact milestone values show a label and voice line, so each plays once per
            // streak; switch cases need these settings to be compile-time constants.
            switch(Main.instance.strikeCounter)
            {
                
                    case GameSettings.niceStrikeCounter:
                        HUD.instance.CreateLabelInHud(Language.Get("nice"), new Color32(), 55, true, "playUp", labelPosition, 1.5f);
                        SingletoneFXManager.instance.PlayVO(GameSettings.VONice);
                        break;
                    case GameSettings.amazingStrikeCounter:
                        HUD.instance.CreateLabelInHud(Language.Get("amazing"), new Color32(), 55, true, "playUp", labelPosition, 1.5f);
                        SingletoneFXManager.instance.PlayVO(GameSettings.VOAmazing);
                        break;
                    case GameSettings.wokaStrikeCounter:
                        HUD.instance.CreateLabelInHud("Woka!", new Color32(), 55, true, "playUp", labelPosition, 1.5f);
                        SingletoneFXManager.instance.PlayVO(GameSettings.VOWoka);
                        break;
                    default:
                        break;
                }
		}


    }

	/// <summary>
	/// Pays the gap bonus only when the fly ball passed through a gap; the amount comes from
	/// gapValuesAndSize keyed by the gap size as a string. Without flowerPosition (the zero
	/// default, which also covers a flower exactly at the origin) the label goes to the stored gap
	/// position.
	/// </summary>
	public static void CheckGapBonus(Ball flyBall, Vector3 flowerPosition = new Vector3())
	{
		if (flyBall.isPassThrowGap) 
		{
			int bonusGap = GameSettings.gapValuesAndSize [flyBall.gapSize.ToString ()];

            if (flowerPosition == new Vector3())
            {
                HUD.instance.IncreseScore(bonusGap, flyBall.gapPosition, Language.Get("gap_bonus"), new Color32(), string.Empty);
            }
            else
            {
                // Otherwise the label moves one unit toward the horizontal centre line: y = 2
                // becomes 1, y = -3 becomes -2, and y = 0 becomes -1.
                float temp = 1;
                if(flowerPosition.y >= 0)
                {
                    temp *= -1;
                }

                Vector3 newFlowerPosition = new Vector3(flowerPosition.x, flowerPosition.y+temp, 0);
                HUD.instance.IncreseScore(bonusGap, newFlowerPosition, Language.Get("gap_bonus"), new Color32(), string.Empty);
            }

			SingletoneFXManager.instance.PlaySoundFX (GameSettings.soundBonusGap);

		}
	}


	/// <summary>
	/// Copies the indexes into a new list before handing them to Main.instance.AddBallsToDestroy,
	/// so later changes to that list do not reach the caller's list. Most power-ups and boosters
	/// here destroy through this method.
	/// </summary>
	public static void CheckGapMeargingBalls(LevelPath levelPath, List<int> ballsToDestry, bool stopLastInList, string particleType)
	{
		List <int> ballsAfterBomb = new List<int>();

		for (int i = 0; i < ballsToDestry.Count; i++) 
		{
			ballsAfterBomb.Add (ballsToDestry [i]);
		}

		Main.instance.AddBallsToDestroy (levelPath, ballsAfterBomb, stopLastInList, particleType);
	}

	/// <summary>
	/// Direct-destruction variant: sorts the caller's list in place to highest index first, stops
	/// the chain around one end of the group, destroys through DestroyBallsInPath as a shot (no
	/// gold, silver or pearls), then runs the gap combo scan. The list must not be empty.
	/// </summary>
	public static void CheckGapMeargingBalls2(LevelPath levelPath, List<int> ballsToDestry, bool stopLastInList, string particleType)
	{
		ballsToDestry.Sort ();

		ballsToDestry.Reverse ();

		//stopuje
		int stopIndex = 0;

		// stopLastInList picks the highest index, the rear end of the group, as the stop point;
		// otherwise the lowest.
		if (stopLastInList) 
		{
			stopIndex = ballsToDestry [0];
		} 
		else 
		{
			stopIndex = ballsToDestry [ballsToDestry.Count - 1];
		}
			
		// Same freezing pattern as DetectTypeOfBallCollision: forward stops the balls ahead,
		// backward stops both sides and restarts the front ball in reverse.
		if (Main.instance.globalMovingForward) 
		{
			StopAllBallsAfter (levelPath, stopIndex);
		} 
		else 
		{
			StopAllBallsBefore (levelPath, stopIndex);
			StopAllBallsAfter (levelPath, stopIndex);
			levelPath.listOfAllBallsInPath [0].isBallMoving = true;
			levelPath.listOfAllBallsInPath [0].isMovingForward = false;
		}

		DestroyBallsInPath (levelPath, ballsToDestry, particleType,true, false);

		//trigeruj combo
		List<string> listForGaps = CheckAllGaps(levelPath);

		if (listForGaps.Count != 0) 
		{
			for (int i = 0; i < listForGaps.Count; i++) 
			{
				string[] indexes = listForGaps [i].Split (new char[] { '|' });

				int indexOfFirstBall = System.Convert.ToInt32 (indexes [0]);
				int indexOfSecondBall = System.Convert.ToInt32 (indexes [1]);
				if (CheckCombo (levelPath, indexOfFirstBall, indexOfSecondBall)) {
					MoveSeparatedBallsToLeading (levelPath, indexOfSecondBall);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Builds a gold ball at the given path step and inserts it at indexInList. The path coordinate
	/// row supplies x, y and a rotation angle in degrees around z, so positionInPath must be a
	/// valid row. frozenCounter -1 marks it as not frozen, and it starts stopped until the chain
	/// moves it.
	/// </summary>
	public static void CreateGoldBallInPath(LevelPath levelPath, int positionInPath, int indexInList)
	{
		GameObject goldBall = Instantiate (Main.instance.ballPrefab, new Vector3(levelPath.pathCordinatesArray[positionInPath][0], levelPath.pathCordinatesArray[positionInPath][1]), Quaternion.identity);

		Ball goldBallScript = goldBall.GetComponent<Ball> ();

		string ballType = GameSettings.ballTypeGold;

		goldBallScript.frozenCounter = -1;
		goldBallScript.positionInPath = positionInPath;
		goldBallScript.positionOfBall = goldBallScript.transform.position;
		goldBallScript.stepsOfMoving = 1;
		//set sprites
		goldBallScript.ballRenderer.material.SetTexture ("_MainTex", TextureResources.instance.GetTextureByBallType (ballType));
		goldBallScript.ballRenderer.material.SetTexture ("_Mask", TextureResources.instance.GetMaskTexture (ballType));
		goldBallScript.ballRenderer.material.SetTexture ("_Shadow", TextureResources.instance.GetShadowBall (ballType).texture);
		goldBallScript.ballType = ballType;
		goldBallScript.isBallMoving = false;
		goldBallScript.isInPath = true;
		goldBallScript.isMovingForward = true;
		goldBallScript.pathLevel = levelPath;
		goldBallScript.transform.parent = levelPath.rootOfBalls.transform;
		goldBallScript.name = GameSettings.ballInPathName;
		goldBallScript.transform.rotation = Quaternion.AngleAxis (levelPath.pathCordinatesArray [goldBallScript.positionInPath] [2], Vector3.forward);
		// Insertion shifts every later index by one, so indexes into this list taken before the
		// call no longer point at the same balls.
		levelPath.listOfAllBallsInPath.Insert (indexInList, goldBallScript);
		Main.instance.tutorialManager.ActivateConditionGoldBallCreated();
		goldBallScript.SetFieldPositionOfBall();
		goldBallScript.SetTransformPositionOfBall();
	}

	/// <summary>
	/// Silver counterpart of CreateGoldBallInPath with the same setup; only the type and the
	/// tutorial trigger differ.
	/// </summary>
	public static void CreateSilverBallInPath(LevelPath levelPath, int positionInPath, int indexInList)
	{
		GameObject silverBall = Instantiate (Main.instance.ballPrefab, new Vector3(levelPath.pathCordinatesArray[positionInPath][0], levelPath.pathCordinatesArray[positionInPath][1]), Quaternion.identity);

		Ball silverBallScript = silverBall.GetComponent<Ball> ();

		string ballType = GameSettings.ballTypeSilver;

		silverBallScript.frozenCounter = -1;
		silverBallScript.positionInPath = positionInPath;
		silverBallScript.positionOfBall = silverBallScript.transform.position;
		silverBallScript.stepsOfMoving = 1;
		//set sprites
		silverBallScript.ballRenderer.material.SetTexture ("_MainTex", TextureResources.instance.GetTextureByBallType (ballType));
		silverBallScript.ballRenderer.material.SetTexture ("_Mask", TextureResources.instance.GetMaskTexture (ballType));
		silverBallScript.ballRenderer.material.SetTexture ("_Shadow", TextureResources.instance.GetShadowBall (ballType).texture);
		silverBallScript.ballType = ballType;
		silverBallScript.isBallMoving = false;
		silverBallScript.isInPath = true;
		silverBallScript.isMovingForward = true;
		silverBallScript.pathLevel = levelPath;
		silverBallScript.transform.parent = levelPath.rootOfBalls.transform;
		silverBallScript.name = GameSettings.ballInPathName;
		silverBallScript.transform.rotation = Quaternion.AngleAxis (levelPath.pathCordinatesArray [silverBallScript.positionInPath] [2], Vector3.forward);
		levelPath.listOfAllBallsInPath.Insert (indexInList, silverBallScript);
		Main.instance.tutorialManager.ActivateConditionSilverBallCreated();
		silverBallScript.SetFieldPositionOfBall();
		silverBallScript.SetTransformPositionOfBall();
	}

   

	public static void DestroyGoldBalls(Vector3 ballPosition)
	{
		// Routes through CreatePowerUpBall with a combo of 3 and the green type, which lands in
		// the fireball branch.
		CreatePowerUpBall (GameSettings.ballTypeGreen, 3, ballPosition);
	}

	public static void DestroySilverBalls()
	{
		instance.StartCoroutine (instance.DestroySilverBallsCoroutine ());
	}

	IEnumerator DestroySilverBallsCoroutine()
	{
		// Skipped when freeze is already active with a power-up flagged. Otherwise it stops the
		// static coroutines, waits two fixed updates, and starts freeze only if Main still has a
		// non-empty list.
		if(Main.instance.activePowerUpName != GameSettings.powerUpFreezName ||                  //ukoliko freeze nije aktivan
		   !Main.instance.isSomePowerUpActivated)                                               //ili ukoliko power up nema aktivan
		{
			StaticCorourines.instance.StopAllActiveCoroutines ();
			yield return new WaitForFixedUpdate ();
			yield return new WaitForFixedUpdate ();					//load 2 new frames
			
			if(!Main.instance.AreAllListsEmpty())                   //ukoliko je jedna od listi puna startuj freeze
			{
				
				// Freeze is measured in shots, so its shot counter restarts at 0 along with the
				// HUD effect and Main's flags.
				Shooter.instance.numberOfShootsFreezeEff = 0;		//brojaci sti freezn eff
				HUD.instance.CreateFreezeEff ();
				Main.instance.startFreezePower = true;
				Main.instance.activePowerUpName = "freeze";
				Main.instance.isSomePowerUpActivated = true;
			}
		}
	}

	/// <summary>
	/// Removes a gummy coating: the special type and sprite are cleared, and isMarked is reset so
	/// GummyBallRemover can target the ball again. The particle is parented to the ball slightly in
	/// front (z -2) and destroyed after 2 seconds.
	/// </summary>
	public static void DestroyGummyFromBall(Ball ball)
	{
		ball.specialBallType = string.Empty;
		ball.ballSpecialSprite.GetComponent<SpriteRenderer>().sprite = null;
		ball.isMarked = false;

		//Instantinate gummy
		GameObject gummyDestory = Instantiate (TextureResources.instance.gummyBallParticle);
		gummyDestory.transform.SetParent (ball.transform);
		gummyDestory.transform.localPosition = new Vector3 (0, 0, -2);
		Destroy (gummyDestory, 2);

		SingletoneFXManager.instance.PlaySoundFX (GameSettings.soundGummyBall);
		Main.instance.tutorialManager.ActivateConditionFrozenBallShot ();
	}


	//////////////////////////////////
	/// FROZEN
	//////////////////////////////////

	//Minus frozeCounter and reset counter
	public static void DecreaseFrozenCounter(Ball ball)
	{
		// One hit on a frozen ball: the counter drops by one and 100 points are awarded. Example:
		// counter 2 becomes 1 and shows the frozen1 sprite; counter 0 becomes -1, the frozen state
		// is cleared and the counter is held at -1.
		ball.frozenCounter--;
        HUD.instance.IncreseScore(100, ball.transform.position, string.Empty, new Color32(), string.Empty);

		if(ball.frozenCounter < 0)
		{
			ball.specialBallType = string.Empty;
			ball.ballSpecialSprite.GetComponent<SpriteRenderer>().sprite = null;
            ball.frozenCounter = -1;
		}
		else
		{
			ball.ballSpecialSprite.GetComponent<SpriteRenderer>().sprite = TextureResources.instance.GetSpriteByBallType("frozen"+ ball.frozenCounter.ToString());
		}

		//Instantinate frozen effect
		GameObject frozenEffect = Instantiate (TextureResources.instance.frozenBallParticle);
		frozenEffect.transform.SetParent (ball.transform);
		frozenEffect.transform.localPosition = new Vector3 (0, 0, -2);
		Destroy (frozenEffect, 2);

		SingletoneFXManager.instance.PlaySoundFX ("frozenBall");
		Main.instance.tutorialManager.ActivateConditionFrozenBallShot ();
	}

	//Setup eveyrthin
	public static void IncreaseFrozenCounter(Ball ball)
	{
		//set Frozen O
		if (ball.frozenCounter < 0 || ball.specialBallType == string.Empty) 
		{
			// Adds one layer of ice. A ball with a negative counter or no special type restarts at
			// frozen0, replacing any special type it had.
			ball.frozenCounter = 0;
			ball.specialBallType = GameSettings.specialBallTypeFrozen;
			ball.ballSpecialSprite.GetComponent<SpriteRenderer> ().sprite = TextureResources.instance.GetSpriteByBallType ("frozen" + ball.frozenCounter.ToString ());
		}
		//Set frzne
		else
		{
			// An already frozen ball goes up one level, and reaching 3 turns it into snow at level
			// 2. Example: frozen2 becomes 3 and is converted to snow2. For other special types the
			// counter rises but the sprite is not changed.
			ball.frozenCounter ++;
			//ukliko je frozen special ball
			if (ball.specialBallType == GameSettings.specialBallTypeFrozen) 
			{
				//ukoliko je frozen counter 3, trasnsforimisi u snow
				if (ball.frozenCounter >= 3) 
				{
					//transformisi u snow
					ball.specialBallType = GameSettings.specialBallTypeSnow;
					ball.frozenCounter = 2;
					ball.ballSpecialSprite.GetComponent<SpriteRenderer> ().sprite = TextureResources.instance.GetSpriteByBallType (GameSettings.specialBallTypeSnow + ball.frozenCounter.ToString ());
				}
				//ukoliko nije frozen counter , promeni
				else
				{
					ball.ballSpecialSprite.GetComponent<SpriteRenderer> ().sprite = TextureResources.instance.GetSpriteByBallType (GameSettings.specialBallTypeFrozen + ball.frozenCounter.ToString ());
				}

			}

		}

		//Instantinate snow effect
		GameObject snowEffect = Instantiate (TextureResources.instance.frozenBallParticle);
		snowEffect.transform.SetParent (ball.transform);
		snowEffect.transform.localPosition = new Vector3 (0, 0, -2);
		Destroy (snowEffect, 2);

		SingletoneFXManager.instance.PlaySoundFX (GameSettings.soundSnowFreze);
	}

	//////////////////////////////////
	/// FROZEN
	//////////////////////////////////

	public static void IncreaseFrozenCounterOnly(Ball ball, int frozzenCounter)
	{
		//set Frozen O
		if (ball.frozenCounter < 0 || ball.specialBallType == string.Empty) 
		{
			// Applies frozzenCounter layers at once. A ball that is not frozen gets level
			// frozzenCounter - 1, so 2 gives frozen1; a frozen ball below 3 adds the amount,
			// capped at 3, so 2 + 2 gives 3. Snow balls and frozen balls at 3 keep their state,
			// though the effect and sound still play.
			ball.frozenCounter = frozzenCounter-1;
			ball.specialBallType = GameSettings.specialBallTypeFrozen;
			ball.ballSpecialSprite.GetComponent<SpriteRenderer> ().sprite = TextureResources.instance.GetSpriteByBallType ("frozen" + ball.frozenCounter.ToString ());
		}
		//Set frzne
		else
		{
			//ukliko je frozen special ball
			if (ball.specialBallType == GameSettings.specialBallTypeFrozen && ball.frozenCounter < 3) 
			{
				int tempFrozenCounter = ball.frozenCounter + frozzenCounter;
				if (tempFrozenCounter >= 3) 
				{
					ball.frozenCounter = 3;
				} 
				else 
				{
					ball.frozenCounter += frozzenCounter;
				}
				ball.ballSpecialSprite.GetComponent<SpriteRenderer> ().sprite = TextureResources.instance.GetSpriteByBallType ("frozen" + ball.frozenCounter.ToString ());
			} 
				
		}
			
		//Instantinate frozen effect
		GameObject frozenEffect = Instantiate (TextureResources.instance.frozenBallParticle);
		frozenEffect.transform.SetParent (ball.transform);
		frozenEffect.transform.localPosition = new Vector3 (0, 0, -2);
		Destroy (frozenEffect, 2);

		SingletoneFXManager.instance.PlaySoundFX (GameSettings.soundSnowFreze);
	}

	public static void ChangeBallToGummy(Ball ball)
	{

		// Only a ball with no special type and a plain coloured type becomes gummy; the particle
		// plays either way.
		if (string.IsNullOrEmpty (ball.specialBallType) && GameSettings.typesOfAllBalls.Contains (ball.ballType)) 
		{
			ball.specialBallType = GameSettings.specialBallTypeGummy;
			ball.ballSpecialSprite.GetComponent<SpriteRenderer> ().sprite = TextureResources.instance.GetSpriteByBallType ("gummy");
			ball.ballSpecialSprite.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
		}

		//Instantinate gummy
		GameObject gummyDestory = Instantiate (TextureResources.instance.gummyBallParticle);
		gummyDestory.transform.SetParent (ball.transform);
		gummyDestory.transform.localPosition = new Vector3 (0, 0, -2);
		Destroy (gummyDestory, 2);
	}

	/// <summary>
	/// Spreads snow: every non-snow ball touching a snow ball gains one frozen level.
	/// </summary>
	public static void TriggerSnowFreezing()
	{
		//Kreiraji listu sa special snow
		List<Ball> specialBalls = new List<Ball> ();

		//uzmi sve snow loptice
		for(int i=0;i<Main.instance.pathsInLevel.Length;i++)
		{
			// All snow balls are gathered before any freezing, so a ball that turns to snow during
			// this pass does not spread in the same pass.
			for (int k = 0; k < Main.instance.pathsInLevel [i].listOfAllBallsInPath.Count; k++)
			{
				if(Main.instance.pathsInLevel[i].listOfAllBallsInPath[k].specialBallType == GameSettings.specialBallTypeSnow)
				{
					specialBalls.Add (Main.instance.pathsInLevel [i].listOfAllBallsInPath [k]);
				}
			}
			
		}

		//prodji kroz svaki element liste
		for (int j = 0; j < specialBalls.Count; j++)
		{
			LevelPath levelPath = specialBalls [j].pathLevel;
			int indexOfSpecialBall = levelPath.listOfAllBallsInPath.IndexOf (specialBalls [j]);

			//ako nije u pitanju prva, poredi sa prethodnom
			if(indexOfSpecialBall != 0)
			{
				// A ball next to two snow balls is raised once per snow neighbour. Example: snow,
				// red, snow raises the red ball twice in one pass.
				Ball tempBall = levelPath.listOfAllBallsInPath[indexOfSpecialBall - 1];
				if (tempBall.specialBallType != GameSettings.specialBallTypeSnow) 
				{
					//raizlika od pozicija mnora biti manja ili jednaka od regular raioijas
					if (Mathf.Abs (tempBall.positionInPath - specialBalls [j].positionInPath) <= (int)Mathf.Round (Maths.GetDubleRadiusOfBall () / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath) 
					{
						IncreaseFrozenCounter (tempBall);
					}
				}

			}

			//ako nije u pitanju poslednja, poredi sa narednom
			if(indexOfSpecialBall != levelPath.listOfAllBallsInPath.Count - 1)
			{
				Ball tempBall = levelPath.listOfAllBallsInPath[indexOfSpecialBall + 1];
				if (tempBall.specialBallType != GameSettings.specialBallTypeSnow)
				{
					//raizlika od pozicija mnora biti manja ili jednaka od regular raioijas
					if (Mathf.Abs (specialBalls[j].positionInPath - tempBall.positionInPath) <= (int)Mathf.Round (Maths.GetDubleRadiusOfBall () / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath) 
					{
						IncreaseFrozenCounter(tempBall);
					}
				}
				
			}
		}
			
	}

	public static void DecreaseSnowCounter(Ball ball)
	{
		// Snow version of DecreaseFrozenCounter: same decrement, points and clamp to -1, with snow
		// sprites and no tutorial trigger.
		ball.frozenCounter--;
		HUD.instance.IncreseScore(100, ball.transform.position, string.Empty, new Color32(), string.Empty);

		if(ball.frozenCounter < 0)
		{
			ball.specialBallType = string.Empty;
			ball.ballSpecialSprite.GetComponent<SpriteRenderer>().sprite = null;
			ball.frozenCounter = -1;
		}
		else
		{
			ball.ballSpecialSprite.GetComponent<SpriteRenderer>().sprite = TextureResources.instance.GetSpriteByBallType(GameSettings.specialBallTypeSnow + ball.frozenCounter.ToString());
		}

		//Instantinate frozen effect
		GameObject frozenEffect = Instantiate (TextureResources.instance.frozenBallParticle);
		frozenEffect.transform.SetParent (ball.transform);
		frozenEffect.transform.localPosition = new Vector3 (0, 0, -2);
		Destroy (frozenEffect, 2);

		SingletoneFXManager.instance.PlaySoundFX ("frozenBall");
	}

	/// <summary>
	/// Returns true for any ball whose special type is listed in typesOfSpecilaBalls, after
	/// spending one hit on frozen or snow balls; other listed types return true unchanged. Callers
	/// treat true as having absorbed the hit and do not destroy that ball this time.
	/// </summary>
	public static bool IsSpecialBall(Ball specialBall)
	{
        //ispltaj svaki special ball
        if (GameSettings.typesOfSpecilaBalls.Contains(specialBall.specialBallType))
        {
            switch (specialBall.specialBallType)
            {
                case GameSettings.specialBallTypeFrozen:
                    DecreaseFrozenCounter(specialBall);
                    break;
                case GameSettings.specialBallTypeSnow:
                    CylevexDebug.Log("Smanji snow ball");
                    DecreaseSnowCounter(specialBall);
                    break;
                default:
                    break;
            }
            return true;
        }
		return false;
	}
	//////////////////////////////////////////////////
	/// COLOR POWER BALL 
	//////////////////////////////////////////////////
	public static void GemBallDestroy(LevelPath levelPath)
	{
		// Needs at least two balls. Picks up to ten distinct random indexes, fewer on short
		// chains, and flies gem particles from the hole to those balls, which then explode.
		if (levelPath.listOfAllBallsInPath.Count <= 1) 
		{
			return;
		}

		int[] tenRandomBalls = GetTenRndBalls(levelPath.listOfAllBallsInPath.Count);
		List<Ball> ballsForAnimation = new List<Ball>();

        try
        {

            for(int i=0;i<tenRandomBalls.Length;i++)
            {
                // Indexes are rechecked against the count, and the try block swallows any
                // exception while collecting.
                if(tenRandomBalls[i] < levelPath.listOfAllBallsInPath.Count)
                {
                    ballsForAnimation.Add(levelPath.listOfAllBallsInPath[tenRandomBalls[i]]);
                }
            }
		}
		catch
		{
            
		}

        // No coroutine starts when nothing was picked; with exactly two balls GetTenRndBalls
        // returns an empty array.
        if (ballsForAnimation.Count != 0)
        {
            instance.StartCoroutine(instance.GemBallEffect(levelPath.pathHole.transform.position, ballsForAnimation));
        }
	}

    public static void FireworksBallDestroy (LevelPath levelPath, Ball ball)
    {
        if (levelPath.listOfAllBallsInPath.Count <= 1)
        {
            return;
        }

        // Five picks instead of ten, and the particles start at the firework ball rather than the
        // hole.
        int[] tenRandomBalls = GetTenRndBalls(levelPath.listOfAllBallsInPath.Count, 5);
        List<Ball> ballsForAnimation = new List<Ball>();

        try
        {

            for (int i = 0; i < tenRandomBalls.Length; i++)
            {
                if (tenRandomBalls[i] < levelPath.listOfAllBallsInPath.Count)
                {
                    ballsForAnimation.Add(levelPath.listOfAllBallsInPath[tenRandomBalls[i]]);
                }
            }
        }
        catch
        {

        }

        if (ballsForAnimation.Count != 0)
        {
            instance.StartCoroutine(instance.FireworkBallEffect(ball.transform.position, ballsForAnimation));
        }
    }

	/// <summary>
	/// Explodes at the path's hole, then flies lava particles to every frozen ball, snow balls not
	/// included; on arrival each surviving frozen ball loses one level.
	/// </summary>
	public static void LavaBallMelt(LevelPath levelPath)
	{
		//Instantinate lava
		GameObject lavaestory = Instantiate (TextureResources.instance.lavaExplosionEffectParticle);
		lavaestory.transform.SetParent (levelPath.pathHole.transform);
		lavaestory.transform.localPosition = new Vector3 (0, 0, -2);
		Destroy (lavaestory, 1.5f);

		List<Ball> ballsWithFrosen = new List<Ball> ();
		foreach (Ball ball in levelPath.listOfAllBallsInPath) 
		{
			if (ball.specialBallType.Equals (GameSettings.specialBallTypeFrozen)) 
			{
				ballsWithFrosen.Add (ball);
			}
		}
           
		instance.StartCoroutine (instance.LavaBallEffect(levelPath.pathHole.transform.position, ballsWithFrosen));
	}

	/// <summary>
	/// Targets gummy balls whose sprite is the gummy sprite and that are not yet marked; marking
	/// them keeps a second call from sending another particle to the same ball. Each particle lerps
	/// from the hole to its ball over a random 0.45 to 0.8 seconds, with its particle root turned
	/// to a random angle.
	/// </summary>
	public static void GummyBallRemover(LevelPath levelPath)
	{
		GameObject gummyDestroyerHoleFx = Instantiate (TextureResources.instance.gummyDestroyerHoleFX);
		gummyDestroyerHoleFx.transform.localPosition = levelPath.pathHole.transform.position;
		Destroy (gummyDestroyerHoleFx, 2);

		List<Ball> ballsWithGummies = new List<Ball> ();
		foreach (Ball ball in levelPath.listOfAllBallsInPath) 
		{
			if (ball.specialBallType.Equals (GameSettings.specialBallTypeGummy)) 
			{
				if (ball.ballSpecialSprite.GetComponent<SpriteRenderer> ().sprite == TextureResources.instance.GetSpriteByBallType (GameSettings.specialBallTypeGummy) && !ball.isMarked) 
				{
					ball.isMarked = true;
					ballsWithGummies.Add (ball);
				}
			}
		}

		for (int i = 0; i < ballsWithGummies.Count; i++) 
		{
			GameObject gummyEff = Instantiate (TextureResources.instance.gummyDestroyerFxParticle);
			gummyEff.transform.localPosition = levelPath.pathHole.transform.position;
			gummyEff.name = "GDFP "+i;
			WItemLerper lerper = gummyEff.GetComponent<WItemLerper> ();

			lerper.endPosition = ballsWithGummies [i].gameObject;
			lerper.endIsMoving = true;
			lerper.lerpScale = false;
            lerper._time = Random.Range(0.45f, 0.8f);

			GummyDestroyerParticlesPrefab gdpp = gummyEff.GetComponent<GummyDestroyerParticlesPrefab> ();
			gdpp.index = i;
			gdpp.ballToClean = ballsWithGummies [i];
            gdpp.particleRoot.gameObject.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
			lerper.ItemLerp ();
		}

		Main.instance.tutorialManager.ActivateConditionGemBallInHole ();
	}

   
	/// <summary>
	/// Flies one particle per ball from the hole, following the ball's current position each frame.
	/// t grows by raw deltaTime until it passes 1.5, and Vector3.Lerp clamps t to 1, so the
	/// particles reach their balls after about one second and hold there for the last half second;
	/// then they stop and surviving balls lose their gummy coating.
	/// </summary>
	IEnumerator GummyDestroyEffect (Vector3 holePositon, List<Ball> ballsToDestroy)
	{
		List<Ball> listBallsToDestroy = new List<Ball> ();
		Vector3 fromVector = new Vector3 (holePositon.x, holePositon.y, -3);
		GameObject [] particles = new GameObject[ballsToDestroy.Count];

		for (int i = 0; i < ballsToDestroy.Count; i++) {
			particles [i] = Instantiate (TextureResources.instance.gummyDestroyerFxParticle);
            particles [i].name = "GDFP " + i;
		}

		float rate = (float)10 / (float)3;
		float t = 0;
        while (t <= 1.5f) 
        {
            try
            {
                for (int i = 0; i < ballsToDestroy.Count; i++)
                {
                    if (i < ballsToDestroy.Count)
                    {
                        Vector3 toVectorPosition = new Vector3(ballsToDestroy[i].transform.position.x, ballsToDestroy[i].transform.position.y, -3);
                        if (ballsToDestroy[i] != null || particles[i].transform.position == toVectorPosition)                                     //trailwork
                        {
                            particles[i].transform.position = Vector3.Lerp(fromVector, toVectorPosition, t);   //trail werw
                        }
                        else
                        {
                            if (particles[i].gameObject != null)
                            {
                                Destroy(particles[i], 0f);
                            }
                        }
                    }
                    else
                    {
                        if (particles[i].gameObject != null)
                        {
                            Destroy(particles[i], 0f);
                        }
                    }
                }
            }
            catch
            { 
            }

			t += Time.deltaTime;
			yield return null;
		}

		for (int i = 0; i < particles.Length; i++) {
			if (particles [i] != null) {
				particles[i].GetComponent<ParticleSystem>().Stop ();
				Destroy (particles [i], 1f);//All its children will also be destroyed, including the particle emitter and the renderer.
			}
		}

		for (int i = 0; i < ballsToDestroy.Count; i++) {
			if (i < ballsToDestroy.Count && ballsToDestroy[i] != null) {
				listBallsToDestroy.Add (ballsToDestroy [i]);
			}
		}
			
		DoGummyDestoy (listBallsToDestroy);
		Main.instance.tutorialManager.ActivateConditionGemBallInHole ();
	}

	/// <summary>
	/// Same flight as GummyDestroyEffect with lava particles: a rate of 10/3 makes t reach 1 in
	/// about 0.3 seconds. On arrival child 0 of each particle is hidden, child 1's particle system
	/// stops, and surviving frozen balls each lose one level.
	/// </summary>
	IEnumerator LavaBallEffect (Vector3 holePositon, List<Ball> ballsToDestroy)
	{
		List<Ball> listBallsToDestroy = new List<Ball> ();
		Vector3 fromVector = new Vector3 (holePositon.x, holePositon.y, -3);
		int ballCount = ballsToDestroy.Count;
		GameObject [] particles = new GameObject[ballCount];

		for (int i = 0; i < ballCount; i++) {
			particles [i] = Instantiate (TextureResources.instance.lavaFlyEffectParticle);
		}

		float rate = (float)10 / (float)3;
		float t = 0;
		while (t <= 1) {
		    try 
		    {
		        for (int i = 0; i < ballCount; i++)
		        {
                    if (i < ballsToDestroy.Count)
		            {
                        Vector3 toVectorPosition = new Vector3(ballsToDestroy[i].transform.position.x, ballsToDestroy[i].transform.position.y, -3);
                        if (ballsToDestroy[i] != null || particles[i].transform.position == toVectorPosition) //trailwork
                        {
                            particles[i].transform.position = Vector3.Lerp(fromVector, toVectorPosition, t); //trail werw
                        }
                        else
				        {
                            if (particles[i].gameObject != null)
                            {
                                Destroy(particles[i], 0f);
                            }
				        }
		            }
                    else
                    {
                        if (particles[i].gameObject != null)
                        {
                            Destroy(particles[i], 0f);
                        }
                    }

		        }
		    }
		    catch
		    {
		        
		    }

		    t += Time.deltaTime * rate;
			yield return null;
		}

		for (int i = 0; i < particles.Length; i++) {
			if (particles [i] != null) {
                particles [i].transform.GetChild(0).gameObject.SetActive(false);
                particles[i].transform.GetChild(1).GetComponent<ParticleSystem>().Stop ();
				Destroy (particles [i], 1f);//All its children will also be destroyed, including the particle emitter and the renderer.
			}
        }

		for (int i = 0; i < ballsToDestroy.Count; i++) {
			if (i < ballsToDestroy.Count && ballsToDestroy[i] != null) {
				listBallsToDestroy.Add (ballsToDestroy [i]);
			}
		}

		DoLavaBallsMelt (listBallsToDestroy);
		Main.instance.tutorialManager.ActivateConditionGemBallInHole ();
	}

	/// <summary>
	/// Gem flight from the hole (z -6) to each ball (z -3); a rate of 2.5 takes about 0.4 seconds.
	/// Particles with at least three children switch to their burst children on arrival, surviving
	/// balls are destroyed through DoGemBallsExplode, and the tutorial condition is raised 0.8
	/// seconds later.
	/// </summary>
	IEnumerator GemBallEffect (Vector3 holePositon, List<Ball> ballsToDestroy)
	{
		List<Ball> listBallsToDestroy = new List<Ball> ();
		Vector3 fromVector = new Vector3 (holePositon.x, holePositon.y, -6);
		int ballCount = ballsToDestroy.Count;
		GameObject [] particles = new GameObject[ballCount];

		for (int i = 0; i < ballCount; i++) {
			particles [i] = Instantiate (TextureResources.instance.gemFlyEffectParticle);
		}

		float rate = 2.5f;
		float t = 0;
		while (t <= 1) 
		{
            try
            {
                for (int i = 0; i < ballCount; i++)
                {
                    if (i < ballsToDestroy.Count)
                    {
                        if (ballsToDestroy[i] != null)
                        {
                            particles[i].transform.position = Vector3.Lerp(
                                fromVector,
                                new Vector3(ballsToDestroy[i].transform.position.x, ballsToDestroy[i].transform.position.y, -3),
                                t
                            );
                        }
                        else
                        {
                            if (particles[i].gameObject != null)
                            {
                                Destroy(particles[i], 0f);
                            }
                        }
                    }
                    else
                    {
                        if (particles[i].gameObject != null)
                        {
                            Destroy(particles[i], 0f);
                        }
                    }

                }
            }
            catch
            {

            }

            t += Time.deltaTime * rate;
			yield return null;
		}

		for (int i = 0; i < particles.Length; i++) {
			if (particles [i] != null) {
                if (particles [i].transform.childCount >= 3) {
					particles [i].GetComponent<SpriteRenderer> ().enabled = false;
					particles [i].transform.GetChild (0).GetComponent<ParticleSystem>().Stop ();
					particles [i].transform.GetChild (1).gameObject.SetActive (true);
					particles [i].transform.GetChild (2).gameObject.SetActive (true);
				}
				Destroy (particles [i], 1f);//All its children will also be destroyed, including the particle emitter and the renderer.
			}
		}

		for (int i = 0; i < ballsToDestroy.Count; i++) 
		{
			if (i < ballsToDestroy.Count && ballsToDestroy [i] != null)
			{
				try
				{
					listBallsToDestroy.Add (ballsToDestroy [i]);
				}
				catch
				{
					
				}
			}
		}
        
        try
        {
            DoGemBallsExplode(listBallsToDestroy);
        }catch
        {
            
        }
        		
		yield return new WaitForSeconds (0.8f);
		Main.instance.tutorialManager.ActivateConditionGemBallInHole ();
    }

    /// <summary>
    /// Firework flight like GemBallEffect, starting at the firework ball; on arrival child 1 is
    /// activated in front of the particle (z -2), which lives 1.2 more seconds.
    /// </summary>
    IEnumerator FireworkBallEffect(Vector3 holePositon, List<Ball> ballsToDestroy)
	{
		List<Ball> listBallsToDestroy = new List<Ball> ();
		Vector3 fromVector = new Vector3 (holePositon.x, holePositon.y, -6);
		int ballCount = ballsToDestroy.Count;
		GameObject [] particles = new GameObject[ballCount];

		for (int i = 0; i < ballCount; i++) {
			particles [i] = Instantiate (TextureResources.instance.fireworkFlyEffectParticle);
		}

		float rate = 2.5f;
		float t = 0;
		while (t <= 1) 
		{
			try
			{
				for (int i = 0; i < ballCount; i++)
				{
					if (i < ballsToDestroy.Count)
					{
						if (ballsToDestroy[i] != null)
						{
							particles[i].transform.position = Vector3.Lerp(
								fromVector,
								new Vector3(ballsToDestroy[i].transform.position.x, ballsToDestroy[i].transform.position.y, -3),
								t
							);
						}
						else
						{
							if (particles[i].gameObject != null)
							{
								Destroy(particles[i], 0f);
							}
						}
					}
					else
					{
						if (particles[i].gameObject != null)
						{
							Destroy(particles[i], 0f);
						}
					}

				}
			}
			catch
			{

			}

			t += Time.deltaTime * rate;
			yield return null;
		}

		for (int i = 0; i < particles.Length; i++) {
			if (particles [i] != null) {
				particles [i].transform.GetChild (0).GetComponent<ParticleSystem>().Stop ();
                var prefab = particles[i].transform.GetChild(1).gameObject;
                prefab.SetActive(true);
                prefab.transform.localPosition = new Vector3(0, 0, -2);
				Destroy (particles [i], 1.2f);//All its children will also be destroyed, including the particle emitter and the renderer.
			}
		}

		for (int i = 0; i < ballsToDestroy.Count; i++) 
		{
			if (i < ballsToDestroy.Count && ballsToDestroy [i] != null)
			{
				try
				{
					listBallsToDestroy.Add (ballsToDestroy [i]);
				}
				catch
				{
				}
			}
		}

		try
		{
			DoGemBallsExplode(listBallsToDestroy);
		}catch
		{

		}

		yield return new WaitForSeconds (0.8f);
		Main.instance.tutorialManager.ActivateConditionFireworkBallDestroyed ();
	}

	/// <summary>
	/// Returns indexes in 0 to maxBalls-1, since Random.Range excludes the int upper bound, and
	/// rejects repeats of earlier picks. Short chains shrink the count: under 11 balls it becomes
	/// (maxBalls - 1) / 2, so 7 balls give 3 picks and 2 balls give none.
	/// </summary>
	public static int[] GetTenRndBalls(int maxBalls, int rndCountToReturn = 10)
	{
		//loop count
		int loopCounter = 0;													//postas biojack loopovmicetn brojacicua
		int [] indexesOfRndBalls = new int[]{};									//niz u kome se splatravcuvaju random indexi loptica
		int tempIndexOfBall=0;                                                  //index loptice
		int counter = 0;
		bool valueWasSet = false;
        if(maxBalls < 11)
        {
            rndCountToReturn = (maxBalls - 1) / 2;
        }
		indexesOfRndBalls = new int[rndCountToReturn];                          //izdvoj niz za clanove
		for(int i=0;i<indexesOfRndBalls.Length;i++)
		{
			valueWasSet = false;
			counter++;
			tempIndexOfBall = Random.Range(0, maxBalls);                      //pomocna random loptici loptica
			// loopCounter is shared by every slot and never reset, so the whole call makes at most
			// maxBalls passes of this loop; a slot never given a value keeps 0.
			while (!valueWasSet && loopCounter < maxBalls)                          //ukoliko u nizu nema loptice sa istim indexom
			{
				loopCounter++;
				for (int j = 0; j < counter; j++) 
				{
					if (indexesOfRndBalls [j] == tempIndexOfBall)
					{
						valueWasSet = true;
						break;
					}
				}
				if (!valueWasSet) {
					indexesOfRndBalls [i] = tempIndexOfBall;
					valueWasSet = true;
				} else {
					tempIndexOfBall = Random.Range (0, maxBalls);
					valueWasSet = false;
				}

			}
		}

		return indexesOfRndBalls;
	}

	/// <summary>
	/// Only balls that still carry gummy when the effect lands lose it.
	/// </summary>
	public static void DoGummyDestoy(List<Ball> selectedBalls)
	{
		foreach (Ball ball in selectedBalls) 
		{
			if (ball.specialBallType.Equals (GameSettings.specialBallTypeGummy)) 
			{
				DestroyGummyFromBall (ball);
			} 
		}
	}

	/// <summary>
	/// Only balls still frozen when the lava arrives lose a level; snow balls are not touched.
	/// </summary>
	public static void DoLavaBallsMelt(List<Ball> selectedBalls)
	{
		//gde je smanji ti frosen
		foreach (Ball ball in selectedBalls) 
		{
			if (ball.specialBallType.Equals (GameSettings.specialBallTypeFrozen)) 
			{
				DecreaseFrozenCounter (ball);
			} 
		}
	}

	/// <summary>
	/// Indexes are looked up in the first ball's path, so the list must hold balls of one path.
	/// Special balls spend a hit instead of being destroyed and indestructible balls are left; the
	/// rest go to CheckGapMeargingBalls.
	/// </summary>
	public static void DoGemBallsExplode(List<Ball> selectedBalls)
	{
		if (selectedBalls.Count == 0)
			return;
		
		//uzmi level path
		LevelPath levelPath = selectedBalls[0].pathLevel;

		//izdvoj index
		List<int> selectedBallsIndexes = new List<int>();

		for (int i = 0; i < selectedBalls.Count; i++) 
		{
			if (i < selectedBalls.Count) 
			{
				//ispitaj special ball i ukoliko neje eksplodira
				if (IsSpecialBall(selectedBalls [i])) 
				{
					continue;
				}
					
				if (!GameSettings.typesOfBallsIndestructible.Contains (selectedBalls [i].ballType)) 
				{
					selectedBallsIndexes.Add (levelPath.listOfAllBallsInPath.IndexOf (selectedBalls [i]));
				}
			}
		}


		if (selectedBallsIndexes.Count != 0) 
		{
            CheckGapMeargingBalls(levelPath, selectedBallsIndexes, true, GameSettings.regularParticleType);                     //unisti loptice u pathu
		}
	}

	//kreiraj power up ball
	public static void CreatePowerUpBall(string ballType, int comboCounter, Vector3 comboPosition)
	{
		// Turns the shooter's loaded ball into a power-up chosen by combo size and colour, plays
		// the glow and flies a combo particle from comboPosition to the shooter. Combo 2: green or
		// yellow give the colourful ball, purple or red the bomb, others the colour bomb. Combo 3
		// and every other value share one mapping: red or yellow give a cloud, green or orange a
		// fireball, others a replacer.
		Shooter.instance.TriggerAnimationGlow ();                                           //pokreni animaciju iza shootera

		instance.StartCoroutine (instance.FlyComboEffect (comboPosition));

		switch (comboCounter)                                                               //ukljuci ispravan efekat u odnosu sa combo countero
		{
		case 2:
			if (ballType == GameSettings.ballTypeGreen || ballType == GameSettings.ballTypeYellow) {
                CreateColorfulWokaPowerUp();
				// The created power-up type is counted as destroyed with isException false, and
				// the order HUD is refreshed.
				UpdateBallsCounter (new string[]{ GameSettings.ballTypeColor }, false);
			} else if (ballType == GameSettings.ballTypePurple || ballType == GameSettings.ballTypeRed) {
                CreateBombWokaPowerUp();
                UpdateBallsCounter(new string[] { GameSettings.ballTypeBomb }, false);
			} else {
                CreateColorBombWokaPowerUp();
                UpdateBallsCounter(new string[] { GameSettings.ballTypeColorbomb }, false);
           	}
			break;
		case 3:
			if (ballType == GameSettings.ballTypeRed || ballType == GameSettings.ballTypeYellow) {
				CreateColorCloudWokaPowerUp ();
				UpdateBallsCounter (new string[] { GameSettings.ballTypeRedCloud }, false);
			} else if (ballType == GameSettings.ballTypeGreen || ballType == GameSettings.ballTypeOrange) {
                CreateFireBallWokaPowerUp();
                UpdateBallsCounter(new string[] { GameSettings.ballTypeFireball }, false);
            } else {
                CreateColorReplacerWokaPowerUp();
				UpdateBallsCounter (new string[] { GameSettings.ballTypePurpleReplacer }, false);
            }
			break;
		default:
			if (ballType == GameSettings.ballTypeRed || ballType == GameSettings.ballTypeYellow) {
				CreateColorCloudWokaPowerUp ();
				UpdateBallsCounter (new string[] { GameSettings.ballTypeRedCloud }, false);
			} else if (ballType == GameSettings.ballTypeGreen || ballType == GameSettings.ballTypeOrange) {
				CreateFireBallWokaPowerUp ();
				UpdateBallsCounter (new string[] { GameSettings.ballTypeFireball }, false);
			} else {
				CreateColorReplacerWokaPowerUp ();
				UpdateBallsCounter (new string[] { GameSettings.ballTypePurpleReplacer }, false);
			}
			break;
		}
        SingletoneAchievements.gsInstance.TriggerCreateMegaWokaPowerUpAch();
    }

    public static void CreateColorfulWokaPowerUp()                      //colorfull ball
    {
        Shooter.instance.ReplaceCurentBallToShootToPowerUp(GameSettings.ballTypeColor);
    }

    public static void CreateColorBombWokaPowerUp()                     // color bomb
    {
        Shooter.instance.ReplaceCurentBallToShootToPowerUp(GameSettings.ballTypeColorbomb);
    }

    public static void CreateColorCloudWokaPowerUp()					// color cloud ball
    {
		// Keeps the colour of the loaded ball: an existing cloud suffix (last 6 characters) or
		// replacer suffix (last 9) is stripped, colourless power-up and booster types fall back to
		// red, and a plain colour stays as it is before the cloud suffix is appended.
		string actualType = Shooter.instance.typeBallToShoot;

		if (actualType.EndsWith(GameSettings.ballTypeCloud)) {
			actualType = actualType.Remove (actualType.Length - 6, 6);
		} else if (actualType.EndsWith(GameSettings.ballTypeReplacer)) {
			actualType = actualType.Remove (actualType.Length - 9, 9);
		} else if (actualType == GameSettings.ballTypeColor) {
			actualType = GameSettings.ballTypeRed;
		} else if (actualType == GameSettings.ballTypeColorbomb) {
			actualType = GameSettings.ballTypeRed;
		} else if (actualType == GameSettings.ballTypeFireball) {
			actualType = GameSettings.ballTypeRed;
		} else if (actualType == GameSettings.ballTypeBomb) {
			actualType = GameSettings.ballTypeRed;
		} else if (actualType == GameSettings.ballTypeBoosterLight) {
			actualType = GameSettings.ballTypeRed;
		} else if (actualType == GameSettings.ballTypeBoosterCanon) {
			actualType = GameSettings.ballTypeRed;
		}
		Shooter.instance.ReplaceCurentBallToShootToPowerUp(actualType+ GameSettings.ballTypeCloud);
		Main.instance.tutorialManager.ActivateConditionMegaWokaColorCloud ();
    }

    public static void CreateFireBallWokaPowerUp()                      // fire ball
    {
        Shooter.instance.ReplaceCurentBallToShootToPowerUp(GameSettings.ballTypeFireball);
		Main.instance.tutorialManager.ActivateConditionFireBallCreated ();
    }

 	public static void CreateColorReplacerWokaPowerUp()					// color replacer ball
	{
		// Same colour rule as CreateColorCloudWokaPowerUp, ending with the replacer suffix and
		// without a tutorial trigger.
		string actualType = Shooter.instance.typeBallToShoot;

		if (actualType.EndsWith (GameSettings.ballTypeCloud)) {
			actualType = actualType.Remove (actualType.Length - 6, 6);
		} else if (actualType.EndsWith (GameSettings.ballTypeReplacer)) {
			actualType = actualType.Remove (actualType.Length - 9, 9);
		} else if (actualType == GameSettings.ballTypeColor) {
			actualType = GameSettings.ballTypeRed;
		} else if (actualType == GameSettings.ballTypeColorbomb) {
			actualType = GameSettings.ballTypeRed;
		} else if (actualType == GameSettings.ballTypeFireball) {
			actualType = GameSettings.ballTypeRed;
		} else if (actualType == GameSettings.ballTypeBomb) {
			actualType = GameSettings.ballTypeRed;
		} else if (actualType == GameSettings.ballTypeBoosterLight) {
			actualType = GameSettings.ballTypeRed;
		} else if (actualType == GameSettings.ballTypeBoosterCanon) {
			actualType = GameSettings.ballTypeRed;
		}
		Shooter.instance.ReplaceCurentBallToShootToPowerUp(actualType+ GameSettings.ballTypeReplacer);
	}

    public static void CreateBombWokaPowerUp()                          // bomb
    {
        Shooter.instance.ReplaceCurentBallToShootToPowerUp(GameSettings.ballTypeBomb);
    }

    //////////////////////////////////////////////////
    /// POWER BALL 
    //////////////////////////////////////////////////
    public static void DoBombBallPowerUp(Ball bombBall)                                         // bply uslovi
    {
        // Collects the bomb ball and up to three touching neighbours on each side. A special
        // neighbour takes a hit and is skipped while the walk carries on past it, indestructible
        // ones are left, and the first non-touching pair ends that side. Example: bomb at 10 in a
        // fully touching chain of plain balls gives 10, 11, 12, 13, 9, 8, 7.
        int indexOfBall = bombBall.pathLevel.listOfAllBallsInPath.IndexOf(bombBall);
        Vector3 comboPosition = bombBall.transform.position;

        LevelPath levelPath = bombBall.pathLevel;

        List<int> ballsToDestry = new List<int>();


        ballsToDestry.Add(indexOfBall);

        for (int i = 0; i < 3; i++)
        {
            // The bound Count - 1 guarantees that index + i + 1 exists.
            if (indexOfBall + i < levelPath.listOfAllBallsInPath.Count - 1)
            {
                if (Mathf.Abs(levelPath.listOfAllBallsInPath[indexOfBall + i].positionInPath - levelPath.listOfAllBallsInPath[indexOfBall + i + 1].positionInPath) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath)+MetaData.speedOfBallInPath)
                { 
                    
                    //proveri da li je specijalana loptica
                    if (IsSpecialBall(levelPath.listOfAllBallsInPath[indexOfBall + i+1]))
                    {
                        continue;
                    }

                    if (!GameSettings.typesOfBallsIndestructible.Contains (levelPath.listOfAllBallsInPath [indexOfBall + i + 1].ballType)) 
					{
						ballsToDestry.Add (indexOfBall + i + 1);
					}
                }
                else
                {
                    break;
                }
            }
        }

        for (int i = 0; i < 3; i++)
        {
            // Greater than 0 guarantees that index - i - 1 exists, so the front side stops at
            // index 0.
            if (indexOfBall - i > 0)
            {
                if (Mathf.Abs(levelPath.listOfAllBallsInPath[indexOfBall - i].positionInPath - levelPath.listOfAllBallsInPath[indexOfBall - i - 1].positionInPath) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath)+MetaData.speedOfBallInPath)
                {
                    //proveri da li je specijalana loptica
                    if (IsSpecialBall(levelPath.listOfAllBallsInPath[indexOfBall - i - 1]))
                    {
                        continue;
                    }

                    if (!GameSettings.typesOfBallsIndestructible.Contains (levelPath.listOfAllBallsInPath [indexOfBall - i - 1].ballType)) 
					{
						ballsToDestry.Add (indexOfBall - i - 1);
					}
                }
                else
                {
                    break;
                }
            }
        }

        if (ballsToDestry.Count != 0) 
		{
			// The red type only sets the colour of the strike label.
			CheckGapMeargingBalls (levelPath, ballsToDestry, true, GameSettings.bombParticleType);
			CheckStrikeBonus (GameSettings.ballTypeRed, comboPosition);
        }

		// The camera shake runs even when nothing was destroyed.
		instance.StartCoroutine (instance.ShakeCamera());
    }

	public static void DoColorBombBallPowerUp(Ball hittedBall)
	{
        // Destroys every ball of one type across all paths. The type comes from the hit ball; if
        // that is indestructible, a skull or a firework, the touching ball in front (index - 1)
        // lends its type, or else the touching ball behind. If neither touches, the type stays
        // excluded and nothing is destroyed, though the strike bonus still runs.
        LevelPath levelPath = hittedBall.pathLevel;                                      //uzmi level path za bombu
        int indexOfBall = levelPath.listOfAllBallsInPath.IndexOf(hittedBall);       //uzmi index bombe
        Vector3 comboPosition = hittedBall.transform.position;   
        string ballTypeToDestry = levelPath.listOfAllBallsInPath[indexOfBall].ballType;   //uzmi koji su type loptica destroy

        //ukoliko je color ball izsmena 
        if (GameSettings.typesOfBallsIndestructible.Contains (ballTypeToDestry) || ballTypeToDestry == GameSettings.ballTypeSkull || ballTypeToDestry == GameSettings.ballTypeFirework)
        {
            if (indexOfBall - 1 > -1 && Mathf.Abs(levelPath.listOfAllBallsInPath[indexOfBall].positionInPath - levelPath.listOfAllBallsInPath[indexOfBall - 1].positionInPath) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath)            //uzmi color type od prethodne loptice
            {
				ballTypeToDestry = levelPath.listOfAllBallsInPath [indexOfBall - 1].ballType;
            }
            else if (indexOfBall + 1 < levelPath.listOfAllBallsInPath.Count && Mathf.Abs(levelPath.listOfAllBallsInPath[indexOfBall + 1].positionInPath - levelPath.listOfAllBallsInPath[indexOfBall].positionInPath) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath)    //uzmi color type od naredne loptice
            {
				ballTypeToDestry = levelPath.listOfAllBallsInPath [indexOfBall + 1].ballType;
            }
        }
			
		// Each path gets its own index list and its own destroy call; special balls of the type
		// take a hit instead.
		for (int k = 0; k < Main.instance.pathsInLevel.Length; k++) 
		{
			List<int> ballsToDestry = new List<int> ();									//napravi loptice za desctroy 
			for (int i = 0; i < Main.instance.pathsInLevel[k].listOfAllBallsInPath.Count; i++) 
			{
				Ball ball = Main.instance.pathsInLevel [k].listOfAllBallsInPath [i];
				if (ballTypeToDestry == ball.ballType && 
                    !GameSettings.typesOfBallsIndestructible.Contains (ball.ballType) &&
                    ball.ballType != GameSettings.ballTypeSkull && ball.ballType != GameSettings.ballTypeFirework) 
				{//uzmi typve loptivi 
                    //proveri da li je specijalana loptica
                    if (IsSpecialBall(ball))
                    {
                        continue;
                    }
                    ballsToDestry.Add (Main.instance.pathsInLevel[k].listOfAllBallsInPath.IndexOf (ball));									//add loptica na destroy
				}
			}
					
			if (ballsToDestry.Count != 0) 
			{
				CheckGapMeargingBalls (Main.instance.pathsInLevel[k], ballsToDestry, true, GameSettings.colorBombParticleType);	//destroy loptica
			}
		}

		CheckStrikeBonus (ballTypeToDestry, comboPosition);												//stratk bonus
	}

	public static void DoCloudBallPowerUp(Ball cloudBall, Ball hittedBall)
	{
        // Recolours every destructible, non-skull, non-firework ball within
        // radiusOfColorCloudPowerUp of the hit ball, in all paths, to the cloud's base colour, its
        // type minus the last 6 characters. Recolouring can make the two sides of a gap match, so
        // each path then runs the gap combo scan.
        string cloudBallType = cloudBall.ballType;                                      //uzmi tyo
		cloudBallType = cloudBallType.Remove (cloudBallType.Length - 6, 6);             //ocisti string od cloud 5
        Vector3 comboPosition = hittedBall.transform.position;                          //uzmi poslednju poziciju

        for (int k = 0; k < Main.instance.pathsInLevel.Length; k++)
        {
            for (int i = 0; i < Main.instance.pathsInLevel[k].listOfAllBallsInPath.Count; i++)              //izmeni sve lop[tice koje se nalze u 2.5f
            {
                if(i != -1 && i != Main.instance.pathsInLevel[k].listOfAllBallsInPath.Count)
                {
                    if (Vector3.Distance(comboPosition, Main.instance.pathsInLevel[k].listOfAllBallsInPath[i].transform.position) <= GameSettings.radiusOfColorCloudPowerUp &&
                        !GameSettings.typesOfBallsIndestructible.Contains (Main.instance.pathsInLevel[k].listOfAllBallsInPath[i].ballType)
                        && Main.instance.pathsInLevel[k].listOfAllBallsInPath[i].ballType != GameSettings.ballTypeSkull
                        && Main.instance.pathsInLevel[k].listOfAllBallsInPath[i].ballType != GameSettings.ballTypeFirework)
                    {
                        Shooter.instance.SetSpritesTexturesTypeForBall(Main.instance.pathsInLevel[k].listOfAllBallsInPath[i], cloudBallType);          //ako je promeni
                    }
                }
            }

            //ntip je promenjen sada provri da li je popunio gapove
            List<string> listForGaps = CheckAllGaps(Main.instance.pathsInLevel[k]);
            
            if (listForGaps.Count != 0)
            {
                for (int i = 0; i < listForGaps.Count; i++)
                {
                    string[] indexes = listForGaps[i].Split(new char[] { '|' });

                    int indexOfFirstBall = System.Convert.ToInt32(indexes[0]);
                    int indexOfSecondBall = System.Convert.ToInt32(indexes[1]);

                    if (CheckCombo(Main.instance.pathsInLevel[k], indexOfFirstBall, indexOfSecondBall))
                    {
                        MoveSeparatedBallsToLeading(Main.instance.pathsInLevel[k], indexOfSecondBall);
                        break;
                    }
                }
            }
        }
        

        //crtaj krug
        GameObject circle = Instantiate (TextureResources.instance.cloudBallImpactParticle);
		circle.transform.position = new Vector3 (comboPosition.x , comboPosition.y, -5);
		// The ring particle takes its colour from the full cloud type and is removed after 1.8
		// seconds.
		circle.GetComponent<ParticleSystem> ().startColor = TextureResources.instance.GetCloudColor (cloudBall.ballType);
		Destroy (circle, 1.8f);
    }

	//replacer power up
	public static void DoReplacerBallPowerUp(Ball replacerBall, Ball hittedBall)
	{
		// Recolours every ball of the hit type, across all paths, to the replacer's colour, its
		// type minus the last 9 characters. The hit type uses the same neighbour fallback as the
		// colour bomb.
		LevelPath levelPath = hittedBall.pathLevel;                                     //uzmi level path
		int indexOfBall = levelPath.listOfAllBallsInPath.IndexOf(hittedBall);       //uzmi index pogodjene loptice
		string actualType = replacerBall.ballType;                                      //uzmi tyo
		actualType = actualType.Remove (actualType.Length - 9, 9);           //ocisti string od replacer
		string hittedBallType = hittedBall.ballType;   									//uzmi koji su type loptica destroy

		//ukoliko je color ball izsmena 
		if (GameSettings.typesOfBallsIndestructible.Contains (hittedBallType) || 
			hittedBallType == GameSettings.ballTypeSkull || 
			hittedBallType == GameSettings.ballTypeFirework) 
		{
			if (indexOfBall - 1 > -1 && Mathf.Abs(levelPath.listOfAllBallsInPath[indexOfBall].positionInPath - levelPath.listOfAllBallsInPath[indexOfBall - 1].positionInPath) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath)            //uzmi color type od prethodne loptice
			{
				hittedBallType = levelPath.listOfAllBallsInPath [indexOfBall - 1].ballType;
			}
			else if (indexOfBall + 1 < levelPath.listOfAllBallsInPath.Count && Mathf.Abs(levelPath.listOfAllBallsInPath[indexOfBall + 1].positionInPath - levelPath.listOfAllBallsInPath[indexOfBall].positionInPath) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath)    //uzmi color type od naredne loptice
			{
				hittedBallType = levelPath.listOfAllBallsInPath [indexOfBall + 1].ballType;
			}
		}
				
		// When the hit type already equals the new colour the swap would change nothing, so the
		// first destructible ball of another type found path by path supplies the target. Example:
		// a red replacer hitting red, with a blue ball first in the scan, turns every blue ball
		// red.
		if (actualType == hittedBallType) 
		{
			bool triggerHittedballType = false;

			for (int h = 0; h < Main.instance.pathsInLevel.Length; h++) {
				if (triggerHittedballType) {
					break;
				}
				//okoliko je new BallToShooter = oldHit
				for (int i = 0; i < Main.instance.pathsInLevel [h].listOfAllBallsInPath.Count; i++) {
					Ball ball = Main.instance.pathsInLevel [h].listOfAllBallsInPath [i];
					if (ball.ballType != actualType && !GameSettings.typesOfBallsIndestructible.Contains (ball.ballType)
						&& ball.ballType != GameSettings.ballTypeSkull
						&& ball.ballType != GameSettings.ballTypeFirework) {

						hittedBallType = ball.ballType;
						triggerHittedballType = true;
						break;
					}
				}
			}
		}
					
		for (int k = 0; k < Main.instance.pathsInLevel.Length; k++) {
			for (int i = 0; i < Main.instance.pathsInLevel [k].listOfAllBallsInPath.Count; i++) 
			{          
				if (i != -1 && i != Main.instance.pathsInLevel [k].listOfAllBallsInPath.Count) {
					Ball ball = Main.instance.pathsInLevel [k].listOfAllBallsInPath [i];
					if (ball.ballType == hittedBallType && 
						!GameSettings.typesOfBallsIndestructible.Contains (ball.ballType)
						&& ball.ballType != GameSettings.ballTypeSkull 
						&& ball.ballType != GameSettings.ballTypeFirework) 
					{
						// Each recoloured ball gets its own impact ring tinted by the new colour,
						// removed after 0.7 seconds.
						GameObject circle = Instantiate (TextureResources.instance.replacerImpactParticle);
						circle.transform.position = new Vector3 (ball.transform.position.x , ball.transform.position.y, -5);
						circle.GetComponent<ParticleSystem> ().startColor = TextureResources.instance.GetCloudColor (actualType);
						Destroy (circle, 0.7f);
						Shooter.instance.SetSpritesTexturesTypeForBall (
							ball, 
							actualType);          //ako je promeni
					}
				}
			}

			//ntip je promenjen sada provri da li je popunio gapove
			List<string> listForGaps = CheckAllGaps (Main.instance.pathsInLevel [k]);

			// Gap combos are rechecked per path after recolouring.
			if (listForGaps.Count != 0) {
				for (int i = 0; i < listForGaps.Count; i++) {
					string[] indexes = listForGaps [i].Split (new char[] { '|' });

					int indexOfFirstBall = System.Convert.ToInt32 (indexes [0]);
					int indexOfSecondBall = System.Convert.ToInt32 (indexes [1]);

					if (CheckCombo (Main.instance.pathsInLevel [k], indexOfFirstBall, indexOfSecondBall)) {
						MoveSeparatedBallsToLeading (Main.instance.pathsInLevel [k], indexOfSecondBall);
						break;
					}
				}
			}
		}
	}

	//fireboll power up
	public static void DoFireBallPowerUp(Ball fireBall, Ball hittedBall)
	{
		// Blasts every ball within radiusOfFireBallPowerUp of the hit ball in all paths. Frozen
		// balls lose two levels for 100 points; one still frozen keeps its place with an updated
		// sprite, while one that thaws (counter below 0) is destroyed in the same blast. Example:
		// frozen1 drops to -1 and is destroyed; frozen3 drops to 1 and stays.
		Vector3 comboPosition = hittedBall.transform.position;       

		for (int h = 0; h < Main.instance.pathsInLevel.Length; h++) {
			List<int> ballsToDestry = new List<int> ();									//napravi loptice za desctroy 
			for (int i = 0; i < Main.instance.pathsInLevel [h].listOfAllBallsInPath.Count; i++) {          
				if (i != -1 && i != Main.instance.pathsInLevel [h].listOfAllBallsInPath.Count) {
					if (Vector3.Distance (comboPosition, Main.instance.pathsInLevel [h].listOfAllBallsInPath [i].transform.position) <= GameSettings.radiusOfFireBallPowerUp) {

						if (Main.instance.pathsInLevel [h].listOfAllBallsInPath [i].specialBallType == GameSettings.specialBallTypeFrozen) {
							// Unlike DecreaseFrozenCounter there is no clamp to -1, so the counter
							// can end at -2; the special type is cleared either way.
							Main.instance.pathsInLevel [h].listOfAllBallsInPath [i].frozenCounter -= 2;
                            HUD.instance.IncreseScore(100, Main.instance.pathsInLevel[h].listOfAllBallsInPath[i].transform.position, string.Empty, new Color32(), string.Empty);

							if (Main.instance.pathsInLevel [h].listOfAllBallsInPath [i].frozenCounter < 0) {
								Main.instance.pathsInLevel [h].listOfAllBallsInPath [i].specialBallType = string.Empty;
								Main.instance.pathsInLevel [h].listOfAllBallsInPath [i].ballSpecialSprite.GetComponent<SpriteRenderer> ().sprite = null;
							} else {
								Main.instance.pathsInLevel [h].listOfAllBallsInPath [i].ballSpecialSprite.GetComponent<SpriteRenderer> ().sprite = TextureResources.instance.GetSpriteByBallType ("frozen" + Main.instance.pathsInLevel [h].listOfAllBallsInPath [i].frozenCounter.ToString ());
								continue;
							}
						}

						if(!GameSettings.typesOfBallsIndestructible.Contains (Main.instance.pathsInLevel[h].listOfAllBallsInPath[i].ballType))
						{                                                 //uzmi typve loptivi 
							ballsToDestry.Add (Main.instance.pathsInLevel [h].listOfAllBallsInPath.IndexOf (Main.instance.pathsInLevel [h].listOfAllBallsInPath [i]));
						}
					}
				}
			}
			if (ballsToDestry.Count != 0) {
				CheckGapMeargingBalls (Main.instance.pathsInLevel [h], ballsToDestry, true, GameSettings.fireBombParticleType);	//destroy loptica
			}
		}
			
		DoFireBombParticles(comboPosition);
		CheckStrikeBonus (GameSettings.ballTypeRed, comboPosition);												//stratk bonus
	}
        
	//////////////////////////////////////////
	/// POWER UPS BALLS EF METHODS
	//////////////////////////////////////////

	public static void DoReverseBallPowerUp()
	{
		SingletoneFXManager.instance.PlaySoundFX (GameSettings.soundReverse);
		Main.instance.startReversePower = true;
	}
		
	public static void DoSlowBallPowerUp()
	{
		SingletoneFXManager.instance.PlaySoundFX (GameSettings.soundSlow);
		Main.instance.startSlowPower = true;
	}

	public static void DoStopBallPowerUp()
	{
		SingletoneFXManager.instance.PlaySoundFX (GameSettings.soundStop);
		Main.instance.startStopPower = true;
	}

	public static void DoSpeedyBallPowerUp()
	{
		SingletoneFXManager.instance.PlaySoundFX (GameSettings.soundSpeedy);
		Main.instance.startSpeedyPower = true;
	}

	public static void DoTimeBallPower()
	{
		HUD.instance.tempTimeInLevel += 5;
	}
    
    // Booster
	public static void CreateBooster1Lighter()
	{
        // Every booster start calls AddScore with 20 as the ball count, so the combo bonus of the
        // moment is added too; the coroutine then waits for the shooter.
        AddScore(20, new Vector3());
		instance.StartCoroutine (instance.DoCreateBooster1Lighter());
	}

	IEnumerator DoCreateBooster1Lighter()
	{
		// Polls once per frame until IsShootingConditionFlyingBall is true, then pauses the game
		// with gameIsStarted false and loads the lightning booster ball.
		while(!Shooter.instance.IsShootingConditionFlyingBall()){ yield return null;}
		Main.instance.gameIsStarted = false;
		Shooter.instance.ReplaceCurentBallToShootToPowerUp(GameSettings.ballTypeBoosterLight);                  //daj color na lightning
		Shooter.instance.boosterToShootActive = true;
	}
			
	public static void CreateBooster2Cannon()
	{
		AddScore (20, new Vector3());
		instance.StartCoroutine (instance.DoCreateBooster2Cannon());
	}

	IEnumerator DoCreateBooster2Cannon()
	{
		while(!Shooter.instance.IsShootingConditionFlyingBall()){ yield return null;}
		Main.instance.gameIsStarted = false;

		Shooter.instance.ReplaceCurentBallToShootToPowerUp(GameSettings.ballTypeBoosterCanon);                  
		Shooter.instance.boosterToShootActive = true;
	}

	public static void CreateBooster3Twister()
	{
		AddScore (20, new Vector3());
		//kreira tornado power up
		instance.StartCoroutine (instance.DoBooster3TwisterAnimation());
	}

	public static void CreateBooster4Smasher()
	{
		AddScore (20, new Vector3());
		instance.StartCoroutine (instance.DoBooster4SmasherAnimation());
	}

	public static void CreateBooster5Laser()
	{
		AddScore (20, new Vector3());
		instance.StartCoroutine (instance.DoCreateBooster5Laser());
	}

	IEnumerator DoCreateBooster5Laser()
	{
		// The laser waits the same way, then hides the shooter's balls, disables the shooter and
		// spawns the laser object under it; DelayLaserEff sets gameIsStarted back to true.
		while(!Shooter.instance.IsShootingConditionFlyingBall()){ yield return null;}
		Main.instance.gameIsStarted = false;
		Shooter.instance.booster5LaserInput = true;
		Shooter.instance.ballsRoot.gameObject.SetActive (false);
		Shooter.instance.DisableShooter ();
		GameObject tempLaser = Instantiate (TextureResources.instance.booster5Laser);
		tempLaser.transform.SetParent(Shooter.instance.transform);
	}

	public static void DoBooster1Lightning(LevelPath levelPath, List<int> ballsToDestry)
	{
		if (ballsToDestry.Count != 0) {
			// The label position is read before the destroy request, while the first index still
			// points at the intended ball.
			Vector3 labelPosition = levelPath.listOfAllBallsInPath [ballsToDestry [0]].transform.position;
			CheckGapMeargingBalls (levelPath, ballsToDestry, true, GameSettings.regularParticleType);
			CheckStrikeBonus (GameSettings.ballTypeBlue, labelPosition);
		}
	}

	public static void DoBooster2Cannon(Ball hittedBall)
	{
		LevelPath levelPath = hittedBall.pathLevel;                                      //uzmi level path
		int indexOfBall = levelPath.listOfAllBallsInPath.IndexOf(hittedBall);       //uzmi index pogodjene loptice
		List<int> ballsToDestry = new List<int>();

		// The target spends one hit if it is special, and it is destroyed only if destructible and
		// not frozen afterwards. Example: frozen0 drops to -1, clears and is destroyed by the same
		// shot; frozen1 only drops to 0.
		IsSpecialBall (levelPath.listOfAllBallsInPath [indexOfBall]);
		if (!GameSettings.typesOfBallsIndestructible.Contains (hittedBall.ballType) &&
		         levelPath.listOfAllBallsInPath[indexOfBall].frozenCounter < 0) 
		{
			ballsToDestry.Add (indexOfBall);
		}

		//desno
		for (int i = 0; i < 1; i++)
		{
			// The single-pass loops reach exactly one neighbour per side, the touching one behind
			// and the touching one in front; special neighbours only take a hit.
			if (indexOfBall + i < levelPath.listOfAllBallsInPath.Count - 1)
			{

				if (Mathf.Abs(levelPath.listOfAllBallsInPath[indexOfBall + i].positionInPath - levelPath.listOfAllBallsInPath[indexOfBall + i + 1].positionInPath) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath)
				{
					if (IsSpecialBall (levelPath.listOfAllBallsInPath [indexOfBall + i + 1])) 
					{
					}
					else if (!GameSettings.typesOfBallsIndestructible.Contains (levelPath.listOfAllBallsInPath [indexOfBall + i + 1].ballType)) 
					{
						ballsToDestry.Add (indexOfBall + i + 1);
					}
				}
				else
				{
					break;
				}
			}
		}

		//levo
		for (int i = 0; i < 1; i++)
		{
			if (indexOfBall - i > 0)
			{
				if (Mathf.Abs(levelPath.listOfAllBallsInPath[indexOfBall - i].positionInPath - levelPath.listOfAllBallsInPath[indexOfBall - i - 1].positionInPath) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath)
				{
					if (IsSpecialBall (levelPath.listOfAllBallsInPath [indexOfBall - i - 1])) 
					{
					} 
					else if (!GameSettings.typesOfBallsIndestructible.Contains (levelPath.listOfAllBallsInPath [indexOfBall - i - 1].ballType)) 
					{
						ballsToDestry.Add (indexOfBall - i - 1);
					}
				}
				else
				{
					break;
				}
			}
		}

		if (ballsToDestry.Count != 0) 
		{
			CheckGapMeargingBalls (levelPath, ballsToDestry, true, GameSettings.regularParticleType);
		}
	}

	public static void DoBooster2Cannon(int pathIndex, List<int> ballsToDestry)
	{
		if (ballsToDestry.Count != 0) 
		{
			CheckGapMeargingBalls (Main.instance.pathsInLevel[pathIndex], ballsToDestry, true, GameSettings.regularParticleType);
		}
	}

	public static List<int> GetCannonBoosterBalls(Ball hittedBall)
	{

		// Same selection as DoBooster2Cannon(Ball) but returned instead of destroyed;
		// IsSpecialBall still spends hits on special balls during the selection.
		LevelPath levelPath = hittedBall.pathLevel;                                      //uzmi level path
		int indexOfBall = levelPath.listOfAllBallsInPath.IndexOf(hittedBall);       //uzmi index pogodjene loptice
		List<int> ballsToDestry = new List<int>();

		IsSpecialBall (levelPath.listOfAllBallsInPath [indexOfBall]);
		if (!GameSettings.typesOfBallsIndestructible.Contains (hittedBall.ballType) &&
		         levelPath.listOfAllBallsInPath[indexOfBall].frozenCounter < 0) 
		{
			ballsToDestry.Add (indexOfBall);
		}

		//desno
		for (int i = 0; i < 1; i++)
		{
			if (indexOfBall + i < levelPath.listOfAllBallsInPath.Count - 1)
			{

				if (Mathf.Abs(levelPath.listOfAllBallsInPath[indexOfBall + i].positionInPath - levelPath.listOfAllBallsInPath[indexOfBall + i + 1].positionInPath) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath)
				{
					if (IsSpecialBall (levelPath.listOfAllBallsInPath [indexOfBall + i + 1])) 
					{
					}
					else if (!GameSettings.typesOfBallsIndestructible.Contains (levelPath.listOfAllBallsInPath [indexOfBall + i + 1].ballType)) 
					{
						ballsToDestry.Add (indexOfBall + i + 1);
					}
				}
				else
				{
					break;
				}
			}
		}

		//levo
		for (int i = 0; i < 1; i++)
		{
			if (indexOfBall - i > 0)
			{
				if (Mathf.Abs(levelPath.listOfAllBallsInPath[indexOfBall - i].positionInPath - levelPath.listOfAllBallsInPath[indexOfBall - i - 1].positionInPath) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath)
				{
					if (IsSpecialBall (levelPath.listOfAllBallsInPath [indexOfBall - i - 1])) 
					{
					} 
					else if (!GameSettings.typesOfBallsIndestructible.Contains (levelPath.listOfAllBallsInPath [indexOfBall - i - 1].ballType)) 
					{
						ballsToDestry.Add (indexOfBall - i - 1);
					}
				}
				else
				{
					break;
				}
			}
		}

		return ballsToDestry;
	}

	IEnumerator DoBooster3TwisterAnimation()
	{
		// Shooter input is blocked first. Unless freeze runs, static coroutines are stopped and,
		// after two fixed updates, the power-up flag is set; the shooter is then disabled and
		// global movement halted.
		Shooter.instance.blockShooterBooster = true;
		if (Main.instance.activePowerUpName != GameSettings.powerUpFreezName) 
		{
			StaticCorourines.instance.StopAllActiveCoroutines ();
		}

		yield return new WaitForFixedUpdate ();
		yield return new WaitForFixedUpdate ();						//load 2 new frames

		if (Main.instance.activePowerUpName != GameSettings.powerUpFreezName) 
		{
			Main.instance.isSomePowerUpActivated = true;
		}

		Shooter.instance.DisableShooter ();

		Main.instance.globalMoving = false;

		List<Ball> ballsToDestryObjects = new List<Ball> ();
		int ballsToDestroyCount = 0;

		for (int k = 0; k < Main.instance.pathsInLevel.Length; k++) 
		{
			if (Main.instance.pathsInLevel [k].listOfAllBallsInPath.Count == 0) 
			{
				continue;
			}

			List<int> ballsToDestryIndexes = new List<int>();										//mora u loop posto se anulite ovde

			int ballsCounter = 0;

			for (int i = 0; i < Main.instance.pathsInLevel [k].listOfAllBallsInPath.Count; i++) 
			{
				if (i != -1 && i != Main.instance.pathsInLevel [k].listOfAllBallsInPath.Count 
					&& !Main.instance.pathsInLevel [k].tempListBallsToMoveBack.Contains (Main.instance.pathsInLevel [k].listOfAllBallsInPath [i])
					&& !Main.instance.pathsInLevel [k].tempListBallsToMoveForward.Contains (Main.instance.pathsInLevel [k].listOfAllBallsInPath [i])) 
				{
					Main.instance.pathsInLevel [k].listOfAllBallsInPath [i].isBallMoving = false;      //restart all balls
				}
			}

			// Aims at 60 percent of the path, truncated: 12 balls give 7, and 1 ball gives 0 and
			// no picks. Random.Range excludes its int upper bound, so the rearmost ball (Count -
			// 1) is never picked. Duplicates and indestructible balls are rejected, and 5
			// rejections in a row end the picking early.
			ballsCounter = (int)((Main.instance.pathsInLevel [k].listOfAllBallsInPath.Count) * 0.6f);

			int tempCounter = 0;
			int trackCounter = 0;
			while (tempCounter != ballsCounter) 
			{
				int randomIndex = Random.Range (0, Main.instance.pathsInLevel [k].listOfAllBallsInPath.Count - 1);
				if (!ballsToDestryIndexes.Contains (randomIndex) && !GameSettings.typesOfBallsIndestructible.Contains (Main.instance.pathsInLevel [k].listOfAllBallsInPath [randomIndex].ballType)) 
				{
					ballsToDestryIndexes.Add (randomIndex);
					tempCounter++;
					trackCounter = 0;
				} 
				else 
				{
					trackCounter++;
				}
				if (trackCounter >= 5) 
				{
					break;
				}
			}

            //Pumpkins
            AddPumpkins(Main.instance.pathsInLevel[k], ballsToDestryIndexes);

			// Pumpkins are counted at pick time, before the tornado receives the balls; the picks
			// are then ordered highest index first.
			ballsToDestryIndexes.Sort ();
			ballsToDestryIndexes.Reverse ();

			// Overwritten for each non-empty path, so the final score uses the count of the last
			// such path.
			ballsToDestroyCount = ballsToDestryIndexes.Count;
			for (int i = 0; i < ballsToDestryIndexes.Count; i++) 
			{
				ballsToDestryObjects.Add (Main.instance.pathsInLevel [k].listOfAllBallsInPath [ballsToDestryIndexes [i]]);
			}
		}

		SingletoneFXManager.instance.PlaySoundFX (GameSettings.soundBoosterTornado);
		GameObject tempParticleTornado = Instantiate (TextureResources.instance.booster3TornadoParticle);
		tempParticleTornado.transform.position = new Vector3 (Shooter.instance.GetShooterCordinate().x, Shooter.instance.GetShooterCordinate().y, -19);
		// The tornado receives the picked balls of all paths together, and the score is added 2
		// seconds later.
		tempParticleTornado.GetComponent<TornadoEffect> ().flyingTornadoBalls = ballsToDestryObjects;
		yield return new WaitForSeconds (2.0f);

		AddScore (ballsToDestroyCount, new Vector2 ());
	}

    //booster4 smasher
	IEnumerator DoBooster4SmasherAnimation()
	{
		// Same start sequence as the twister. Per path it takes the front ball (index 0) and the
		// touching run behind it, up to booster3SmasherNumBallsToDestroy balls, and hands them to
		// a new smasher, 0.1 seconds apart per path.
		Shooter.instance.blockShooterBooster = true;
		if (Main.instance.activePowerUpName != GameSettings.powerUpFreezName) 
		{
			StaticCorourines.instance.StopAllActiveCoroutines ();
		}

		yield return new WaitForFixedUpdate ();
		yield return new WaitForFixedUpdate ();						//load 2 new frames

		if (Main.instance.activePowerUpName != GameSettings.powerUpFreezName) 
		{
			Main.instance.isSomePowerUpActivated = true;
		}
		Shooter.instance.DisableShooter ();

		Main.instance.globalMoving = false;

		for (int k = 0; k < Main.instance.pathsInLevel.Length; k++) 
		{
			List<Ball> ballsToDestryObjects = new List<Ball> ();
			if (Main.instance.pathsInLevel [k].listOfAllBallsInPath.Count == 0) 
			{
				continue;
			}
			List<int> ballsToDestryIndexes = new List<int>();				
			int counter = 0;
			for (int i = 0; i < Main.instance.pathsInLevel [k].listOfAllBallsInPath.Count; i++) 
			{
				if (i != -1 && i != Main.instance.pathsInLevel [k].listOfAllBallsInPath.Count 
					&& !Main.instance.pathsInLevel [k].tempListBallsToMoveBack.Contains (Main.instance.pathsInLevel [k].listOfAllBallsInPath [i])
					&& !Main.instance.pathsInLevel [k].tempListBallsToMoveForward.Contains (Main.instance.pathsInLevel [k].listOfAllBallsInPath [i])) 
				{
					Main.instance.pathsInLevel [k].listOfAllBallsInPath [i].isBallMoving = false;      //restart all balls
				}
			}

			if (Main.instance.pathsInLevel [k].listOfAllBallsInPath.Count >= GameSettings.booster3SmasherNumBallsToDestroy)
			{
				counter = GameSettings.booster3SmasherNumBallsToDestroy;
			} 
			else 
			{
				counter = Main.instance.pathsInLevel [k].listOfAllBallsInPath.Count;
			}

			int tempCounter = 0;
			ballsToDestryIndexes.Add (tempCounter);
			tempCounter++;
			// The touching test is not absolute: position of index t - 1 minus position of t.
			// Example with a limit of 5 where balls 0 to 3 touch and 3 to 4 do not: indexes 0, 1,
			// 2 and 3.
			while(tempCounter != counter)
			{
				if((Main.instance.pathsInLevel [k].listOfAllBallsInPath [tempCounter -1 ].positionInPath - Main.instance.pathsInLevel [k].listOfAllBallsInPath [tempCounter].positionInPath) <= (int)Mathf.Round (Maths.GetDubleRadiusOfBall () / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath)
				{
					ballsToDestryIndexes.Add(tempCounter);
					tempCounter++;
				}
				else
				{
					break;
				}
			}
		    ballsToDestryIndexes.Sort();
            for (int i = 0; i < ballsToDestryIndexes.Count; i++)
            {
				ballsToDestryObjects.Add (Main.instance.pathsInLevel[k].listOfAllBallsInPath [ballsToDestryIndexes [i]]);
            }

			GameObject tempSmasher = Instantiate (TextureResources.instance.booster4SmasherHammer);
			tempSmasher.GetComponent<SmasherBooster> ().StartSmasherBooster (ballsToDestryObjects);

			yield return new WaitForSeconds (0.1f);
		}
	}

	public static void FinishBooster4Smasher()
    { 
        // Ends the smasher: unblocks the shooter and refreshes the booster HUD. Under freeze it
        // counts as one freeze shot; otherwise movement resumes forward, each non-empty path may
        // restart its rearmost ball, the shooter re-checks its balls, and each path runs the gap
        // combo scan.
        Shooter.instance.blockShooterBooster = false;
		BoosterUsingFinished ();

        if (Main.instance.activePowerUpName == GameSettings.powerUpFreezName)
        {
            Shooter.instance.numberOfShootsFreezeEff++;
            HUD.instance.UpdateFreezeEffectCounter();
        }
        else
        {
            Main.instance.isSomePowerUpActivated = false;
            Main.instance.globalMoving = true;
            //vrati ostale power ups da mogu da se kreiraju
            Main.instance.globalMovingForward = true;

            for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
            {
                if (Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count != 0 && Main.instance.pathsInLevel[i].IsStartingFirstBallCondition())
                {
                    Main.instance.pathsInLevel[i].listOfAllBallsInPath[Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count - 1].isBallMoving = true;
                    Main.instance.pathsInLevel[i].listOfAllBallsInPath[Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count - 1].isMovingForward = true;
                }

                //check if there is a ball for shooter after some one was deleted

                if (Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count != 0) 
				{
					Shooter.instance.CheckIsBallsInShooterExistInGame ();
				}

                //Booster4
                List<string> listForGaps = CheckAllGaps(Main.instance.pathsInLevel[i]);

                if (listForGaps.Count != 0)
                {
                    for (int k = 0; k < listForGaps.Count; k++)
                    {
                        string[] indexes = listForGaps[k].Split(new char[] { '|' });

                        int indexOfFirstBall = System.Convert.ToInt32(indexes[0]);
                        int indexOfSecondBall = System.Convert.ToInt32(indexes[1]);

                        if (CheckCombo(Main.instance.pathsInLevel[i], indexOfFirstBall, indexOfSecondBall))
                        {
                            MoveSeparatedBallsToLeading(Main.instance.pathsInLevel[i], indexOfSecondBall);
                            break;
                        }
                    }
                }
            }
        }
    }

	public static void DoBooster4SmasherHit(List<Ball> hittedBalls)
	{
		// The list must not be empty and all balls must be in the first ball's path; special balls
		// spend a hit and indestructible ones stay.
		LevelPath levelPath = hittedBalls[0].pathLevel;                                      //uzmi level path
		List<int> ballsToDestry = new List<int>();
	
		for(int i = 0;i<hittedBalls.Count;i++)
		{
            if (IsSpecialBall(hittedBalls[i]))
            {
                continue;
            }

            if (!GameSettings.typesOfBallsIndestructible.Contains(hittedBalls[i].ballType)) 
			{
				ballsToDestry.Add (levelPath.listOfAllBallsInPath.IndexOf(hittedBalls[i]));
			}
		}

		if (ballsToDestry.Count != 0) 
		{
			CheckGapMeargingBalls (levelPath, ballsToDestry, true, GameSettings.regularParticleType);
		}
	}

	public static void DoBooster5Laser(Ball hittedBall)
	{
		// Reaches up to five touching balls on each side of the hit. ballsEffectDestory lists
		// every ball the laser passes, special ones included since they only take a hit, while
		// ballsToDestry holds only the ones to destroy; the hit ball is always in the effect list.
		LevelPath levelPath = hittedBall.pathLevel;                                      //uzmi level path
		int indexOfBall = levelPath.listOfAllBallsInPath.IndexOf(hittedBall);       //uzmi index pogodjene loptice
		List<int> ballsToDestry = new List<int>();
		List<int> ballsEffectDestory = new List<int> ();
		ballsEffectDestory.Add (indexOfBall);
		if (IsSpecialBall (levelPath.listOfAllBallsInPath [indexOfBall])) 
		{
		}
		else if (!GameSettings.typesOfBallsIndestructible.Contains (hittedBall.ballType)) 
		{
			ballsToDestry.Add (indexOfBall);
		} 

		for (int i = 0; i < 5; i++)
		{
			if (indexOfBall + i < levelPath.listOfAllBallsInPath.Count - 1)
			{

				if (Mathf.Abs(levelPath.listOfAllBallsInPath[indexOfBall + i].positionInPath - levelPath.listOfAllBallsInPath[indexOfBall + i + 1].positionInPath) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath)
				{
					if (IsSpecialBall (levelPath.listOfAllBallsInPath [indexOfBall + i + 1])) 
					{
						ballsEffectDestory.Add (indexOfBall + i + 1);
					}
					else if (!GameSettings.typesOfBallsIndestructible.Contains (levelPath.listOfAllBallsInPath [indexOfBall + i + 1].ballType)) 
					{
						ballsToDestry.Add (indexOfBall + i + 1);
						ballsEffectDestory.Add (indexOfBall + i + 1);
					}
				}
				else
				{
					break;
				}
			}
		}

		for (int i = 0; i < 5; i++)
		{
			if (indexOfBall - i > 0)
			{
				if (Mathf.Abs(levelPath.listOfAllBallsInPath[indexOfBall - i].positionInPath - levelPath.listOfAllBallsInPath[indexOfBall - i - 1].positionInPath) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath)
				{
					if (IsSpecialBall (levelPath.listOfAllBallsInPath [indexOfBall - i - 1])) 
					{
						ballsEffectDestory.Add (indexOfBall - i - 1);
					} 
					else if (!GameSettings.typesOfBallsIndestructible.Contains (levelPath.listOfAllBallsInPath [indexOfBall - i - 1].ballType)) 
					{
						ballsToDestry.Add (indexOfBall - i - 1);
						ballsEffectDestory.Add (indexOfBall - i - 1);
					}
				}
				else
				{
					break;
				}
			}
		}

		// Destruction goes through DelayLaserEff so the laser effect plays before the balls are
		// removed.
		instance.StartCoroutine (instance.DelayLaserEff(levelPath, ballsToDestry, ballsEffectDestory, indexOfBall));
	}

	public static void BoosterUsingFinished()
	{
		HUD.instance.SetBoostersInLevelHUD ();
	}

	//kreiraj particle na destroy ballova
	public static void PlayParticlesOnDestroyedBalls(Vector3[] arrayOfVectors, string[] arrayOfTypes, string particleType)
	{
		// Chooses the particle style; any type not matched, including the fire-bomb type, uses the
		// regular particles.
		switch(particleType)
		{
		case GameSettings.regularParticleType:
			DoRegularParticles (arrayOfVectors, arrayOfTypes);
			break;
		case GameSettings.colorBombParticleType:
			DoColorBombParticles (arrayOfVectors, arrayOfTypes);
			break;
		case GameSettings.bombParticleType:
			DoBombParticles (arrayOfVectors, arrayOfTypes);
			break;
		default:
			DoRegularParticles (arrayOfVectors, arrayOfTypes);
			break;
		}
	}

	public static void DoFireBombParticles(Vector3 positionOfExplosion)
	{
		// One explosion at the blast centre in front of the balls (z -5), removed after one
		// second.
		GameObject tempExplosion = Instantiate (TextureResources.instance.fireBallExplosionParticle, 
			new Vector3 (positionOfExplosion.x , positionOfExplosion.y , -5),
			Quaternion.identity
		);

		Destroy (tempExplosion, 1);
	}

	/// <summary>
	/// Spawns one coloured burst per destroyed ball at z -5 and removes it after its main system's
	/// duration; entries with a null type fall to the default colours.
	/// </summary>
	public static void DoRegularParticles(Vector3[] arrayOfVectors, string[] arrayOfTypes)
	{
		for (int i = 0; i < arrayOfVectors.Length;i++)
		{
			GameObject tempDestoryParitcle = Instantiate (TextureResources.instance.ballParticleCommon, 
				new Vector3 (arrayOfVectors[i].x , arrayOfVectors[i].y , -5),
				Quaternion.identity
			);

			string ballType = arrayOfTypes [i];															//pomocna stringa

			// Colour and glass bursts borrow a neighbour entry's colour: the first entry takes the
			// next one's, the last takes the previous one's, and any middle one takes entry 0's.
			// Example: red, colour, blue colours the middle burst red.
			if (arrayOfTypes [i] == GameSettings.ballTypeColor || arrayOfTypes [i] == GameSettings.ballTypeGlass)//ukliko je color ball
			{
				if (i == 0 && arrayOfTypes.Length > 1) 													//ukoliko je prva loptica u nizu
				{
					ballType = arrayOfTypes [i + 1];													//uzmi type narednee
				} 
				else if (i == arrayOfTypes.Length - 1 && arrayOfTypes.Length > 1)						//ukpliko je posledna loptice u nizu
				{
					ballType = arrayOfTypes [i - 1];													//uzmi tipe prethodne
				} 
				else 																					//ukoliko varijabala ipak nespada u ove opsege
				{
					ballType = arrayOfTypes [0];														//uzmi type prve
				}
			}

			switch (ballType) 																						//postavi boje destory particlea u zavisnosti od loptice koja se destroy
			{
			case GameSettings.ballTypeRed:
				tempDestoryParitcle.GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (255, 57, 57, 81);
				tempDestoryParitcle.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (199, 0, 10, 103);
				tempDestoryParitcle.transform.GetChild (1).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (255, 211, 116, 47);
				break;
			case GameSettings.ballTypeBlue:
				tempDestoryParitcle.GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (0, 139, 255, 81);
				tempDestoryParitcle.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (0, 84, 199, 90);
				tempDestoryParitcle.transform.GetChild (1).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (103, 217, 255, 68);
				break;
			case GameSettings.ballTypeGreen:
				tempDestoryParitcle.GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (112, 255, 0, 93);
				tempDestoryParitcle.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (28, 174, 0, 88);
				tempDestoryParitcle.transform.GetChild (1).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (202, 255, 53, 68);
				break;
			case GameSettings.ballTypeYellow:
				tempDestoryParitcle.GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (225, 216, 0, 141);
				tempDestoryParitcle.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (118, 102, 60, 77);
				tempDestoryParitcle.transform.GetChild (1).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (249, 255, 139, 68);
				break;
			case GameSettings.ballTypeOrange:
				tempDestoryParitcle.GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (225, 117, 0, 143);
				tempDestoryParitcle.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (113, 63, 10, 77);
				tempDestoryParitcle.transform.GetChild (1).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (255, 153, 0, 68);
				break;
			case GameSettings.ballTypePurple:
				tempDestoryParitcle.GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (106, 0, 238, 93);
				tempDestoryParitcle.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (92, 0, 174, 98);
				tempDestoryParitcle.transform.GetChild (1).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (184, 71, 255, 68);
				break;
			case GameSettings.ballTypeWhite:
				tempDestoryParitcle.GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (255, 255, 255, 143);
				tempDestoryParitcle.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (113, 63, 10, 77);
				tempDestoryParitcle.transform.GetChild (1).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (255, 255, 255, 68);
				break;
			case GameSettings.ballTypeBlack:
				tempDestoryParitcle.GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (0, 0, 0, 143);
				// Black only tints the root system and swaps its material shader, found by name at
				// run time; its children keep the prefab colours.
				tempDestoryParitcle.GetComponent<ParticleSystemRenderer> ().material.shader = Shader.Find ("Mobile/Particles/Alpha Blended");
				break;
			case GameSettings.ballTypeGold:
				tempDestoryParitcle.GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (226, 227, 0, 197);
				tempDestoryParitcle.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (131, 110, 23, 111);
				tempDestoryParitcle.transform.GetChild (1).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (223, 240, 116, 69);
				break;
			case GameSettings.ballTypeSilver:
				tempDestoryParitcle.GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (142, 142, 142, 245);
				tempDestoryParitcle.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (74, 74, 74, 111);
				tempDestoryParitcle.transform.GetChild (1).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (226, 226, 226, 69);
				break;
            case GameSettings.ballTypeSkull:
                {
                    // Skulls add a separate effect at z -6 for one second, and the common burst
                    // keeps its prefab colours.
                    GameObject skullDestory = Instantiate(TextureResources.instance.skullBallParticleOnDestroy, new Vector3(arrayOfVectors[i].x, arrayOfVectors[i].y, -6),
                    Quaternion.identity);
                    Destroy(skullDestory, 1);
                };
                break;
            default:
				tempDestoryParitcle.GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (255, 255, 255, 143);
				tempDestoryParitcle.transform.GetChild (0).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (113, 63, 10, 77);
				tempDestoryParitcle.transform.GetChild (1).GetComponent<ParticleSystem> ().startColor = (Color)new Color32 (255, 255, 255, 68);
				break;
			}
			Destroy (tempDestoryParitcle, tempDestoryParitcle.GetComponent<ParticleSystem>().duration);
		}
	}

	public static void DoColorBombParticles(Vector3[] arrayOfVectors, string[] arrayOfTypes)
	{
		for (int i = 0; i < arrayOfVectors.Length;i++)
		{
			GameObject colorParticle;
			// The sprite for every entry is chosen by entry 0's type, so the whole colour bomb
			// shows one colour, and unlisted types use the purple sprite. arrayOfTypes needs at
			// least one entry whenever there are positions.
			switch (arrayOfTypes [0]) 
			{
			case GameSettings.ballTypeRed:
				colorParticle = Instantiate (TextureResources.instance.colorRedSprite, new Vector3 (arrayOfVectors [i].x, arrayOfVectors [i].y, -2), Quaternion.identity);
				break;
			case GameSettings.ballTypeBlue:
				colorParticle = Instantiate (TextureResources.instance.colorBlueSprite, new Vector3 (arrayOfVectors [i].x, arrayOfVectors [i].y, -2), Quaternion.identity);
				break;
			case GameSettings.ballTypeGreen:
				colorParticle = Instantiate (TextureResources.instance.colorGreenSprite, new Vector3 (arrayOfVectors [i].x, arrayOfVectors [i].y, -2), Quaternion.identity);
				break;
			case GameSettings.ballTypeYellow:
				colorParticle = Instantiate (TextureResources.instance.colorYellowSprite, new Vector3 (arrayOfVectors [i].x, arrayOfVectors [i].y, -2), Quaternion.identity);
				break;
			case GameSettings.ballTypeOrange:
				colorParticle = Instantiate (TextureResources.instance.colorOrangeSprite, new Vector3 (arrayOfVectors [i].x, arrayOfVectors [i].y, -2), Quaternion.identity);
				break;
			case GameSettings.ballTypePurple:
				colorParticle = Instantiate (TextureResources.instance.colorPurpleSprite, new Vector3 (arrayOfVectors [i].x, arrayOfVectors [i].y, -2), Quaternion.identity);
				break;
			case GameSettings.ballTypeWhite:
				colorParticle = Instantiate (TextureResources.instance.colorWhiteSprite, new Vector3 (arrayOfVectors [i].x, arrayOfVectors [i].y, -2), Quaternion.identity);
				break;
			default:
				colorParticle = Instantiate (TextureResources.instance.colorPurpleSprite, new Vector3 (arrayOfVectors [i].x, arrayOfVectors [i].y, -2), Quaternion.identity);
				break;
			}
			Destroy(colorParticle,0.7f);
		}
	}

	public static void DoBombParticles(Vector3[] arrayOfVectors, string[] arrayOfTypes)
	{
		// Explodes at each bomb entry; the others get regular bursts staggered outward from the
		// bomb, 0.1 seconds per step. indexOfBomb ends as the last bomb entry, or 0 if there is
		// none. Example: five entries with the bomb at 2: entries 1 and 3 burst after 0.1 s, 0 and
		// 4 after 0.2 s, and the bomb entry gets no regular burst.
		int indexOfBomb=0;

		for(int i=0;i<arrayOfVectors.Length;i++)
		{
			if(arrayOfTypes[i] == GameSettings.ballTypeBomb)
			{
				indexOfBomb = i;

				GameObject bombExplosion = Instantiate (TextureResources.instance.fireBallExplosionParticle, 
					new Vector3 (arrayOfVectors[i].x , arrayOfVectors[i].y , -2),
					Quaternion.identity
				);

				Destroy (bombExplosion, 1);

			}

		}

		//instantiate in left
		int tempIndexesLeft = 1;
		for(int i=indexOfBomb - 1;i >= 0;i--)
		{
			object[] parms = new object[]{arrayOfVectors[i], tempIndexesLeft*(0.1f), arrayOfTypes[i]};
            // Started by method name with an object array, so the coroutine's name and its
            // parameter layout (position, delay, type) must match.
            instance.StartCoroutine ("InstanceWokaBombOtherSprite", parms);
			tempIndexesLeft++;
		}

		//instantite in right
		int tempIndexedRight = 1;
		for(int i=indexOfBomb + 1;i<=arrayOfVectors.Length - 1;i++)
		{
			object[] parms = new object[]{arrayOfVectors[i], tempIndexedRight*(0.1f), arrayOfTypes[i]};
			instance.StartCoroutine ("InstanceWokaBombOtherSprite", parms);
			tempIndexedRight++;
		}
	}

	IEnumerator InstanceWokaBombOtherSprite (object[] parms)
	{
		// Unpacks the delay as a float, then the position and the type, in the order
		// DoBombParticles packs them.
		yield return new WaitForSeconds ((float)parms[1]);
		Vector3 position = (Vector3)parms[0];
		string tempType = parms [2].ToString();

		DoRegularParticles(new Vector3[]{position}, new string[]{tempType});
	}

	IEnumerator ShakeCamera()
	{
		// Zooms the orthographic camera in by 0.5 over about 0.1 seconds, jitters it 15 times
		// within 0.2 units of its start, zooms back out, then restores the exact starting size and
		// position so the frame-step overshoot does not remain.
		float initOrtSize = Camera.main.orthographicSize;
		float cameraZoomFactor = 0.5f;

		Vector3 initPosition = Camera.main.transform.position;

		float t = 0;
		float rate = 10.0f;

		while (t <= 1.0f) {
			Camera.main.orthographicSize = initOrtSize - (cameraZoomFactor * t);
			t += Time.deltaTime * rate;
			yield return null;
		}

		for (int i = 0; i < 15; i++) 
		{
			t = 0;
			rate = 20;

			Vector3 startPos = Camera.main.transform.position;
			// Each jitter lerps from wherever the camera is to a new random point in about 0.05
			// seconds at rate 20.
			Vector3 endPos = GetRndCloseVector (initPosition, 0.2f);

			while (t <= 1) 
			{
				Camera.main.transform.position = Vector3.Lerp (startPos, endPos, t);
				t += Time.deltaTime * rate;
				yield return null;
			}
		}
			
		float tempOrtSize = Camera.main.orthographicSize;

		t = 0;
		rate = 10.0f;

		while (t <= 1.0f) {
			Camera.main.orthographicSize = tempOrtSize + (cameraZoomFactor * t);
			t += Time.deltaTime * rate;
			yield return null;
		}

		Camera.main.orthographicSize = initOrtSize;
		Camera.main.transform.position = initPosition;
	}

	IEnumerator FlyComboEffect(Vector3 comboPosition)
	{
		// Flies the combo particle from the combo position to the shooter at z -3; rate 40/6 makes
		// the trip take about 0.15 seconds, and the particle is removed 2 seconds after arrival.
		GameObject particle = Instantiate (TextureResources.instance.comboEffectParticle);
		Vector3 shooterPosition = new Vector3 (Shooter.instance.GetShooterCordinate().x, Shooter.instance.GetShooterCordinate().y, -3);
		comboPosition = new Vector3 (comboPosition.x, comboPosition.y, -3);

		float rate = (float) 40 / (float)6;
		float t = 0;
		while(t <= 1)
		{
			particle.transform.position = Vector3.Lerp(comboPosition, shooterPosition, t);
			t += Time.deltaTime * rate;
			yield return null;
		}
		Destroy (particle, 2);
	}

	public static void StartFreezingSnowEff(Vector3 holePositon, Ball toBallFly, int frozzenCounter)
	{
		instance.StartCoroutine (instance.FlySnowHoleEffect(holePositon, toBallFly, frozzenCounter));
	}

	public static void StartGummyEff(Vector3 holePositon, Ball toBallFly)
	{
		instance.StartCoroutine (instance.FlyGummyHoleEffect(holePositon, toBallFly));
	}

	IEnumerator FlyGummyHoleEffect(Vector3 holePositon, Ball toBallFly)
	{
		// Follows the target ball as it moves; if the ball is destroyed mid-flight, Unity's null
		// check ends the flight and no gummy is applied. Otherwise the ball turns gummy on
		// arrival.
		Vector3 fromVector = new Vector3 (holePositon.x, holePositon.y, -3);
		GameObject particle = Instantiate (TextureResources.instance.gummyEffectParticle);

		float rate = (float) 40 / (float)6;
		float t = 0;
		while(t <= 1)
		{
			if (toBallFly != null) 
			{
				particle.transform.position = Vector3.Lerp (
					fromVector, 
					new Vector3 (toBallFly.transform.position.x, toBallFly.transform.position.y, -3),
					t);
				t += Time.deltaTime * rate;
				yield return null;
			} 
			else 
			{
				Destroy (particle, 0);  									//All its children will also be destroyed, including the particle emitter and the renderer.
				yield break;
			}
		}


		if (toBallFly != null) 
		{
			ChangeBallToGummy (toBallFly);
		}

		Destroy (particle, 2);                                          //All its children will also be destroyed, including the particle emitter and the renderer.
	}

	IEnumerator FlySnowHoleEffect(Vector3 holePositon, Ball toBallFly, int frozzenCounter)
	{
		// Snow flight uses the combo particle and, on arrival, adds frozzenCounter frozen levels
		// through IncreaseFrozenCounterOnly.
		Vector3 fromVector = new Vector3 (holePositon.x, holePositon.y, -3);
		GameObject particle = Instantiate (TextureResources.instance.comboEffectParticle);

		float rate = (float) 40 / (float)6;
				float t = 0;
		while(t <= 1)
		{
			if (toBallFly != null) 
			{
				particle.transform.position = Vector3.Lerp (
					fromVector, 
					new Vector3 (toBallFly.transform.position.x, toBallFly.transform.position.y, -3),
					t);
				t += Time.deltaTime * rate;
				yield return null;
			} 
			else 
			{
				Destroy (particle, 0);  									//All its children will also be destroyed, including the particle emitter and the renderer.
				yield break;
			}
		}

		if (toBallFly != null) 
		{
			IncreaseFrozenCounterOnly (toBallFly, frozzenCounter);
		}

		Destroy (particle, 2);                                          //All its children will also be destroyed, including the particle emitter and the renderer.
	}

	//get random close vector
	private Vector3 GetRndCloseVector(Vector3 startPoint, float factor)
	{
		// x and y each move by a uniform amount in the range -factor to factor, and z is kept.
		// Example: factor 0.2 keeps the point within a 0.4 by 0.4 square around startPoint.
		float rndToMinXOrPlusX = Random.Range(-1.0f, 1.0f);
		float rndToMinYOrPlusY = Random.Range(-1.0f, 1.0f);
		float vectorX = rndToMinXOrPlusX * factor;
		float vectorY = rndToMinYOrPlusY * factor;
		Vector3 newVectorForCamera = new Vector3 (startPoint.x + vectorX, startPoint.y + vectorY, startPoint.z);
		return newVectorForCamera;
	}

	private IEnumerator DelayLaserEff(
		LevelPath levelPath, 
		List<int> ballsToDestry, 
		List<int> ballsForEffect,
		int indexOfHittedBall)
	{
		// The laser effect plays at once; after 0.5 seconds the game resumes, the laser flag
		// clears, and the destroy list is sorted ascending. The strike bonus reads the hit ball by
		// index before the destroy request.
		PlayLaserBallEff (levelPath, ballsForEffect);
		yield return new WaitForSeconds (0.5f);
		Main.instance.gameIsStarted = true;
		Main.instance.laserActivated = false;
		if (ballsToDestry.Count > 0) 
		{
			ballsToDestry.Sort ();
			CheckStrikeBonus (levelPath.listOfAllBallsInPath [indexOfHittedBall].ballType, levelPath.listOfAllBallsInPath [indexOfHittedBall].transform.position);
			CheckGapMeargingBalls (
				levelPath, 
				ballsToDestry, 
				true, 
				GameSettings.regularParticleType);
		}
	}

	private static void PlayLaserBallEff(LevelPath levelPath, List<int> indexOfBalls)
	{
		// Sorts the caller's effect list in place, then passes the same positions to three laser
		// effects, each running 0.4 seconds.
		indexOfBalls.Sort ();
		Vector3 [] ballForEffect = new Vector3[indexOfBalls.Count];
		for (int i = 0; i < ballForEffect.Length; i++) 
		{
			ballForEffect [i] = levelPath.listOfAllBallsInPath [indexOfBalls [i]].positionOfBall;
		}

		for (int i = 0; i < 3; i++) 
		{
			GameObject laserEffect = Instantiate (TextureResources.instance.booster5LaserEffect);
			laserEffect.GetComponent<LaserEffect> ().StartEff (ballForEffect, 0.4f);
		}
	}

    public static void CreateFlyingPumpkin(Vector3 startPosition)
    {
        //instantiate on canvas
        GameObject flyPumpkin = Instantiate(TextureResources.instance.pukpkinBallFly, HUD.instance.gameObject.transform);

        //change position
        flyPumpkin.transform.localPosition = startPosition;

        //change name
        flyPumpkin.name = "flyPumpkin";

        // The pumpkin lerps to the HUD counter over a random 0.45 to 0.8 seconds; on arrival the
        // counter text shows Main's current total, already raised by AddPumpkins, and the flying
        // object is destroyed.
        WItemLerper tempLerp = flyPumpkin.GetComponent<WItemLerper>();

        //postavihi end position
        tempLerp.endPosition = HUD.instance.pumpkinCount.gameObject;
        tempLerp.endIsMoving = true;
        tempLerp.lerpScale = false;
        tempLerp._time = Random.Range(0.45f, 0.8f);

        //evente near postion
        tempLerp.OnLerpEnd.AddListener(delegate
        {
            HUD.instance.pumpkinCount.text = Main.instance.pumpkinsInCurrentLevel.ToString();
            Destroy(flyPumpkin);
        });

        tempLerp.ItemLerp();
    }

    public static bool AreBallsCollided(int positionInPath1, int positionInPath2)
    {
        // Two balls touch when their path positions differ by no more than one ball diameter in
        // path steps, rounded, plus speedOfBallInPath. Example: a diameter of 0.64 with 0.01 per
        // step and a speed of 4 gives 68, so positions 1000 and 1068 touch while 1000 and 1069 do
        // not.
        return Mathf.Abs(positionInPath1 - positionInPath2) <= (int)Mathf.Round(Maths.GetDubleRadiusOfBall() / GameSettings.lengthOfOneStepInPath) + MetaData.speedOfBallInPath;
    }
}
