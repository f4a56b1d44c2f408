/*
 * Builds the playable state of one level when the scene wakes: level definitions parsed from JSON
 * resources are copied into static fields, adjusted for a player who keeps failing the level, and
 * turned into path objects, one ball sequence per path and a queue of shooter balls. LoadAllLevels
 * and LoadAllLevelsData must fill the static caches first. Awake then calls LoadCurrentLevel,
 * which reads those caches, instantiates paths, textures, add-ons and background, and only then
 * fills the shooter queue. The static fields are the state the rest of the game reads, and the two
 * private counters tie path and shooter ball generation into one sequence of same-colour runs. The
 * many Set* helpers return either a passed value or a GameSettings default.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Cylevex.MiniJSON;

/// <summary>
/// Scene component whose static fields hold the loaded level independently of the instance; they
/// keep their values until ResetAllMetaDataValues or the next LoadCurrentLevel overwrites them.
/// </summary>
public class MetaData : MonoBehaviour {

	public static string levelName;
	public static string levelDescription;
	public static int levelType;
	public static bool bossLevel;
	/// <summary>
	/// Zero-based index into allLevels and allLevelsData; the level number shown to the player is
	/// this plus one. Helpers such as SetLevelSpeedOfBallInPath, LoadLevelPaths and
	/// ActivateSuperBallsInGame read this static field directly.
	/// </summary>
	public static int currentLevel = 982;
	/// <summary>
	/// Zero-based arena level; Awake maps it through myUser.arena.levels, whose entries are treated
	/// as 1-based level numbers.
	/// </summary>
	public static int currentArenaLevel = 1;
	/// <summary>
	/// Length of each path's ball array; GetArrayOfBallsForPathCurrentLevel overwrites it with
	/// 10000 when levelType is 1.
	/// </summary>
	public static int numberOfBallsInCurrentLevel;
	public static int[] scoreStars;
	public static float timeToCompleteLevel;
	public static int numberOfMoves;
	/// <summary>
	/// Either the level's own path speed or an idiot-mode replacement chosen by
	/// SetLevelSpeedOfBallInPath.
	/// </summary>
	public static int speedOfBallInPath;

	public static float speedOfBallShot;
	/// <summary>
	/// Base ball types of the level; path and shooter balls are copies of these entries, and entry
	/// 0 also stands in for skull and firework balls that are turned gummy or frozen.
	/// </summary>
	public static Balls[] typeOfballsInCurentLevel;
	/// <summary>
	/// Shooter queue sized numberOfMoves, empty when numberOfMoves is -1, and grown by
	/// ExtendArrayOfBalls.
	/// </summary>
	public static Balls[] arrayOfBallsForShootingCurrrentLevel;
	/// <summary>
	/// Ball name without the ball_ prefix; an empty string makes the first shooter ball random like
	/// the rest.
	/// </summary>
	public static string firstShooterBall;

	public static int pathsNumbers;
	public static int backgroundNumber;
	/// <summary>
	/// One entry per shooter; most path layouts give one point, a few give two.
	/// </summary>
	public static Vector3[] shooterCordinate;
	/// <summary>
	/// Run-length table: GetRandomBallForPath draws one entry at random as the number of
	/// consecutive path balls of one colour, so larger entries give longer same-colour runs.
	/// </summary>
	public static int[] randomesFactorForBallsInPath;

	public static int numberOfBallOnStartInit;
	public static float percentageWhenInitBallSlow;

	/// <summary>
	/// Positions in each path's ball array that GetArrayOfBallsForPathCurrentLevel replaces with
	/// the matching special ball; every listed position must be below the array length.
	/// </summary>
	public static int[] stoneBallsInLevel;
	public static int[] gemBallsInLevel;
	public static int[] gummyBallsInLevel;
	public static int[] lavaBallsInLevel;
	public static int[] gummyRemoverBallsInLevel;

	/// <summary>
	/// Always two flower positions, chosen by path layout number rather than by level.
	/// </summary>
	public static Vector3[] flowerCordinates;
	public static int[] flowerMinPositionInPath;
	public static float[] flowerAppearanceTimeInLevel;

	public static Dictionary<string, int> cylevexOrderRequiredBalls;

	/// <summary>
	/// Rows of {ball position, frozen level}; the level becomes the digit suffix of the _frozen
	/// image name.
	/// </summary>
	public static int[,] frozenBallsInLevel;
	public static int[] goldBallsInLevel;
	public static int[] silverBallsInLevel;
	public static int[] snowBallsInLevel;
	/// <summary>
	/// Replacement path speeds indexed by how many failures past idiotModeStartFail the player has;
	/// a 0 entry keeps the level's own speed.
	/// </summary>
	public static int[] idiotModeDifficulty;
	/// <summary>
	/// Failure count at which idiot-mode adjustments begin; 0 turns off the run-length, gummy and
	/// frozen adjustments.
	/// </summary>
	public static int idiotModeStartFail;
	public static float[] holeFrozzingTime;
	public static float[] holeGummyTime;
	/// <summary>
	/// Percent of the path sequence turned into _swap variants; 0 skips the step.
	/// </summary>
	public static float swapColorBallPercentage;

	/// <summary>
	/// Percent of the path sequence replaced with pearl balls; skull and firework percentages below
	/// work the same way.
	/// </summary>
	public static float pearlBallPercentage;
	public static float skullBallsInLevelPercentage;
	public static float fireworkBallsInLevelPercentage;
	/// <summary>
	/// Number of pumpkin marks placed in Halloween arena levels that have no stored arena score.
	/// </summary>
	public static int pumpkinNumer;

	/// <summary>
	/// Flags per super ball chosen before the level; ActivateSuperBallsInGame uses the flagged ones
	/// the player owns. Null means none were chosen.
	/// </summary>
	public static bool[] activatedSuperBalls;
	public static PowerUp[] powerUpArray;

	/// <summary>
	/// Balls still to emit in the current same-colour run; shared by GetRandomBallForPath and
	/// GetRandomBallForShooter, so a run left open by the last path carries into the first shooter
	/// balls.
	/// </summary>
	private int rndCount = 0;
	/// <summary>
	/// Index into typeOfballsInCurentLevel of the current run's colour; a new run never repeats
	/// this index while two or more types exist.
	/// </summary>
	private int lastBallRandom = 0;

	/// <summary>
	/// Indexed by backgroundNumber minus one outside the arena.
	/// </summary>
	public Texture[] pathPatternBackground;
	/// <summary>
	/// Indexed by the arena mode value minus one.
	/// </summary>
	public Texture[] arenaPathPatternsBg;
	/// <summary>
	/// Parent for the optional path add-on prefab instance.
	/// </summary>
	public Transform addonRoot;
	/// <summary>
	/// Must carry a LevelPath component; one copy is instantiated per path entry in the layout
	/// JSON.
	/// </summary>
	public GameObject prefabLevelPath;

    public Main mainGame;
    public ShooterInputCatch shooterInputCatch;

	/// <summary>
	/// Registers mainGame as Main.instance before anything else, because LoadCurrentLevel and its
	/// helpers reach paths, background and root objects through Main.instance. LoadAllLevels and
	/// LoadAllLevelsData must already have run, since LoadCurrentLevel indexes their static arrays.
	/// </summary>
	void Awake() {
        Main.instance = mainGame;

		SetMainCamera ();
		// In the arena the stored 1-based level number is turned into a zero-based index into the
		// level cache, e.g. a stored 12 loads index 11.
		if (SceneArena.inArenaFlag)
			LoadCurrentLevel (myUser.arena.levels[currentArenaLevel]-1);
		else
			LoadCurrentLevel (currentLevel);
		// Must follow LoadCurrentLevel: the shooter queue needs numberOfMoves, firstShooterBall
		// and the base types set there, and it continues the random run state the path generation
		// left behind.
		LoadBallsForShootingCurrentLevel (currentLevel);
	}

    /// <summary>
    /// Start runs after every Awake in the scene, so the HUD sees the level that Awake already
    /// loaded.
    /// </summary>
    void Start () {
        LoadPlayerStats();
    }

	/// <summary>
	/// On screens narrower than GameSettings.aspectRatioMin the orthographic size is replaced
	/// first, so the world extents measured next reflect the adjusted camera.
	/// </summary>
	void SetMainCamera() {
        if (Maths.GetAspectRatio () < GameSettings.aspectRatioMin)
			Camera.main.orthographicSize = GameSettings.aspectRatioCamera;
        // Projects the top-right screen corner into world space; its x and y become
        // screenWorldWidth and screenWorldHeight.
        Vector2 mouseOnScreen = new Vector2(Screen.width, Screen.height);
        Vector2 positionInWorld = Camera.main.ScreenToWorldPoint(mouseOnScreen);
        screenWorldWidth = positionInWorld.x;
        screenWorldHeight = positionInWorld.y;
    }

	/// <summary>
	/// Fills allLevels, from which LoadCurrentLevel takes description, level type, boss flag and
	/// star scores.
	/// </summary>
	public static void LoadAllLevels(TextAsset ta = null) {
		allLevels = GetLevelsDataArray (ta);
	}

	/// <summary>
	/// Parses every level file into allLevelsData, one Level per index below GetNumberOfAllLevels.
	/// Without an asset array level i comes from resources as file level(i+1); with one,
	/// assetsArray[i] supplies level i, so the array needs at least as many entries as there are
	/// levels.
	/// </summary>
	public static void LoadAllLevelsData(TextAsset[] assetsArray = null) {
		allLevelsData = new Level[GetNumberOfAllLevels ()];
		if (assetsArray == null)
		for (int i = 0; i < allLevelsData.Length; i++) {
			allLevelsData [i] = DeserializeLevelsFromJSON (i);
			}
		else
			for (int i = 0; i < allLevelsData.Length; i++) {
				allLevelsData [i] = DeserializeLevelsFromJSON (i, assetsArray[i]);
			}
	}

	/// <summary>
	/// Copies the level at the given index into the static fields, then builds the scene. Order
	/// matters: idiotModeStartFail and idiotModeDifficulty are set before the adjustments that read
	/// them, all ball lists before LoadLevelPaths builds ball arrays, and backgroundNumber before
	/// textures and background load. Inside this method currentLevel is the parameter, while the
	/// helpers it calls read the static field of the same name, and in the arena the two can
	/// differ.
	/// </summary>
	public void LoadCurrentLevel(int currentLevel, TextAsset ta = null) {

		Level currentLevelData = allLevelsData [currentLevel];

		// The displayed number is 1-based: index 0 is shown as level 1, and arena index 0 likewise
		// as 1.
		if (SceneArena.inArenaFlag)
			levelName = Language.Get ("level_name") + " " + (currentArenaLevel+1).ToString();
		else
			levelName = Language.Get("level_name") + " " + (currentLevel + 1).ToString ();
		// Description, type, boss flag and stars come from allLevels, the rest from allLevelsData;
		// both arrays use the same index.
		levelDescription = allLevels[currentLevel].levelDescription;

		levelType = allLevels[currentLevel].levelType;
		bossLevel = allLevels[currentLevel].bossLevel;

		numberOfBallsInCurrentLevel = currentLevelData.numberOfBalls;
		scoreStars = allLevels[currentLevel].scoreStars;
		timeToCompleteLevel = currentLevelData.timeToCompleteLevel;
		numberOfMoves = currentLevelData.numberOfMoves;
		idiotModeStartFail = currentLevelData.idiotModeStartFail;
		idiotModeDifficulty = currentLevelData.idiotModeDifficulty;

		// Must stay after the idiotModeDifficulty assignment above, which it reads.
		speedOfBallInPath = SetLevelSpeedOfBallInPath(currentLevelData.speedOfBallInPath);

		speedOfBallShot = currentLevelData.speedOfBallShot;
		typeOfballsInCurentLevel = currentLevelData.typeOfballs;
		firstShooterBall = currentLevelData.firstShooterBall;

		pathsNumbers = currentLevelData.pathsNumbers;
		backgroundNumber = currentLevelData.backgroundNumber;

		// Run lengths may be reshaped for a player stuck on this level; see
		// SetRandomesFactorForBall.
		randomesFactorForBallsInPath = SetRandomesFactorForBall(currentLevelData.randomesFactorForBallsInPath);
		powerUpArray = currentLevelData.powerUpArray;

		// Only level index 5 can differ from the file value here.
		numberOfBallOnStartInit = SetLevelNumOfBallsOnStart(currentLevelData.numberOfBallOnStartInit);
		percentageWhenInitBallSlow = currentLevelData.percentageWhenInitBallSlow;

		stoneBallsInLevel = currentLevelData.stoneBallsInLevel;
		gemBallsInLevel = currentLevelData.gemBallsInLevel;
		// Idiot mode may thin the gummy positions to every other entry.
		gummyBallsInLevel = SetGammyBallsInLevel(currentLevelData.gummyBallsInLevel);
		lavaBallsInLevel = currentLevelData.lavaBallsInLevel;
		gummyRemoverBallsInLevel = currentLevelData.gummyRemoverBallsInLevel;

		flowerAppearanceTimeInLevel = currentLevelData.flowerAppearanceTimeInLevel;
		cylevexOrderRequiredBalls = currentLevelData.cylevexOrderRequiredBalls;

		// Idiot mode may keep only every other frozen row.
		frozenBallsInLevel = SetFrozzenBallsInLevel (currentLevelData.frozenBallsInLevel);
		goldBallsInLevel = currentLevelData.goldBallsInLevel;
		silverBallsInLevel = currentLevelData.silverBallsInLevel;
		snowBallsInLevel = currentLevelData.snowBallsInLevel;

        pearlBallPercentage = currentLevelData.pearlBallPercentage;
        skullBallsInLevelPercentage = currentLevelData.skullBallsInLevelPercentage;
        fireworkBallsInLevelPercentage = currentLevelData.fireworkBallsInLevelPercentage;
        pumpkinNumer = currentLevelData.pumpkinNumer;

        // A null here means the JSON key held null or was read as null; the GameSettings default
        // takes its place.
        if (currentLevelData.holeFrozzingTime == null)
        {
            holeFrozzingTime = GameSettings.defaultHoleFrozingTime;
        } else
        {
            holeFrozzingTime = currentLevelData.holeFrozzingTime;
        }
        if (currentLevelData.holeGummyTime == null)
        {
            holeGummyTime = GameSettings.defaultHoleFrozingTime;
        }
        else
        {
            holeGummyTime = currentLevelData.holeGummyTime;
        }
        swapColorBallPercentage = currentLevelData.swapColorBallPercentage;

		// Flower and shooter positions are looked up by path layout number, so levels sharing a
		// layout share these positions.
		flowerCordinates = GetCordinatesForFlowers(pathsNumbers);
		flowerMinPositionInPath = GetMinPositionPathForFlowers(pathsNumbers);
		shooterCordinate = GetCordinatesOfShooterForCurrentLevel(pathsNumbers);

		// Instantiates the paths and fills their ball arrays; this needs every ball list above
		// assigned, and it replaces lava, gem, silver, snow and gummy-remover lists that are null
		// with empty arrays.
		LoadLevelPaths(pathsNumbers);

		// Runs after LoadLevelPaths because it styles the LevelPath objects created there.
		EnablePathPattern();

		LoadAddonsForBackgroundByLevel (backgroundNumber, pathsNumbers);
		LoadBackgroundForPath (backgroundNumber);
	}

	/// <summary>
	/// Parses one level JSON into a Level. Keys read with the indexer must be present or a
	/// KeyNotFoundException is thrown; lavaBallsInLevel, gummyRemoverBallsInLevel and the pearl,
	/// skull, firework and pumpkin values are optional and tested first. MiniJSON yields numbers as
	/// long or double, so every numeric value passes through Convert before it is stored.
	/// </summary>
	public static Level DeserializeLevelsFromJSON(int currentLevel, TextAsset ta = null)
	{
		if (ta == null) {
			// Level index i maps to resource file level(i+1), e.g. index 0 loads
			// LevelsJSON/Android/level1.
			ta = Resources.Load<TextAsset> ("LevelsJSON/Android/level" + (currentLevel + 1));
		}
		Dictionary<string, object> levelData = (Dictionary<string, object>)Json.Deserialize (ta.ToString ());

		Level currentLevelData = new Level ();

		currentLevelData.numberOfBalls = System.Convert.ToInt32(levelData["numberOfBalls"]);
		currentLevelData.timeToCompleteLevel = (float)System.Convert.ToDouble(levelData["timeToCompleteLevel"]);
		currentLevelData.numberOfMoves = System.Convert.ToInt32(levelData["numberOfMoves"]);
		currentLevelData.speedOfBallInPath = System.Convert.ToInt32(levelData["speedOfBallInPath"]);
		currentLevelData.speedOfBallShot = (float)System.Convert.ToDouble(levelData["speedOfBallShot"]);
		// A JSON null list leaves typeOfballs null; each listed name becomes a Balls whose image
		// is the name prefixed with ball_, e.g. red gives image ball_red.
		List<object> typeOfballs = (List<object>)levelData ["typeOfballs"];
		if (typeOfballs == null) {
			currentLevelData.typeOfballs = null;
		} else {
			currentLevelData.typeOfballs = new Balls[typeOfballs.Count];
			for (int i = 0; i < typeOfballs.Count; i++) {
				currentLevelData.typeOfballs [i] = new Balls ((typeOfballs [i]).ToString (), "ball_" + (typeOfballs [i]).ToString ());
			}
		}
		currentLevelData.firstShooterBall = (string)levelData["firstShooterBall"];
		currentLevelData.pathsNumbers = System.Convert.ToInt32(levelData["pathsNumbers"]);
		currentLevelData.backgroundNumber = System.Convert.ToInt32(levelData["backgroundNumber"]);

		List<object> randomesFactorForBallsInPath = (List<object>)levelData["randomesFactorForBallsInPath"];
		// Null stays null through GetIntArray, so a missing table is distinguishable from an empty
		// one.
		currentLevelData.randomesFactorForBallsInPath = GetIntArray (randomesFactorForBallsInPath);

        List<object> powerUpArray = (List<object>)levelData["powerUpArray"];
        if (powerUpArray == null)
        {
            currentLevelData.powerUpArray = null;
        }
        else
        {
            currentLevelData.powerUpArray = new PowerUp[powerUpArray.Count];
            for (int i = 0; i < powerUpArray.Count; i++)
            {
                // Each power-up is a four-element array: a string, then three numbers converted to
                // float.
                List<object> powerUpArrayItem = (List<object>)powerUpArray [i];
                currentLevelData.powerUpArray[i] = new PowerUp((string)powerUpArrayItem[0], (float)Convert.ToDouble(powerUpArrayItem[1]), (float)Convert.ToDouble(powerUpArrayItem[2]), (float)Convert.ToDouble(powerUpArrayItem[3]));
            }
        }

		currentLevelData.numberOfBallOnStartInit = System.Convert.ToInt32(levelData["numberOfBallOnStartInit"]);

		currentLevelData.percentageWhenInitBallSlow = (float)System.Convert.ToDouble (levelData ["percentageWhenInitBallSlow"]);

		List<object> stoneBallsInLevel = (List<object>)levelData["stoneBallsInLevel"];
		currentLevelData.stoneBallsInLevel = GetIntArray (stoneBallsInLevel);
		// Optional list keys are checked with ContainsKey; an absent key gives null, which
		// GetArrayOfBallsForPathCurrentLevel later swaps for an empty array.
		if (levelData.ContainsKey ("lavaBallsInLevel")) {
			List<object> lavaBallsInLevel = (List<object>)levelData ["lavaBallsInLevel"];
			currentLevelData.lavaBallsInLevel = GetIntArray (lavaBallsInLevel);
		} else
			currentLevelData.lavaBallsInLevel = null;
		if (levelData.ContainsKey ("gummyRemoverBallsInLevel")) {
			List<object> gummyRemoverBallsInLevel = (List<object>)levelData ["gummyRemoverBallsInLevel"];
			currentLevelData.gummyRemoverBallsInLevel = GetIntArray (gummyRemoverBallsInLevel);
		} else
			currentLevelData.gummyRemoverBallsInLevel = null;
		List<object> gemBallsInLevel = (List<object>)levelData["gemBallsInLevel"];
		currentLevelData.gemBallsInLevel = GetIntArray (gemBallsInLevel);
		List<object> gummyBallsInLevel = (List<object>)levelData["gummyBallsInLevel"];
		currentLevelData.gummyBallsInLevel = GetIntArray (gummyBallsInLevel);

		List<object> flowerAppearanceTimeInLevel = (List<object>)levelData["flowerAppearanceTimeInLevel"];
		currentLevelData.flowerAppearanceTimeInLevel = GetFloatArray (flowerAppearanceTimeInLevel);

		// Keys keep their strings and values are converted to int; a JSON null object leaves the
		// field null.
		Dictionary<string, object> cylevexOrderRequiredBalls = (Dictionary<string, object>)levelData["cylevexOrderRequiredBalls"];
		if (cylevexOrderRequiredBalls == null) {
			currentLevelData.cylevexOrderRequiredBalls = null;
		} else {
			currentLevelData.cylevexOrderRequiredBalls = new Dictionary<string, int> ();
			foreach (var item in cylevexOrderRequiredBalls) {
				currentLevelData.cylevexOrderRequiredBalls.Add (item.Key.ToString(), System.Convert.ToInt32(item.Value));
			}
		}

		// A flat list read two at a time: [12, 2, 40, 1] becomes rows {12, 2} and {40, 1}.
		List<object> frozenBallsInLevel = (List<object>)levelData ["frozenBallsInLevel"];
		if (frozenBallsInLevel == null) {
			currentLevelData.frozenBallsInLevel = null;
		} else {
			currentLevelData.frozenBallsInLevel = new int[frozenBallsInLevel.Count / 2, 2];
			for (int i = 0; i < frozenBallsInLevel.Count; i += 2) {
				currentLevelData.frozenBallsInLevel [i / 2, 0] = System.Convert.ToInt32 (frozenBallsInLevel [i]);
				currentLevelData.frozenBallsInLevel [i / 2, 1] = System.Convert.ToInt32 (frozenBallsInLevel [i + 1]);
			}
		}

		List<object> goldBallsInLevel = (List<object>)levelData["goldBallsInLevel"];
		currentLevelData.goldBallsInLevel = GetIntArray (goldBallsInLevel);

		List<object> silverBallsInLevel = (List<object>)levelData["silverBallsInLevel"];
		currentLevelData.silverBallsInLevel = GetIntArray (silverBallsInLevel);

		List<object> snowBallsInLevel = (List<object>)levelData["snowBallsInLevel"];
		currentLevelData.snowBallsInLevel = GetIntArray (snowBallsInLevel);

		List<object> idiotModeDifficulty = (List<object>)levelData ["idiotModeDifficulty"];
		currentLevelData.idiotModeDifficulty = GetIntArray (idiotModeDifficulty);

		currentLevelData.idiotModeStartFail = System.Convert.ToInt32(levelData["idiotModeStartFail"]);

		List<object> holeFrozzingTime = (List<object>)levelData ["holeFrozzingTime"];
		currentLevelData.holeFrozzingTime = GetFloatArray (holeFrozzingTime);

		List<object> holeGummyTime = (List<object>)levelData ["holeGummyTime"];
		currentLevelData.holeGummyTime = GetFloatArray (holeGummyTime);

        currentLevelData.swapColorBallPercentage = (float)System.Convert.ToDouble(levelData ["swapColorBallPercentage"]);

        // Optional values: when a key is missing, the Level field keeps whatever default the Level
        // type gives it.
        object propData;
        if (levelData.TryGetValue("pearlBallPercentage", out propData))
        {
            currentLevelData.pearlBallPercentage = (float)System.Convert.ToDouble(propData);
        }
        object propData2;
        if (levelData.TryGetValue("skullBallsInLevelPercentage", out propData2))
        {
            currentLevelData.skullBallsInLevelPercentage = (float)System.Convert.ToDouble(propData2);
        }
        if (levelData.TryGetValue("fireworkBallsInLevelPercentage", out propData2))
        {
            currentLevelData.fireworkBallsInLevelPercentage = (float)System.Convert.ToDouble(propData2);
        }
        if (levelData.TryGetValue("pumpkinNumer", out propData))
        {
            currentLevelData.pumpkinNumer = System.Convert.ToInt32(propData);
        }

        return currentLevelData;
	}
		
	/// <summary>
	/// Converts each JSON number to int; null stays null so callers can tell an absent list from an
	/// empty one.
	/// </summary>
	public static int[] GetIntArray(List<object> list) {
		if (list == null)
			return null;
		int[] returnArray = new int[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			returnArray [i] = System.Convert.ToInt32 (list [i]);
		}
		return returnArray;
	}

	/// <summary>
	/// Null stays null; otherwise one float per element of the list.
	/// </summary>
	static float[] GetFloatArray(List<object> list) {
		if (list == null)
			return null;
		float[] returnArray = new float[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			returnArray [i] = System.Convert.ToInt32 (list [i]);
		}
		return returnArray;
	}

	/// <summary>
	/// Chooses the path speed. The level speed is kept unless difficulty values exist, the count of
	/// stored level scores equals the level index, and the fail counter has reached
	/// idiotModeStartFail. Then failures past the threshold index idiotModeDifficulty, a 0 entry
	/// keeps the level speed and indexes past the end use the last entry. Example: start fail 3 and
	/// difficulty [18, 0, 16]: 3 fails give 18, 4 give the level speed, 5 or more give 16.
	/// </summary>
	int SetLevelSpeedOfBallInPath(int speedOfBall) {
		if (idiotModeDifficulty.Length == 0 || myUser.LevelsScores.Count != currentLevel)
			return speedOfBall;
		else {
			if (IsIdiotModeCondition ()) {
				// Never negative here, because IsIdiotModeCondition already required the counter
				// to reach the threshold.
				int countFromFail = myUser.LastLevelFailCounter - idiotModeStartFail;
				if (countFromFail < idiotModeDifficulty.Length) {
					if (idiotModeDifficulty [countFromFail] == 0)
						return speedOfBall;
					return idiotModeDifficulty [countFromFail];
				}
				else
					return idiotModeDifficulty [idiotModeDifficulty.Length - 1];
			} else
				return speedOfBall;
		}
	}

	/// <summary>
	/// Shifts a base speed by three times the score difference, rounded by Convert.ToInt32 with
	/// halves going to even, then clamps the result to 14..23. Without a score the base is returned
	/// unchanged. Example: base 18 and difference 0.5 give 18 + 2 = 20; difference -1 gives 15;
	/// base 22 and difference 1 clamp to 23.
	/// </summary>
	int SetLevelSpeedOfBallInPathSys(int standardBallSpeed, bool userHaveScore, float differencePercentage) {
		if (!userHaveScore)
			return standardBallSpeed;
		int returnSpeed = standardBallSpeed + Convert.ToInt32 (3 * differencePercentage);
		if (returnSpeed > 23)
			returnSpeed = 23;
		else if (returnSpeed < 14)
			returnSpeed = 14;
		return returnSpeed;
	}

	/// <summary>
	/// Reshapes the run-length table for idiot mode under the same level and fail tests as the
	/// speed, but gated by a non-zero idiotModeStartFail. Entries other than 1 are added twice, the
	/// first 1 is kept once and every later 1 is raised to 2. Example: [1, 1, 2] becomes [1, 2, 2,
	/// 2]. Raised values are also written back into the array passed in, which is the cached
	/// level's own array.
	/// </summary>
	int[] SetRandomesFactorForBall(int[] currentRandomesFactor) {
		List<int> list = new List<int> ();
		int[] returnArray = new int[0];
		if (idiotModeStartFail == 0 || myUser.LevelsScores.Count != currentLevel)
			return currentRandomesFactor;
		else {
			if (IsIdiotModeCondition ()) {
				int repeat = 0;
				for (int i = 0; i < currentRandomesFactor.Length; i++) {
					if (currentRandomesFactor [i] == 1)
						repeat++;
					else
						list.Add (currentRandomesFactor [i]);
					if (repeat > 1 && currentRandomesFactor [i] == 1)
						currentRandomesFactor [i] += 1;
					list.Add (currentRandomesFactor [i]);
				}
				returnArray = list.ToArray ();
			} else
				return currentRandomesFactor;
		}
		return returnArray;
	}

	/// <summary>
	/// Scales the run-length table by a score difference in -1..1. The magnitude picks one of five
	/// bands of width 0.2; the side with a zero or negative difference lengthens runs, the positive
	/// side shortens them. Outside -1..1, or without a score, the copy is returned as it is.
	/// </summary>
	int[] SetRandomesFactorForBallSys(int[] inputCurrentRandomesFactor, bool userHaveScore, float differencePercentage) {
		List<int> list = new List<int> ();

		// Copied first because several bands edit entries in place, so the caller's array stays
		// unchanged.
		int[] currentRandomesFactor = new int[inputCurrentRandomesFactor.Length];
		inputCurrentRandomesFactor.CopyTo(currentRandomesFactor, 0);

		int[] returnArray = new int[0];
		if (!userHaveScore)
			return currentRandomesFactor;
		// Holds differencePercentage <= 0; a difference of exactly 0 lands in the first band on
		// this side.
		bool userDiffScoreIsPositive = (differencePercentage<= 0);
		// Band |d| < 0.2. Zero-or-negative side turns the first 1 into 2, e.g. [1, 1, 3] to [2, 1,
		// 3]; positive side lowers the first entry other than 1 by one, e.g. [1, 3, 2] to [1, 2,
		// 2].
		if ((differencePercentage >= 0 && differencePercentage < 0.2f) || (differencePercentage <= 0 && (differencePercentage > -0.2f))) {
			if (userDiffScoreIsPositive) {
				bool alreadyMade = false;
				for (int i = 0; i < currentRandomesFactor.Length; i++) {
					if (currentRandomesFactor [i] == 1 && !alreadyMade) {
						currentRandomesFactor [i] = 2;
						alreadyMade = true;
					}
					list.Add (currentRandomesFactor [i]);
				}
			} else {
				bool alreadyMade = false;
				for (int i = 0; i < currentRandomesFactor.Length; i++) {
					if (currentRandomesFactor [i] != 1 && !alreadyMade) {
						currentRandomesFactor [i] -= 1;
						alreadyMade = true;
					}
					list.Add (currentRandomesFactor [i]);
				}
			}
			returnArray = list.ToArray ();
		} else if ((differencePercentage >= 0.2f && differencePercentage < 0.4f) || (differencePercentage <= -0.2f && (differencePercentage > -0.4f))) {
			// Band 0.2 <= |d| < 0.4. Zero-or-negative side: the first 1 becomes 2 and each entry
			// other than 1 at an even index is added twice, so [1, 1, 3] gives [2, 2, 1, 3, 3].
			// Positive side: a 1 is put in front and the last entry drops by one but not below 1,
			// so [2, 3] gives [1, 2, 2].
			if (userDiffScoreIsPositive) {
				bool alreadyMade = false;
				for (int i = 0; i < currentRandomesFactor.Length; i++) {
					if (currentRandomesFactor [i] == 1 && !alreadyMade) {
						currentRandomesFactor [i] = 2;
						alreadyMade = true;
					}
					if (currentRandomesFactor[i] != 1 && i % 2 == 0)
						list.Add (currentRandomesFactor [i]);
					list.Add (currentRandomesFactor [i]);
				}
			} else {
				list.Add (1);
				for (int i = 0; i < currentRandomesFactor.Length; i++) {
					if (i == currentRandomesFactor.Length - 1) {
						currentRandomesFactor [i] -= 1;
						if(currentRandomesFactor [i] == 0)
							currentRandomesFactor [i] = 1;
					}
					list.Add (currentRandomesFactor [i]);
				}
			}
			returnArray = list.ToArray ();
		} else if ((differencePercentage >= 0.4f && differencePercentage < 0.6f) || (differencePercentage <= -0.4f && (differencePercentage > -0.6f))) {
			// Band 0.4 <= |d| < 0.6. Zero-or-negative side: 1s at even indexes become 2, [1, 1, 1]
			// to [2, 1, 2]. Positive side: entries other than 1 at even indexes drop by one, [3,
			// 2, 3] to [2, 2, 2].
			if (userDiffScoreIsPositive) {
				for (int i = 0; i < currentRandomesFactor.Length; i++) {
					if (i % 2 == 0 && currentRandomesFactor[i] == 1)
						currentRandomesFactor [i] = 2;
					list.Add (currentRandomesFactor [i]);
				}
			} else {
				for (int i = 0; i < currentRandomesFactor.Length; i++) {
					if (i % 2 == 0 && currentRandomesFactor [i] != 1)
						currentRandomesFactor [i] -= 1;
					list.Add (currentRandomesFactor [i]);
				}
			}
			returnArray = list.ToArray ();
		} else if ((differencePercentage >= 0.6f && differencePercentage < 0.8f) || (differencePercentage <= -0.6f && (differencePercentage > -0.8f))) {
			// Band 0.6 <= |d| < 0.8. Zero-or-negative side: each 1 is emitted once, as 2 at even
			// indexes and 1 at odd ones, and each other entry twice, so [1, 1, 3] gives [2, 1, 3,
			// 3]. Positive side: 1s are emitted twice and other entries once, so [1, 3] gives [1,
			// 1, 3].
			if (userDiffScoreIsPositive) {
				for (int i = 0; i < currentRandomesFactor.Length; i++) {
					if (currentRandomesFactor [i] == 1) {
						if (i % 2 == 0)
							list.Add (2);
						else
							list.Add (1);
						continue;
					}
					list.Add (currentRandomesFactor [i]);
					list.Add (currentRandomesFactor [i]);
				}
			} else {
				for (int i = 0; i < currentRandomesFactor.Length; i++) {
					if (currentRandomesFactor [i] == 1) {
						list.Add (currentRandomesFactor [i]);
					}
					list.Add (currentRandomesFactor [i]);
				}
			}
			returnArray = list.ToArray ();
		} else if ((differencePercentage >= 0.8f && differencePercentage <= 1f) || (differencePercentage <= -0.8f && (differencePercentage >= -1f))) {
			// Band 0.8 <= |d| <= 1. Zero-or-negative side: entries below 3 rise by one, [1, 2, 3]
			// to [2, 3, 3]. Positive side: entries above 1 fall by one, [1, 2, 3] to [1, 1, 2].
			if (userDiffScoreIsPositive) {
				for (int i = 0; i < currentRandomesFactor.Length; i++) {
					if (currentRandomesFactor [i] < 3)
						currentRandomesFactor [i] += 1;
					list.Add (currentRandomesFactor [i]);
				}
			} else {
				for (int i = 0; i < currentRandomesFactor.Length; i++) {
					if (currentRandomesFactor [i] > 1)
						currentRandomesFactor [i] -= 1;
					list.Add (currentRandomesFactor [i]);
				}
			}
			returnArray = list.ToArray ();
		} else
			returnArray = currentRandomesFactor;
		return returnArray;
	}

	/// <summary>
	/// Under idiot mode, with the same guard as the run lengths, keeps only entries at even indexes
	/// of the gummy position list, e.g. [5, 9, 14, 20, 31] becomes [5, 14, 31]; an empty list or
	/// any other case returns the list unchanged.
	/// </summary>
	int[] SetGammyBallsInLevel(int[] gammyBallsArray) {
		if (idiotModeStartFail == 0 || myUser.LevelsScores.Count != currentLevel)
			return gammyBallsArray;
		else {
			if (gammyBallsArray.Length != 0 && IsIdiotModeCondition ()) {
				List<int> list = new List<int> ();
				for (int i = 0; i < gammyBallsArray.Length; i++) {
					if (i % 2 == 0)
						list.Add (gammyBallsArray [i]);
				}
				return list.ToArray ();
			} else
				return gammyBallsArray;
		}
	}

	/// <summary>
	/// Under idiot mode keeps every other frozen row starting with the first, e.g. rows {12, 2},
	/// {40, 1}, {55, 3} keep {12, 2} and {55, 3}; level index 2 is exempt. Kept rows pass through a
	/// dictionary keyed by position, so two kept rows with the same position make Add throw.
	/// </summary>
	int[,] SetFrozzenBallsInLevel(int[,] frozzenBallsArray) {
		if (idiotModeStartFail == 0 || myUser.LevelsScores.Count != currentLevel)
			return frozzenBallsArray;
		else {
			if (currentLevel != 2 && frozzenBallsArray.Length != 0 && IsIdiotModeCondition ()) {
				Dictionary<int, int> list = new Dictionary<int, int> ();
				int index = 0;
				// Length of an [n, 2] array counts all 2n cells, so halving it gives the row count
				// n.
				for (int i = 0; i < frozzenBallsArray.Length / 2; i++) {
					if (i % 2 == 0)
						list.Add (frozzenBallsArray [i,0], frozzenBallsArray[i,1]);
				}
				int[,] returnArray = new int[list.Count, 2];
				foreach (var item in list) {
					returnArray [index, 0] = item.Key;
					returnArray [index, 1] = item.Value;
					index++;
				}
				return returnArray;
			} else
				return frozzenBallsArray;
		}
	}

	/// <summary>
	/// True once the last-level fail counter has reached idiotModeStartFail; the callers above test
	/// the threshold or the difficulty list before relying on it.
	/// </summary>
	public static bool IsIdiotModeCondition() {
		if (myUser.LastLevelFailCounter >= MetaData.idiotModeStartFail) {
			return true;
		} else
			return false;
	}

	/// <summary>
	/// Level index 5, shown as level 6, starts with 40 balls once tutorial 6 has been watched;
	/// every other case keeps the level's value.
	/// </summary>
	int SetLevelNumOfBallsOnStart(int numBallsOnStart) {
		switch (currentLevel) {
		case 5:
			if (TutorialManager.CheckIsTutorialWatched (6)) {
				return 40;
			}
			return numBallsOnStart;
		default:
			return numBallsOnStart;
		}
	}

	/// <summary>
	/// Loads layout file PathsJSON/path{n}, a JSON list with one entry per path, and creates one
	/// LevelPath per entry. Each path gets its curve anchors, its crossing list and its own freshly
	/// generated ball sequence; because the run counter is shared, one path's last run can continue
	/// into the next path's first balls. Super balls are applied only after every path exists,
	/// since they edit those ball arrays.
	/// </summary>
	void LoadLevelPaths(int numberOfPath) {
		TextAsset ta = Resources.Load<TextAsset> ("PathsJSON/path" + numberOfPath);
		List<object> paths = (List<object>)Json.Deserialize (ta.ToString ());
		Main.instance.pathsInLevel = new LevelPath[paths.Count];
		for (int i = 0; i < paths.Count; i++) {
			GameObject go = Instantiate (prefabLevelPath);
			go.name = "LevelPath" + (i + 1);
			go.transform.parent = Main.instance.bgRootObj.transform;
			// Paths sit at z -4 under the background root; the balls' root is later set to local z
			// -6.5.
			go.transform.position = new Vector3 (0, 0, -4);

			// Key for GetPathCrosses, e.g. layout 29 path 1 gives 29_1.
			string temp = numberOfPath + "_" + i;

			Main.instance.pathsInLevel[i] = go.GetComponent<LevelPath> ();
			Main.instance.pathsInLevel[i].pathCordinatesArray = GetPathCordinatesArray((List<object>) paths [i], i);
			Main.instance.pathsInLevel[i].pathCrosses = GetPathCrosses(temp);
			Main.instance.pathsInLevel[i].arrayOfBallsForPathCurrentLevel = GetArrayOfBallsForPathCurrentLevel (currentLevel);
            // Only z changes; x and y of the balls' root keep the prefab's values.
            Main.instance.pathsInLevel[i].rootOfBalls.transform.localPosition = new Vector3(Main.instance.pathsInLevel[i].rootOfBalls.transform.localPosition.x, Main.instance.pathsInLevel[i].rootOfBalls.transform.localPosition.y, -6.5f);
		}
		ActivateSuperBallsInGame ();
	}

	/// <summary>
	/// Builds one path's ball sequence in layers, each later layer overwriting earlier ones at the
	/// same index: a scripted opening for some level indexes and random runs elsewhere; percentage
	/// swap, skull, firework and pearl balls; fixed-position stone, lava, gummy-remover, gem, gold
	/// and silver balls; gummy, frozen and snow variants of whatever ball is already there; two
	/// per-level overrides; Halloween pumpkins. The parameter selects the opening and the
	/// overrides, everything else comes from static fields.
	/// </summary>
	public Balls[] GetArrayOfBallsForPathCurrentLevel(int currentLevel) {
		Balls[] arrayOfBalls;
		// Level type 1 uses a 10000-ball sequence and also writes that length into
		// numberOfBallsInCurrentLevel, which the loops below and later readers then see.
		if (levelType == 1) {
			numberOfBallsInCurrentLevel = 10000;
			arrayOfBalls = new Balls[numberOfBallsInCurrentLevel];
		} else {
			arrayOfBalls = new Balls[MetaData.numberOfBallsInCurrentLevel];
		}
		// A scripted opening needs the sequence to be longer than its highest fixed index, e.g. at
		// least 31 balls for index 5.
		switch (currentLevel) {
		case 0:
			arrayOfBalls [0] = new Balls ("blue", "ball_blue");
			arrayOfBalls [1] = new Balls ("red", "ball_red");
			arrayOfBalls [2] = new Balls ("red", "ball_red");
			arrayOfBalls [3] = new Balls ("green", "ball_green");
			for (int i = 4; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		case 1:
			arrayOfBalls [0] = new Balls ("blue", "ball_blue");
			arrayOfBalls [1] = new Balls ("blue", "ball_blue");
			arrayOfBalls [2] = new Balls ("red", "ball_red");
			arrayOfBalls [3] = new Balls ("green", "ball_green");
			for (int i = 4; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		case 2:
			arrayOfBalls [0] = new Balls ("blue", "ball_blue");
			arrayOfBalls [1] = new Balls ("blue", "ball_blue");
			arrayOfBalls [2] = new Balls ("green", "ball_green");
			arrayOfBalls [3] = new Balls ("red", "ball_red");
			arrayOfBalls [4] = new Balls ("red", "ball_red");
			arrayOfBalls [5] = new Balls ("red", "ball_red");
			arrayOfBalls [6] = new Balls ("purple", "ball_purple");
			arrayOfBalls [7] = new Balls ("purple", "ball_purple");
			arrayOfBalls [8] = new Balls ("red", "ball_red");
			arrayOfBalls [9] = new Balls ("red", "ball_red");
			arrayOfBalls [10] = new Balls ("blue", "ball_blue");
			arrayOfBalls [11] = new Balls ("green", "ball_green");
			arrayOfBalls [12] = new Balls ("green", "ball_green");
			arrayOfBalls [13] = new Balls ("green", "ball_green");
			arrayOfBalls [14] = new Balls ("blue", "ball_blue");
			arrayOfBalls [15] = new Balls ("purple", "ball_purple");
			arrayOfBalls [16] = new Balls ("blue", "ball_blue");
			arrayOfBalls [17] = new Balls ("blue", "ball_blue");
			for (int i = 18; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		case 3:
			arrayOfBalls [0] = new Balls ("red", "ball_red");
			arrayOfBalls [1] = new Balls ("green", "ball_green");
			for (int i = 2; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		case 4:
			arrayOfBalls [0] = new Balls ("red", "ball_red");
			arrayOfBalls [1] = new Balls ("red", "ball_red");
			arrayOfBalls [2] = new Balls ("yellow", "ball_yellow");
			arrayOfBalls [3] = new Balls ("red", "ball_red");
			arrayOfBalls [4] = new Balls ("red", "ball_red");
			arrayOfBalls [5] = new Balls ("yellow", "ball_yellow");
			arrayOfBalls [6] = new Balls ("red", "ball_red");
			arrayOfBalls [7] = new Balls ("red", "ball_red");
			arrayOfBalls [8] = new Balls ("blue", "ball_blue");
			arrayOfBalls [9] = new Balls ("blue", "ball_blue");
			arrayOfBalls [10] = new Balls ("red", "ball_red");
			arrayOfBalls [11] = new Balls ("yellow", "ball_yellow");
			arrayOfBalls [12] = new Balls ("yellow", "ball_yellow");
			arrayOfBalls [13] = new Balls ("red", "ball_red");
			arrayOfBalls [14] = new Balls ("blue", "ball_blue");
			arrayOfBalls [15] = new Balls ("blue", "ball_blue");
			for (int i = 16; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		case 5:
			// For this level the first ten balls are random and the scripted block follows them.
			for (int i = 0; i < 10; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			arrayOfBalls [10] = new Balls ("blue", "ball_blue");
			arrayOfBalls [11] = new Balls ("blue", "ball_blue");
			arrayOfBalls [12] = new Balls ("red", "ball_red");
			arrayOfBalls [13] = new Balls ("red", "ball_red");
			arrayOfBalls [14] = new Balls ("red", "ball_red");
			arrayOfBalls [15] = new Balls ("red", "ball_red");
			arrayOfBalls [16] = new Balls ("yellow", "ball_yellow");
			arrayOfBalls [17] = new Balls ("yellow", "ball_yellow");
			arrayOfBalls [18] = new Balls ("yellow", "ball_yellow");
			arrayOfBalls [19] = new Balls ("yellow", "ball_yellow");
			arrayOfBalls [20] = new Balls ("yellow", "ball_yellow");
			arrayOfBalls [21] = new Balls ("green", "ball_green");
			arrayOfBalls [22] = new Balls ("green", "ball_green");
			arrayOfBalls [23] = new Balls ("green", "ball_green");
			arrayOfBalls [24] = new Balls ("green", "ball_green");
			arrayOfBalls [25] = new Balls ("green", "ball_green");
			arrayOfBalls [26] = new Balls ("red", "ball_red");
			arrayOfBalls [27] = new Balls ("red", "ball_red");
			arrayOfBalls [28] = new Balls ("red", "ball_red");
			arrayOfBalls [29] = new Balls ("red", "ball_red");
			arrayOfBalls [30] = new Balls ("red", "ball_red");
			for (int i = 31; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		case 352:
			arrayOfBalls [0] = new Balls ("pearl", "ball_pearl");
			arrayOfBalls [1] = new Balls ("pearl", "ball_pearl");
			arrayOfBalls [2] = new Balls ("blue", "ball_blue");
			arrayOfBalls [3] = new Balls ("blue", "ball_blue");
			arrayOfBalls [4] = new Balls ("purple", "ball_purple");
			arrayOfBalls [5] = new Balls ("purple", "ball_purple");
			for (int i = 6; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		case 8:
			arrayOfBalls [0] = new Balls ("orange", "ball_orange");
			arrayOfBalls [1] = new Balls ("blue", "ball_blue");
			for (int i = 2; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		case 9:
			for (int i = 0; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		case 32:
			arrayOfBalls [0] = new Balls ("white", "ball_white");
			arrayOfBalls [1] = new Balls ("blue", "ball_blue");
			arrayOfBalls [2] = new Balls ("blue", "ball_blue");
			arrayOfBalls [3] = new Balls ("white", "ball_white");
			arrayOfBalls [4] = new Balls ("red", "ball_red");
			arrayOfBalls [5] = new Balls ("blue", "ball_blue");
			arrayOfBalls [6] = new Balls ("red", "ball_red");
			arrayOfBalls [7] = new Balls ("blue", "ball_blue");
			for (int i = 8; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		case 117:
			arrayOfBalls [0] = new Balls ("black", "ball_black");
			arrayOfBalls [1] = new Balls ("purple", "ball_purple");
			arrayOfBalls [2] = new Balls ("purple", "ball_purple");
			arrayOfBalls [3] = new Balls ("black", "ball_black");
			arrayOfBalls [4] = new Balls ("purple", "ball_purple");
			arrayOfBalls [5] = new Balls ("purple", "ball_purple");
			arrayOfBalls [6] = new Balls ("green", "ball_green");
			for (int i = 7; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		case 170:
			arrayOfBalls [0] = new Balls ("red", "ball_red");
			arrayOfBalls [1] = new Balls ("red", "ball_red");
			for (int i = 2; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		case 507:
			arrayOfBalls [0] = new Balls ("red", "ball_red");
			arrayOfBalls [1] = new Balls ("red", "ball_red");
			for (int i = 2; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		case 980:
			arrayOfBalls [0] = new Balls ("red", "ball_red");
			arrayOfBalls [1] = new Balls ("red", "ball_red");
			for (int i = 2; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		default:
			for (int i = 0; i < MetaData.numberOfBallsInCurrentLevel; i++) {
				arrayOfBalls [i] = GetRandomBallForPath (randomesFactorForBallsInPath);
			}
			break;
		}
		// Each percentage is of the whole sequence, rounded by Convert.ToInt32, e.g. 120 balls at
		// 2.5% gives 3 positions from GameLogic.GetTenRndBalls; only images in
		// typesOfAllRegularBalls get the _swap suffix on name and image.
		if (swapColorBallPercentage != 0f) {
			int swap = Convert.ToInt32 (arrayOfBalls.Length * (swapColorBallPercentage / 100));
			int[] swapArray = GameLogic.GetTenRndBalls (arrayOfBalls.Length, swap);
			for (int i = 0; i < swapArray.Length; i++) {
				if (GameSettings.typesOfAllRegularBalls.Contains (arrayOfBalls [swapArray [i]].image))
					arrayOfBalls [swapArray [i]] = new Balls (arrayOfBalls [swapArray [i]].ballName + "_swap", arrayOfBalls [swapArray [i]].image + "_swap");
			}
		}
		// Skull, firework and pearl placements replace whatever is at the chosen positions, so at
		// a shared index the later kind wins and pearl, applied last, wins over the other two.
		if (skullBallsInLevelPercentage != 0f) {
			int skull = Convert.ToInt32 (arrayOfBalls.Length * (skullBallsInLevelPercentage / 100));
			int[] skullArray = GameLogic.GetTenRndBalls (arrayOfBalls.Length, skull);
			for (int i = 0; i < skullArray.Length; i++) {
				arrayOfBalls [skullArray [i]] = new Balls ("skull", "ball_skull");
			}
		}
		if (fireworkBallsInLevelPercentage != 0f) {
			int firework = Convert.ToInt32 (arrayOfBalls.Length * (fireworkBallsInLevelPercentage / 100));
			int[] fireworkArray = GameLogic.GetTenRndBalls (arrayOfBalls.Length, firework);
			for (int i = 0; i < fireworkArray.Length; i++) {
				arrayOfBalls [fireworkArray [i]] = new Balls ("firework", "ball_firework");
			}
		}
		if (pearlBallPercentage != 0f) {
			int pearl = Convert.ToInt32 (arrayOfBalls.Length * (pearlBallPercentage / 100));
			int[] pearlArray = GameLogic.GetTenRndBalls (arrayOfBalls.Length, pearl);
			for (int i = 0; i < pearlArray.Length; i++) {
				arrayOfBalls [pearlArray [i]] = new Balls ("pearl", "ball_pearl");
			}
		}
		// Fixed positions from the level file, each of which must be a valid index. Null lava,
		// gummy-remover, gem and silver lists are replaced with empty arrays in the static fields,
		// so later readers can use Length without a null test.
		for (int i = 0; i < stoneBallsInLevel.Length; i++) {
			arrayOfBalls [stoneBallsInLevel [i]] = new Balls ("stone", "ball_stone");
		}
		if (lavaBallsInLevel != null) {
			for (int i = 0; i < lavaBallsInLevel.Length; i++) {
				arrayOfBalls [lavaBallsInLevel [i]] = new Balls ("lava", "ball_lava");
			}
		} else
			lavaBallsInLevel = new int[0];
		if (gummyRemoverBallsInLevel != null) {
			for (int i = 0; i < gummyRemoverBallsInLevel.Length; i++) {
				arrayOfBalls [gummyRemoverBallsInLevel [i]] = new Balls ("gummy_remover", "ball_gummy_remover");
			}
		} else
			gummyRemoverBallsInLevel = new int[0];
		if (gemBallsInLevel != null) {
			for (int i = 0; i < gemBallsInLevel.Length; i++) {
				arrayOfBalls [gemBallsInLevel[i]] = new Balls ("gem", "ball_gem");
			}
		} else
			gemBallsInLevel = new int[0];
		for (int i = 0; i < goldBallsInLevel.Length; i++) {
			arrayOfBalls [goldBallsInLevel[i]] = new Balls ("gold", "ball_gold");
		}
		if (silverBallsInLevel != null) {
			for (int i = 0; i < silverBallsInLevel.Length; i++) {
				arrayOfBalls [silverBallsInLevel [i]] = new Balls ("silver", "ball_silver");
			}
		} else
			silverBallsInLevel = new int[0];
		// Gummy balls wrap the ball already at the position: skull and firework are first swapped
		// for the level's first base type, a trailing _swap of five characters is stripped, and
		// pearl and lava balls are left alone. Example: name red_swap with image ball_red_swap
		// becomes red_gummy with image ball_red_gummy.
		for (int i = 0; i < gummyBallsInLevel.Length; i++) {
			string old_name = arrayOfBalls [gummyBallsInLevel[i]].ballName;
			string old_image = arrayOfBalls [gummyBallsInLevel[i]].image;
			if (old_image == "ball_skull" || old_image == "ball_firework") {
				old_name = typeOfballsInCurentLevel [0].ballName;
				old_image = typeOfballsInCurentLevel [0].image;
			}
			if (old_image.EndsWith ("_swap")) {
				old_name = old_name.Remove (old_name.Length - 5, 5);
				old_image = old_image.Remove (old_image.Length - 5, 5);
			}
			if (!old_image.EndsWith ("_pearl") && !old_image.EndsWith ("_lava"))
				arrayOfBalls [gummyBallsInLevel [i]] = new Balls (old_name + "_gummy", old_image + "_gummy");
		}
		// Same wrapping for frozen rows, with the row's level as suffix: ball_blue in row {12, 2}
		// becomes ball_blue_frozen2. Frozen runs after gummy, so a position in both lists ends up
		// as e.g. ball_red_gummy_frozen2.
		for (int i = 0; i < frozenBallsInLevel.Length/2; i++) {
			string old_name = arrayOfBalls [frozenBallsInLevel[i, 0]].ballName;
			string old_image = arrayOfBalls [frozenBallsInLevel[i, 0]].image;
			if (old_image == "ball_skull" || old_image == "ball_firework") {
				old_name = typeOfballsInCurentLevel [0].ballName;
				old_image = typeOfballsInCurentLevel [0].image;
			}
			if (old_image.EndsWith ("_swap")) {
				old_name = old_name.Remove (old_name.Length - 5, 5);
				old_image = old_image.Remove (old_image.Length - 5, 5);
			}
			if (!old_image.EndsWith ("_pearl") && !old_image.EndsWith ("_lava"))
				arrayOfBalls [frozenBallsInLevel[i, 0]] = new Balls (old_name + "_frozen" + frozenBallsInLevel[i, 1], old_image + "_frozen" + frozenBallsInLevel[i, 1]);
		}
		// Snow strips only _swap before appending _snow2; unlike gummy and frozen it has no skull,
		// firework, pearl or lava exceptions.
		if (snowBallsInLevel != null) {
			for (int i = 0; i < snowBallsInLevel.Length; i++) {
				string old_name = arrayOfBalls [snowBallsInLevel [i]].ballName;
				string old_image = arrayOfBalls [snowBallsInLevel [i]].image;
				if (old_image.EndsWith ("_swap")) {
					old_name = old_name.Remove (old_name.Length - 5, 5);
					old_image = old_image.Remove (old_image.Length - 5, 5);
				}
				arrayOfBalls [snowBallsInLevel [i]] = new Balls (old_name + "_snow2", old_image + "_snow2");
			}
		} else
			snowBallsInLevel = new int[0];
		// Per-level overrides applied after every overlay, so they win over all of them; level
		// index 410 needs at least 28 balls.
		switch (currentLevel) {
        case 410:
            arrayOfBalls[26] = new Balls("skull", "ball_skull");
            arrayOfBalls[27] = new Balls("skull", "ball_skull");
            break;
        case 590:
            arrayOfBalls[0] = new Balls("red", "ball_red");
            arrayOfBalls[1] = new Balls("firework", "ball_firework");
            break;
        default:
			break;
		}
		// Halloween arena levels without a stored arena score get pumpkin marks. Positions come
		// from the first 225 balls when the sequence is over 500 long, otherwise from the whole
		// sequence, and only balls whose name matches a base type qualify, so special and wrapped
		// balls are skipped. Balls is a struct, so the flag is set on the array element itself and
		// the base type entries stay untouched.
		if (SceneArena.inArenaFlag && myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN && !myUser.arena.arenaScores.ContainsKey (currentArenaLevel+1)) {
			int pumpkinCount = pumpkinNumer;
			int counter = 0;
			int arrayCount = arrayOfBalls.Length > 500 ? 225 : arrayOfBalls.Length;
			while (pumpkinCount > 0) {
				counter++;
				// Stops after 1000 attempts so too few qualifying balls cannot loop forever; marks
				// already placed stay.
				if (counter == 1000)
					break;
				int rndPumpkinPosition = UnityEngine.Random.Range(0, arrayCount);
				// An already marked position is retried without counting toward the pumpkins.
				if (arrayOfBalls [rndPumpkinPosition].pumpkinBall)
					continue;
				for (int i = 0; i < MetaData.typeOfballsInCurentLevel.Length; i++) {
					if (MetaData.typeOfballsInCurentLevel [i].ballName == arrayOfBalls [rndPumpkinPosition].ballName) {
						arrayOfBalls [rndPumpkinPosition].pumpkinBall = true;
						pumpkinCount--;
						break;
					}
				}
			}
		}
		return arrayOfBalls;
	}

	/// <summary>
	/// Applies the chosen super balls to the path arrays built by LoadLevelPaths, taking one from
	/// the player's stock for each. Outside the arena, an unwatched play-window tutorial pointer
	/// for the next 1-based level number forces its super ball on; the characters after the first
	/// nine of the pointer's target are parsed as a 1-based super-ball number. Level 171 with its
	/// tutorial unwatched returns before anything is consumed.
	/// </summary>
	void ActivateSuperBallsInGame() {
		if (MetaData.activatedSuperBalls == null)
			return;
		if (!SceneArena.inArenaFlag && GameSettings.tutorialPointerPlayWindow.ContainsKey (currentLevel + 1) && !TutorialManager.CheckIsTutorialWatched (currentLevel + 1)) {
			TutorialPointer tutorialPointer = GameSettings.tutorialPointerPlayWindow [currentLevel + 1];
			int superBallNumber = Convert.ToInt32 (tutorialPointer.target.Substring (9));
			MetaData.activatedSuperBalls [superBallNumber - 1] = true;
		}
		if (!SceneArena.inArenaFlag && currentLevel + 1 == 171 && !TutorialManager.CheckIsTutorialWatched (currentLevel + 1)) {
			return;
		}
		// Only flagged super balls the player still owns are used; each costs one and its 1-based
		// SuperBallUsed key is saved as false afterwards.
		for (int i = 0; i < MetaData.activatedSuperBalls.Length; i++) {
			if (!MetaData.activatedSuperBalls [i])
				continue;
			if (myUser.SuperBalls[i] > 0) {
				myUser.RemoveUserSuperBaill (i, 1);
				if (i == 0)
				{
					// Super ball 0 turns one ball in each tenth of every path into glass: a tenth
					// is length / 10 balls rounded down, and within it the first ball whose image
					// is in typesOfAllBalls is replaced. Example: 95 balls give tenths of 9,
					// covering indexes 0..89, so balls 90..94 are never chosen.
					for (int path = 0; path < Main.instance.pathsInLevel.Length; path++) {
						int divide = (int)(Main.instance.pathsInLevel [path].arrayOfBallsForPathCurrentLevel.Length*0.1f);
						for (int j = 0; j < 10; j++) {
							for (int k = 0; k < divide; k++) {
								if (GameSettings.typesOfAllBalls.Contains (Main.instance.pathsInLevel [path].arrayOfBallsForPathCurrentLevel [j*divide + k].image)) {
									Main.instance.pathsInLevel [path].arrayOfBallsForPathCurrentLevel [j*divide + k] = new Balls ("glass", "ball_glass");
									break;
								}	
							}
						}
					}
				}
				else if (i == 1) {
					// Super ball 1 puts a sticky ball at the head of the first path only. If the
					// head ball's image is not in typesOfAllBalls, the first ball further on whose
					// image is takes the head ball's value, and the head becomes sticky, so the
					// head ball is moved rather than lost.
					if (GameSettings.typesOfAllBalls.Contains (Main.instance.pathsInLevel [0].arrayOfBallsForPathCurrentLevel [0].image))
						Main.instance.pathsInLevel [0].arrayOfBallsForPathCurrentLevel [0] = new Balls ("sticky", "ball_sticky");
					else {
						for (int j = 1; j < Main.instance.pathsInLevel[0].arrayOfBallsForPathCurrentLevel.Length; j++) {
							if (GameSettings.typesOfAllBalls.Contains (Main.instance.pathsInLevel [0].arrayOfBallsForPathCurrentLevel [j].image)) {
								Main.instance.pathsInLevel [0].arrayOfBallsForPathCurrentLevel [j] = Main.instance.pathsInLevel [0].arrayOfBallsForPathCurrentLevel [0];
								Main.instance.pathsInLevel [0].arrayOfBallsForPathCurrentLevel [0] = new Balls ("sticky", "ball_sticky");
								break;
							}
						}
					}
				}
				SaveLoadData.Instance.SaveUserDataInstance ("SuperBallUsed" + (i + 1), false);
			}
		}
	}

	/// <summary>
	/// Fills the shooter queue with numberOfMoves balls; a move count of -1 gives an empty queue.
	/// The random picks go through GetRandomBallForShooter, which shares run state with the path
	/// generation.
	/// </summary>
	void LoadBallsForShootingCurrentLevel(int currentLevel) {
		if (numberOfMoves == -1) {
			arrayOfBallsForShootingCurrrentLevel = new Balls[0];
			return;
		}
		else
		arrayOfBallsForShootingCurrrentLevel = new Balls [numberOfMoves];
		// Compared with string.Empty, so only an empty string makes the first ball random;
		// otherwise slot 0 is built from the name with the ball_ prefix and slots from 1 are
		// random.
		if (firstShooterBall == string.Empty) {
			for (int i = 0; i < numberOfMoves; i++) {
				arrayOfBallsForShootingCurrrentLevel [i] = GetRandomBallForShooter ();
			}
		} else {
			arrayOfBallsForShootingCurrrentLevel [0] = new Balls (firstShooterBall, "ball_"+firstShooterBall);
			for (int i = 1; i < numberOfMoves; i++) {
				arrayOfBallsForShootingCurrrentLevel [i] = GetRandomBallForShooter ();
			}
		}
	}

	/// <summary>
	/// Adds GameSettings.rewindMovesAdded to both the move count and the queue, keeping existing
	/// balls in place. New balls are uniform picks from the base types, without the no-repeat rule
	/// of GetRandomBallForShooter. Example: 20 queued and 5 added gives 25 moves with slots 20..24
	/// new.
	/// </summary>
	public static void ExtendArrayOfBalls() {
		MetaData.numberOfMoves += GameSettings.rewindMovesAdded;
		Balls[] arrayTemp = new Balls[arrayOfBallsForShootingCurrrentLevel.Length + GameSettings.rewindMovesAdded];
		arrayOfBallsForShootingCurrrentLevel.CopyTo(arrayTemp, 0);
		for (int i = arrayOfBallsForShootingCurrrentLevel.Length; i < arrayOfBallsForShootingCurrrentLevel.Length + GameSettings.rewindMovesAdded; i++) {
			arrayTemp [i] = typeOfballsInCurentLevel [UnityEngine.Random.Range (0, typeOfballsInCurentLevel.Length)];
		}
		arrayOfBallsForShootingCurrrentLevel = arrayTemp;
	}

	/// <summary>
	/// Each Set* helper below returns its argument, or a GameSettings value where the argument is
	/// null or omitted; constants used as default parameter values must be compile-time constants
	/// in GameSettings.
	/// </summary>
	public static int SetSpeedOfBallInPath(int defaultSpeed = GameSettings.defaultSpeedOfBallInPath) {
		return defaultSpeed;
	}

	public static int SetSpeedOfShootedBall(int defaultSpeed = GameSettings.defaultSpeedOfShootedBall) {
		return defaultSpeed;
	}

	public static int SetNumberOfBalls(int defaultNumberOfBalls = GameSettings.defaultNumberOfBalls) {
		return defaultNumberOfBalls;
	}

	public static int SetPathNumberOfLevel(int defaultPathNumberOfLevel = GameSettings.defaultPathNumberOfLevel) {
		return defaultPathNumberOfLevel;
	}

	public static int SetBackgroundNumberOfLevel(int defaultBackgroundNumberOfLevel = GameSettings.defaultBackgroundNumberOfLevel) {
		return defaultBackgroundNumberOfLevel;
	}

	public static int SetTypeOfLevel(int defaultTypeOfLevel = GameSettings.defaultTypeOfLevel) {
		return defaultTypeOfLevel;
	}

	public static float SetTimeToCompleteLevel(float defaultTimeToCompleteLevel = GameSettings.defaultTimeToCompleteLevel) {
		return defaultTimeToCompleteLevel;
	}

	public static int SetNumberOfMovesInLevel(int defaultNumberOfMovesLevel = GameSettings.defaultNumberOfMovesLevel) {
		return defaultNumberOfMovesLevel;
	}

	public static string SetFirstBallInShooter(string defaultFirstBallInShooter = "") {
		return defaultFirstBallInShooter;
	}

    /// <summary>
    /// A null array gives GameSettings.defaultPowerUpArray instead.
    /// </summary>
    public static PowerUp[] SetPowerUpsInLevel(PowerUp[] defaultPowerUpArray = null)
    {
        if (defaultPowerUpArray == null)
        {
            return GameSettings.defaultPowerUpArray;
        }
        else
            return defaultPowerUpArray;
    }

	public static int[] SetRandomesFactorInLevel(int[] defaultRandomesFactor = null) {
		if (defaultRandomesFactor == null) {
			return GameSettings.defaultRandomesFactorForBallsInPath;
		}
		else
			return defaultRandomesFactor;
	}

	/// <summary>
	/// Null gives the GameSettings default list; otherwise each name becomes a Balls with image
	/// ball_ plus the name and pumpkinBall false.
	/// </summary>
	public static Balls[] SetBallsTypeForCurrentLevel(string[] defaultBallsInCurrentLevel) {
		if (defaultBallsInCurrentLevel == null) {
			return GameSettings.defaultBallsInCurrentLevel;
		}
		else {
			Balls[] arrayOfBalls = new Balls[defaultBallsInCurrentLevel.Length];
			for (int i = 0; i < defaultBallsInCurrentLevel.Length; i++) {
				Balls balls;
				balls.ballName = defaultBallsInCurrentLevel [i];
				balls.image = "ball_" + defaultBallsInCurrentLevel [i];
                balls.pumpkinBall = false;
				arrayOfBalls [i] = balls;
			}
			return arrayOfBalls;
		}
	}

	public static int SetNumberOfBallsOnStartInit(int defaultNumberOfBallOnStartInit = GameSettings.defaultNumberOfBallOnStartInit) {
		return defaultNumberOfBallOnStartInit;
	}

	public static float SetPercentageWhenInitBallSlow(float defaultPercentageWhenInitBallSlow = GameSettings.defaultPercentageWhenInitBallSlow) {
		return defaultPercentageWhenInitBallSlow;
	}

	/// <summary>
	/// Null falls back to the GameSettings default and, when that is null too, to an empty
	/// collection; this helper and the five after it never return null.
	/// </summary>
	public static int[] SetStoneBallsInLevel(int[] defaultStoneBallsInLevel = null) {
		if (defaultStoneBallsInLevel == null) {
			if (GameSettings.defaultStoneBallsInLevel != null)
				return GameSettings.defaultStoneBallsInLevel;
			else
				return new int[]{ };
		} else
			return defaultStoneBallsInLevel;
	}

	public static int[] SetGummyBallsInLevel(int[] defaultGummyBallsInLevel = null) {
		if (defaultGummyBallsInLevel == null) {
			if (GameSettings.defaultGummyBallsInLevel != null)
				return GameSettings.defaultGummyBallsInLevel;
			else
				return new int[]{ };
		} else
			return defaultGummyBallsInLevel;
	}

	public static int[] SetLavaBallsInLevel(int[] defaultLavaBallsInLevel = null) {
		if (defaultLavaBallsInLevel == null) {
			if (GameSettings.defaultLavaBallsInLevel != null)
				return GameSettings.defaultLavaBallsInLevel;
			else
				return new int[]{ };
		} else
			return defaultLavaBallsInLevel;
	}

	public static int[] SetGummyRemoverBallsInLevel(int[] defaultGummyRemoverBallsInLevel = null) {
		if (defaultGummyRemoverBallsInLevel == null) {
			if (GameSettings.defaultGummyRemoverBallsInLevel != null)
				return GameSettings.defaultGummyRemoverBallsInLevel;
			else
				return new int[]{ };
		} else
			return defaultGummyRemoverBallsInLevel;
	}

	public static float[] SetFlowerAppearanceTimeInLevel(float[] defaultFlowerTime = null) {
		if (defaultFlowerTime == null) {
			if (GameSettings.defaultFlowerTime != null)
				return GameSettings.defaultFlowerTime;
			else
				return new float[]{ };
		} else
			return defaultFlowerTime;
	}

	public static Dictionary<string, int> SetCylevexOrderRequiredBalls(Dictionary<string, int> defaultCylevexOrderRequiredBalls = null) {
		if (defaultCylevexOrderRequiredBalls == null) {
			if (GameSettings.defaultWokaOrderRequiredBalls != null)
				return GameSettings.defaultWokaOrderRequiredBalls;
			else
				return new Dictionary<string, int>() { };
		} else
			return defaultCylevexOrderRequiredBalls;
	}

	/// <summary>
	/// These return the GameSettings value directly, with no further empty fallback when it is
	/// null.
	/// </summary>
	public static int[,] SetFrozenBallsInLevel(int[,] defaultFrozzenBallsInLevel = null) {
		if (defaultFrozzenBallsInLevel == null)
			return GameSettings.defaultFrozzenBallsInLevel;
		else
			return defaultFrozzenBallsInLevel;
	}

	public static int[] SetGoldBallsInLevel(int[] defaultGoldBallsInLevel = null) {
		if (defaultGoldBallsInLevel == null)
			return GameSettings.defaultGoldBallsInLevel;
		else
			return defaultGoldBallsInLevel;
	}

	public static int[] SetSilverBallsInLevel(int[] defaultsilverBallsInLevel = null) {
		if (defaultsilverBallsInLevel == null)
			return GameSettings.defaultSilverBallsInLevel;
		else
			return defaultsilverBallsInLevel;
	}

	public static int[] SetSnowBallsInLevel(int[] defaultSnowBallsInLevel = null) {
		if (defaultSnowBallsInLevel == null)
			return GameSettings.defaultSnowBallsInLevel;
		else
			return defaultSnowBallsInLevel;
	}

	public static int[] SetIdiotModeDifficulty(int[] defaultIdiotModeDifficulty = null) {
		if (defaultIdiotModeDifficulty == null)
			return GameSettings.defaultIdiotModeDifficulty;
		else
			return defaultIdiotModeDifficulty;
	}

	public static int SetIdiotModeStartFail(int defaultIdiotModeStartFail = 0) {
		return defaultIdiotModeStartFail;
	}

	public static float[] SetHoleFrozzingTime(float[] defaultHoleFrozzingTime = null) {
		if (defaultHoleFrozzingTime == null)
			return GameSettings.defaultHoleFrozingTime;
		else
			return defaultHoleFrozzingTime;
	}

	public static float SetSwapColorPercentage(float defaultSwapColorPercentage = 0) {
		return defaultSwapColorPercentage;
	}

	/// <summary>
	/// Turns one path's JSON entries into world points and then into curve anchors.
	/// </summary>
	private float[][] GetPathCordinatesArray(List<object> listOfPaths, int pathIndex) {
		List<Vector3> inputPointsOfPath = ProcessJson (listOfPaths);
		return SetPointsOfPath (inputPointsOfPath);
	}

	/// <summary>
	/// Shooter positions keyed by path layout number; layouts 85, 89, 90, 99, 101, 103, 108 and 118
	/// return two shooters, the other listed layouts one, and unlisted layouts a single shooter at
	/// the origin.
	/// </summary>
	Vector3[] GetCordinatesOfShooterForCurrentLevel(int numberOfPath) {
		switch (numberOfPath) {
		case 1:
			return new Vector3[ ] {new Vector3(0.981f, -0.35f)}; 
		case 2:
			return new Vector3[ ] {new Vector3(0.633f, -0.058f)};
		case 3:
			return new Vector3[ ] {new Vector3(0.917f, -0.357f)};
		case 4:
			return new Vector3[ ] {new Vector3(0.64f, -0.095f)};
		case 5:
			return new Vector3[ ] {new Vector3(0.78f, -0.43f)};
		case 6:
			return new Vector3[ ] {new Vector3(1.59f, -0.51f)};
		case 7:
			return new Vector3[ ] {new Vector3(0.56f, 0.03f)};
		case 8:
			return new Vector3[ ] {new Vector3(0.54f, -2.91f)};
		case 9:
			return new Vector3[ ] {new Vector3(3.24f, 0.1f)};
		case 10:
			return new Vector3[ ] {new Vector3(1.67f, -0.13f)};
		case 11:
			return new Vector3[ ] {new Vector3(1.94f, 0.39f)};
		case 12:
			return new Vector3[ ] {new Vector3(1.44f, 0f)};
		case 13:
			return new Vector3[ ] {new Vector3(1.31f, 0.39f)};
		case 14:
			return new Vector3[ ] {new Vector3(1.56f, 0f)};
		case 15:
			return new Vector3[ ] {new Vector3(1.19f, 0.37f)};
		case 16:
			return new Vector3[ ] {new Vector3(1.19f, 0.37f)};
		case 17:
			return new Vector3[ ] {new Vector3(2.96f, 0.07f)};
		case 18:
			return new Vector3[ ] {new Vector3(2.41f, -0.15f)};
		case 19:
			return new Vector3[ ] {new Vector3(0.51f, 0.06f)};
		case 20:
			return new Vector3[ ] {new Vector3(0.14f, -0.09f)};
		case 21:
			return new Vector3[ ] {new Vector3(2.96f, 0.07f)};
		case 22:
			return new Vector3[ ] {new Vector3(1.87f, 2.81f)};
		case 23:
			return new Vector3[ ] {new Vector3(0.94f, 0f)};
		case 24:
			return new Vector3[ ] {new Vector3(1.34f, 0.54f)};
		case 25:
			return new Vector3[ ] {new Vector3(1.04f, -0.28f)};
		case 26:
			return new Vector3[ ] {new Vector3(0.57f, -0.43f)};
		case 27:
			return new Vector3[ ] {new Vector3(0.57f, -0.43f)};
		case 28:
			return new Vector3[ ] {new Vector3(0.84f, -2.79f)};
		case 29:
			return new Vector3[ ] {new Vector3(1.4f, 0f)};
		case 30:
			return new Vector3[ ] {new Vector3(1.19f, 0.37f)};
		case 31:
			return new Vector3[ ] {new Vector3(0.3f, 0.42f)};
		case 32:
			return new Vector3[ ] {new Vector3(1.31f, -0.58f)};
		case 33:
			return new Vector3[ ] {new Vector3(0.67f, -0.22f)};
		case 34:
			return new Vector3[ ] {new Vector3(1.98f, -0.61f)};
		case 35:
			return new Vector3[ ] {new Vector3(0.64f, 0f)};
		case 36:
			return new Vector3[ ] {new Vector3(0.64f, 0.05f)};
		case 37:
			return new Vector3[ ] {new Vector3(2.04f, -0.23f)};
		case 38:
			return new Vector3[ ] {new Vector3(0.72f, -0.26f)};
		case 39:
			return new Vector3[ ] {new Vector3(1.45f, 0.4f)};
		case 40:
			return new Vector3[ ] {new Vector3(0.87f, 1.38f)};
		case 41:
			return new Vector3[ ] {new Vector3(1.18f, 0.03f)};
		case 42:
			return new Vector3[ ] {new Vector3(1.67f, -0.13f)};
		case 43:
			return new Vector3[ ] {new Vector3(1.44f, -0.80f)};
		case 44:
			return new Vector3[ ] {new Vector3(1.78f, -0.33f)};
		case 45:
			return new Vector3[ ] {new Vector3(0.65f, -0.74f)};
		case 46:
			return new Vector3[ ] {new Vector3(1.19f, -0.58f)};
		case 48:
			return new Vector3[ ] {new Vector3(1.34f, -1.03f)};
		case 49:
			return new Vector3[ ] {new Vector3(-1.19f, -2.03f)};
		case 50:
			return new Vector3[ ] {new Vector3(-0.37f, -0.92f)};
		case 51:
			return new Vector3[ ] {new Vector3(1.12f, -0.07f)};
		case 52:
			return new Vector3[ ] {new Vector3(0.98f, -3.44f)};
		case 54:
			return new Vector3[ ] {new Vector3(1.10f, 0.47f)};
		case 55:
			return new Vector3[ ] {new Vector3(1f, -0.20f)};
		case 56:
			return new Vector3[ ] {new Vector3(-1.17f, 1.09f)};
		case 58:
			return new Vector3[ ] {new Vector3(0.76f, 0.18f)};
		case 59:
			return new Vector3[ ] {new Vector3(3.15f, -3.24f)};
		case 60:
			return new Vector3[ ] {new Vector3(0.25f, -0.66f)};
		case 61:
			return new Vector3[ ] {new Vector3(0.64f, 0.38f)};
		case 62:
			return new Vector3[ ] {new Vector3(1.26f, 0.95f)};
		case 63:
			return new Vector3[ ] {new Vector3(1.28f, -0.84f)};
		case 64:
			return new Vector3[ ] {new Vector3(4.50f, 2.37f)};
		case 65:
			return new Vector3[ ] {new Vector3(1.89f, 0.45f)};
		case 66:
			return new Vector3[ ] {new Vector3(-0.34f, 1.21f)};
		case 67:
			return new Vector3[ ] {new Vector3(2.05f, -0.03f)};
		case 68:
			return new Vector3[ ] {new Vector3(1.07f, 0.08f)};
		case 69:
			return new Vector3[ ] {new Vector3(2.73f, -0.07f)};
		case 70:
			return new Vector3[ ] {new Vector3(0.48f, -0.1f)};
		case 71:
			return new Vector3[ ] {new Vector3(2.01f, 0.38f)};
		case 72:
			return new Vector3[ ] {new Vector3(0.85f, -0.36f)};
		case 73:
			return new Vector3[ ] {new Vector3(1.74f, -0.97f)};
		case 74:
			return new Vector3[ ] {new Vector3(0.57f, 3.04f)};
		case 75:
			return new Vector3[ ] {new Vector3(0.37f, 0.14f)};
		case 76:
			return new Vector3[ ] {new Vector3(0.96f, -0.15f)};
		case 77:
			return new Vector3[ ] {new Vector3(1.30f, -0.03f)};
		case 78:
			return new Vector3[ ] {new Vector3(1.24f, -0.14f)};
		case 79:
			return new Vector3[ ] {new Vector3(0.27f, -0.41f)};
		case 80:
			return new Vector3[ ] {new Vector3(3f, -0.50f)};
		case 81:
			return new Vector3[ ] {new Vector3(0.1f, 0.85f)};
		case 82:
			return new Vector3[ ] {new Vector3(-0.06f, -1f)};
		case 83:
			return new Vector3[ ] {new Vector3(2.02f, -0.87f)};
		case 85:
			return new Vector3[ ] {new Vector3(3.81f, -0.94f), new Vector3(-1.13f, 1.47f)};
		case 86:
			return new Vector3[ ] {new Vector3(1.25f, 0.05f)};
		case 87:
			return new Vector3[ ] {new Vector3(1.68f, 0.75f)};
		case 88:
			return new Vector3[ ] {new Vector3(0.92f, -1.9f)};
		case 89:
			return new Vector3[ ] {new Vector3(3.78f, -0.10f), new Vector3(-1.47f, -0.14f)};
		case 90:
			return new Vector3[ ] {new Vector3(3.45f, 1.1f), new Vector3(-1.23f, -1.75f)};
		case 91:
			return new Vector3[ ] {new Vector3(1.34f, 0f)};
		case 92:
			return new Vector3[ ] {new Vector3(0.92f, 0.38f)};
		case 93:
			return new Vector3[ ] {new Vector3(1.31f, 1.33f)};
		case 94:
			return new Vector3[ ] {new Vector3(0.97f, 1.48f)};
		case 95:
			return new Vector3[ ] {new Vector3(1.48f, -0.73f)};
		case 96:
			return new Vector3[ ] {new Vector3(1.27f, 0f)};
		case 97:
			return new Vector3[ ] {new Vector3(-0.02f, -0.72f)};
		case 98:
			return new Vector3[ ] {new Vector3(2.25f, 0.32f)};
		case 99:
			return new Vector3[ ] {new Vector3(3.51f, 0.12f), new Vector3(-1.14f, 0.05f)};
		case 100:
			return new Vector3[ ] {new Vector3(1.52f, -0.28f)};
		case 101:
			return new Vector3[ ] {new Vector3(-1.18f, 0.81f), new Vector3(3.74f, -1.4f)};
		case 102:
			return new Vector3[ ] {new Vector3(3.09f, 0.09f)};
		case 103:
			return new Vector3[ ] {new Vector3(3.04f, 1.54f), new Vector3(-1.00f, -1.79f)};
		case 105:
			return new Vector3[ ] {new Vector3(1.2f, -0.69f)};
		case 106:
			return new Vector3[ ] {new Vector3(0.31f, -1.07f)};
		case 107:
			return new Vector3[ ] {new Vector3(0.99f, 1.32f)};
		case 108:
			return new Vector3[ ] {new Vector3(3.16f, -0.26f), new Vector3(-0.71f, 0.22f)};
		case 109:
			return new Vector3[ ] {new Vector3(-0.17f, -0.99f)};
		case 110:
			return new Vector3[ ] {new Vector3(1.90f, -0.83f)};
		case 112:
			return new Vector3[ ] {new Vector3(0, 0)};
		case 113:
			return new Vector3[ ] {new Vector3(0.59f, 0.03f)};
		case 115:
			return new Vector3[ ] {new Vector3(1.68f, -0.12f)};
		case 117:
			return new Vector3[ ] {new Vector3(0.80f, 0.46f)};
		case 118:
			return new Vector3[ ] {new Vector3(-0.59f, -0.41f), new Vector3(3.38f, -0.41f)};
		case 120:
			return new Vector3[ ] {new Vector3(0.94f, 0f)};
		case 122:
			return new Vector3[ ] {new Vector3(2.12f, -0.56f)};
		case 123:
			return new Vector3[ ] {new Vector3(1.25f, 0.63f)};
		case 124:
			return new Vector3[ ] {new Vector3(2.34f, -0.44f)};
		case 125:
			return new Vector3[ ] {new Vector3(1.77f, 0.18f)};
		case 126:
			return new Vector3[ ] {new Vector3(-2.58f, -2.54f)};
		case 127:
			return new Vector3[ ] {new Vector3(2.38f, -0.15f)};
		case 128:
			return new Vector3[ ] {new Vector3(1.09f, 2.54f)};
		case 129:
			return new Vector3[ ] {new Vector3(0.82f, 0.38f)};
		case 131:
			return new Vector3[ ] {new Vector3(2.42f, 1.08f)};
		case 132:
			return new Vector3[ ] {new Vector3(1.29f, -0.50f)};
		case 133:
			return new Vector3[ ] {new Vector3(1.29f, -0.46f)};
		case 134:
			return new Vector3[ ] {new Vector3(1.53f, 0.30f)};
		default:
			return new Vector3[ ] {new Vector3(0, 0)};
		}
	}

	/// <summary>
	/// Two flower positions per path layout; unlisted layouts put both at the origin.
	/// </summary>
	Vector3[] GetCordinatesForFlowers(int numberOfPath) {
		Vector3[] returnArray = new Vector3[2];
		switch (numberOfPath) {
		case 1:
			returnArray[0] = new Vector3(-2.93f, -3.24f);
			returnArray[1] = new Vector3(-1.46f, 2.66f);
			break;
		case 2:
			returnArray[0] = new Vector3(-2.59f, 2.95f);
			returnArray[1] = new Vector3(3.36f, -3.30f);
			break;
		case 3:
			returnArray[0] = new Vector3(4.36f, -3.31f);
			returnArray[1] = new Vector3(-1.89f, 2.7f);
			break;
		case 4:
			returnArray[0] = new Vector3(-2.40f, 3.07f);
			returnArray[1] = new Vector3(3.15f, -3.34f);
			break;
		case 5:
			returnArray[0] = new Vector3(4.43f, -2.06f);
			returnArray[1] = new Vector3(-1.18f, 2.45f);
			break;
		case 6:
			returnArray[0] = new Vector3(3.61f, 2.62f);
			returnArray[1] = new Vector3(-2.89f, 3.03f);
			break;
		case 7:
			returnArray[0] = new Vector3(-3.62f, 2.78f);
			returnArray[1] = new Vector3(5.31f, 3.38f);
			break;
		case 8:
			returnArray[0] = new Vector3(-3.62f, 2.78f);
			returnArray[1] = new Vector3(5.31f, 3.38f);
			break;
		case 9:
			returnArray[0] = new Vector3(-0.70f, 1.55f);
			returnArray[1] = new Vector3(-0.74f, -1.93f);
			break;
		case 10:
			returnArray[0] = new Vector3(-2.21f, -3.36f);
			returnArray[1] = new Vector3(5.16f, -3.42f);
			break;
		case 11:
			returnArray[0] = new Vector3(-2.74f, 3.28f);
			returnArray[1] = new Vector3(-1.22f, -1.82f);
			break;
		case 12:
			returnArray[0] = new Vector3(4.94f, 3.37f);
			returnArray[1] = new Vector3(-2.69f, 2.25f);
			break;
		case 13:
			returnArray[0] = new Vector3(-1.388f, -2.251f);
			returnArray[1] = new Vector3(4.39f, -2.09f);
			break;
		case 14:
			returnArray[0] = new Vector3(-1.76f, 3.28f);
			returnArray[1] = new Vector3(-1.86f, -3.35f);
			break;
		case 15:
			returnArray[0] = new Vector3(-2.14f, 3.38f);
			returnArray[1] = new Vector3(3.81f, 3.41f);
			break;
		case 16:
			returnArray[0] = new Vector3(5.63f, -2.68f);
			returnArray[1] = new Vector3(-3.12f, -1.32f);
			break;
		case 17:
			returnArray[0] = new Vector3(-1.73f, -3.39f);
			returnArray[1] = new Vector3(-2.42f, 3.39f);
			break;
		case 18:
			returnArray[0] = new Vector3(-2.22f, 3.29f);
			returnArray[1] = new Vector3(-1.53f, -1.67f);
			break;
		case 19:
			returnArray[0] = new Vector3(-2.08f, 3.34f);
			returnArray[1] = new Vector3(-2.13f, -3.31f);
			break;
		case 20:
			returnArray[0] = new Vector3(-2.85f, 3.42f);
			returnArray[1] = new Vector3(4.44f, 3.50f);
			break;
		case 21:
			returnArray[0] = new Vector3(-2.07f, 3.22f);
			returnArray[1] = new Vector3(-2.39f, -3.21f);
			break;
		case 22:
			returnArray[0] = new Vector3(3.80f, -3.40f);
			returnArray[1] = new Vector3(-1.46f, -0.85f);
			break;
		case 23:
			returnArray[0] = new Vector3(4.26f, 2.45f);
			returnArray[1] = new Vector3(4.74f, -1.59f);
			break;
		case 24:
			returnArray[0] = new Vector3(1.11f, -1.82f);
			returnArray[1] = new Vector3(4.56f, 3.37f);
			break;
		case 25:
			returnArray[0] = new Vector3(4.18f, 3.40f);
			returnArray[1] = new Vector3(3.27f, -3.35f);
			break;
		case 26:
			returnArray[0] = new Vector3(-1.71f, 3.09f);
			returnArray[1] = new Vector3(-2.08f, -3.22f);
			break;
		case 27:
			returnArray[0] = new Vector3(-1.71f, 3.09f);
			returnArray[1] = new Vector3(-2.08f, -3.22f);
			break;
		case 28:
			returnArray[0] = new Vector3(0.93f, 3.26f);
			returnArray[1] = new Vector3(4.93f, 0.55f);
			break;
		case 29:
			returnArray[0] = new Vector3(5f, -3.29f);
			returnArray[1] = new Vector3(-2.76f, 3);
			break;
		case 30:
			returnArray[0] = new Vector3(3.97f, -0.34f);
			returnArray[1] = new Vector3(2.48f, -2.30f);
			break;
		case 31:
			returnArray[0] = new Vector3(4.47f, -3.33f);
			returnArray[1] = new Vector3(3.89f, 3.30f);
			break;
		case 32:
			returnArray[0] = new Vector3(5.33f, 1.90f);
			returnArray[1] = new Vector3(5.31f, -3.39f);
			break;
		case 33:
			returnArray[0] = new Vector3(4.29f, 3.22f);
			returnArray[1] = new Vector3(-2.1f, -3.38f);
			break;
		case 34:
			returnArray[0] = new Vector3(4.22f, 2.94f);
			returnArray[1] = new Vector3(-0.88f, 2.47f);
			break;
		case 35:
			returnArray[0] = new Vector3(-2.11f, -3.15f);
			returnArray[1] = new Vector3(-1.67f, 2.42f);
			break;
		case 36:
			returnArray[0] = new Vector3(-2.22f, 3.34f);
			returnArray[1] = new Vector3(4.82f, -3.42f);
			break;
		case 37:
			returnArray[0] = new Vector3(-2.02f, 3.09f);
			returnArray[1] = new Vector3(-2.07f, -3.22f);
			break;
		case 38:
			returnArray[0] = new Vector3(-2.02f, 3.09f);
			returnArray[1] = new Vector3(3.12f, -3.15f);
			break;
		case 39:
			returnArray[0] = new Vector3(1.42f, 3.11f);
			returnArray[1] = new Vector3(1.31f, -2.33f);
			break;
		case 40:
			returnArray[0] = new Vector3(-2.64f, -2.56f);
			returnArray[1] = new Vector3(-1.86f, 0.96f);
			break;
		case 41:
			returnArray[0] = new Vector3(-2.51f, 3.35f);
			returnArray[1] = new Vector3(5.18f, -3.29f);
			break;
		case 42:
			returnArray[0] = new Vector3(-2.21f, -3.36f);
			returnArray[1] = new Vector3(5.16f, -3.42f);
			break;
		case 43:
			returnArray[0] = new Vector3(-1.63f, -3.34f);
			returnArray[1] = new Vector3(4.03f, -3.46f);
			break;
		case 44:
			returnArray[0] = new Vector3(-2.81f, 3.33f);
			returnArray[1] = new Vector3(4.80f, -3.24f);
			break;
		case 45:
			returnArray[0] = new Vector3(4.45f, 3.00f);
			returnArray[1] = new Vector3(-2.14f, 2.86f);
			break;
		case 46:
			returnArray[0] = new Vector3(-1.90f, -3.19f);
			returnArray[1] = new Vector3(4.71f, 3.28f);
			break;
		case 48:
			returnArray[0] = new Vector3(4.75f, 3.18f);
			returnArray[1] = new Vector3(-2.28f, 3.10f);
			break;
		case 49:
			returnArray[0] = new Vector3(-1.31f, 1.28f);
			returnArray[1] = new Vector3(4.51f, 0.13f);
			break;
		case 50:
			returnArray[0] = new Vector3(2.11f, -2.03f);
			returnArray[1] = new Vector3(-2.58f, 1.88f);
			break;
		case 51:
			returnArray[0] = new Vector3(4.62f, 3.28f);
			returnArray[1] = new Vector3(-2.45f, 3.35f);
			break;
		case 52:
			returnArray[0] = new Vector3(0.45f, -0.86f);
			returnArray[1] = new Vector3(4.69f, 0.21f);
			break;
		case 53:
			returnArray[0] = new Vector3(-2.55f, -0.14f);
			returnArray[1] = new Vector3(-2.06f, 3.19f);
			break;
		case 54:
			returnArray[0] = new Vector3(4.99f, -3.27f);
			returnArray[1] = new Vector3(-1.32f, 3.31f);
			break;
		case 55:
			returnArray[0] = new Vector3(4.25f, -3.18f);
			returnArray[1] = new Vector3(-2.18f, 3.24f);
			break;
		case 56:
			returnArray[0] = new Vector3(-2.50f, -1.89f);
			returnArray[1] = new Vector3(4.51f, 0.61f);
			break;
		case 58:
			returnArray[0] = new Vector3(2.47f, -3.14f);
			returnArray[1] = new Vector3(4.91f, 1.37f);
			break;
		case 59:
			returnArray[0] = new Vector3(0.06f, 0.26f);
			returnArray[1] = new Vector3(4.57f, 0.97f);
			break;
		case 60:
			returnArray[0] = new Vector3(-1.55f, 2.42f);
			returnArray[1] = new Vector3(2.07f, 3.29f);
			break;
		case 61:
			returnArray[0] = new Vector3(3.24f, -2.36f);
			returnArray[1] = new Vector3(-2.98f, 3.30f);
			break;
		case 62:
			returnArray[0] = new Vector3(5.92f, -3.41f);
			returnArray[1] = new Vector3(-3.85f, 3.42f);
			break;
		case 63:
			returnArray[0] = new Vector3(-2.78f, 3.36f);
			returnArray[1] = new Vector3(1.30f, 3.53f);
			break;
		case 64:
			returnArray[0] = new Vector3(-1.75f, -2.19f);
			returnArray[1] = new Vector3(-2.21f, 3.49f);
			break;
		case 65:
			returnArray[0] = new Vector3(5.12f, -3.39f);
			returnArray[1] = new Vector3(-2.01f, 2.35f);
			break;
		case 66:
			returnArray[0] = new Vector3(-2.37f, 3.21f);
			returnArray[1] = new Vector3(-2f, -3.16f);
			break;
		case 67:
			returnArray[0] = new Vector3(4.03f, -1.91f);
			returnArray[1] = new Vector3(-1.58f, 3.03f);
			break;
		case 68:
			returnArray[0] = new Vector3(-2.3f, -3.42f);
			returnArray[1] = new Vector3(3.73f, -2.03f);
			break;
		case 69:
			returnArray[0] = new Vector3(5.54f, -3.67f);
			returnArray[1] = new Vector3(-2.19f, -3.62f);
			break;
		case 70:
			returnArray[0] = new Vector3(4.35f, 3.29f);
			returnArray[1] = new Vector3(-1.47f, 2.07f);
			break;
		case 71:
			returnArray[0] = new Vector3(4.89f, 3.37f);
			returnArray[1] = new Vector3(-2.38f, -3.32f);
			break;
		case 72:
			returnArray[0] = new Vector3(-1.92f, 3.38f);
			returnArray[1] = new Vector3(2.99f, -3.51f);
			break;
		case 73:
			returnArray[0] = new Vector3(-2.69f, 3.40f);
			returnArray[1] = new Vector3(2.68f, 3.23f);
			break;
		case 74:
			returnArray[0] = new Vector3(-3.41f, 0.42f);
			returnArray[1] = new Vector3(5.61f, -0.75f);
			break;
		case 75:
			returnArray[0] = new Vector3(5.3f, 3.2f);
			returnArray[1] = new Vector3(-1.51f, 3.44f);
			break;
		case 76:
			returnArray[0] = new Vector3(-2.27f, 3.35f);
			returnArray[1] = new Vector3(5.16f, -3.51f);
			break;
		case 77:
			returnArray[0] = new Vector3(1.05f, -3.52f);
			returnArray[1] = new Vector3(-2.63f, 2.31f);
			break;
		case 78:
			returnArray[0] = new Vector3(-0.98f, -3.54f);
			returnArray[1] = new Vector3(3.44f, -3.64f);
			break;
		case 79:
			returnArray[0] = new Vector3(5.22f, -3.40f);
			returnArray[1] = new Vector3(-0.45f, 2.39f);
			break;
		case 80:
			returnArray[0] = new Vector3(-0.95f, 0.54f);
			returnArray[1] = new Vector3(5.02f, -3.33f);
			break;
		case 81:
			returnArray[0] = new Vector3(4.42f, -3.21f);
			returnArray[1] = new Vector3(2.65f, 2.69f);
			break;
		case 82:
			returnArray[0] = new Vector3(4.74f, -1.87f);
			returnArray[1] = new Vector3(-2.82f, 3.22f);
			break;
		case 83:
			returnArray[0] = new Vector3(-2.07f, 2.89f);
			returnArray[1] = new Vector3(5.05f, 3.15f);
			break;
		case 86:
			returnArray[0] = new Vector3(-2.36f, 2.89f);
			returnArray[1] = new Vector3(4.57f, -3.01f);
			break;
		case 87:
			returnArray[0] = new Vector3(-2.17f, 2.69f);
			returnArray[1] = new Vector3(5.26f, -3.08f);
			break;
		case 88:
			returnArray[0] = new Vector3(-1.54f, -0.44f);
			returnArray[1] = new Vector3(5.21f, 2.37f);
			break;
		case 89:
			returnArray[0] = new Vector3(-3.34f, 3.14f);
			returnArray[1] = new Vector3(5.97f, 2.27f);
			break;
		case 90:
			returnArray[0] = new Vector3(-3.05f, 3.29f);
			returnArray[1] = new Vector3(2.57f, -3.40f);
			break;
		case 91:
			returnArray[0] = new Vector3(5.14f, 2.5f);
			returnArray[1] = new Vector3(-1.87f, 3.32f);
			break;
        case 92:
			returnArray[0] = new Vector3(-1.54f, -2.37f);
			returnArray[1] = new Vector3(4.68f, 1.16f);
			break;
		case 93:
			returnArray[0] = new Vector3(5.6f, -3.17f);
			returnArray[1] = new Vector3(-1.95f, -2f);
			break;
		case 94:
			returnArray[0] = new Vector3(5.74f, 0.94f);
			returnArray[1] = new Vector3(0.53f, -3.35f);
			break;
		case 95:
			returnArray[0] = new Vector3(0.48f, 3.48f);
			returnArray[1] = new Vector3(-2.59f, -3.18f);
			break;
		case 96:
			returnArray[0] = new Vector3(-2.19f, -3.6f);
			returnArray[1] = new Vector3(3.3f, 2.71f);
			break;
		case 97:
			returnArray[0] = new Vector3(-3.06f, 3.24f);
			returnArray[1] = new Vector3(2.35f, -3.48f);
			break;
		case 98:
			returnArray[0] = new Vector3(5.63f, 2.65f);
			returnArray[1] = new Vector3(-1.96f, -3.53f);
			break;
		case 99:
			returnArray[0] = new Vector3(1.19f, 3.27f);
			returnArray[1] = new Vector3(1.31f, -3f);
			break;
		case 100:
			returnArray[0] = new Vector3(1.00f, 2.61f);
			returnArray[1] = new Vector3(-2.52f, 2.55f);
			break;
		case 101:
			returnArray[0] = new Vector3(2.9f, 3.30f);
			returnArray[1] = new Vector3(-0.17f, -3.32f);
			break;
		case 102:
			returnArray[0] = new Vector3(-2.09f, -3.16f);
			returnArray[1] = new Vector3(5.48f, 2.44f);
			break;
		case 103:
			returnArray[0] = new Vector3(-2.14f, 2.58f);
			returnArray[1] = new Vector3(3.64f, -2.17f);
			break;
		case 105:
			returnArray[0] = new Vector3(-2.98f, 3.25f);
			returnArray[1] = new Vector3(4.03f, -3.35f);
			break;
		case 106:
			returnArray[0] = new Vector3(2.03f, 3.28f);
			returnArray[1] = new Vector3(4.93f, -3.40f);
			break;
		case 107:
			returnArray[0] = new Vector3(0.8f, -3.32f);
			returnArray[1] = new Vector3(-2.81f, 2.67f);
			break;
		case 108:
			returnArray[0] = new Vector3(5.40f, -3.25f);
			returnArray[1] = new Vector3(-2.81f, 3.35f);
			break;
		case 109:
			returnArray[0] = new Vector3(4.4f, -2.06f);
			returnArray[1] = new Vector3(-2.65f, 3.44f);
			break;
		case 110:
			returnArray[0] = new Vector3(-2.48f, 3.24f);
			returnArray[1] = new Vector3(4.94f, 3.52f);
			break;
		case 112:
			returnArray[0] = new Vector3(-2.48f, 3.24f);
			returnArray[1] = new Vector3(5.66f, 1.82f);
			break;
		case 113:
			returnArray[0] = new Vector3(-3.65f, 1.68f);
			returnArray[1] = new Vector3(2.64f, 2.87f);
			break;
		case 117:
			returnArray[0] = new Vector3(-1.75f, 3.09f);
			returnArray[1] = new Vector3(5.18f, 3.03f);
			break;
		case 118:
			returnArray[0] = new Vector3(2.85f, 3.20f);
			returnArray[1] = new Vector3(1.17f, -2.93f);
			break;
		case 122:
			returnArray[0] = new Vector3(6.4f, -3.37f);
			returnArray[1] = new Vector3(-2.81f, 3.35f);
			break;
		case 123:
			returnArray[0] = new Vector3(-2.88f, 0.65f);
			returnArray[1] = new Vector3(4.11f, -2.38f);
			break;
		case 124:
			returnArray[0] = new Vector3(-2.55f, -3.06f);
			returnArray[1] = new Vector3(-2.53f, 3.05f);
			break;
		case 125:
			returnArray[0] = new Vector3(-3.25f, -1.32f);
			returnArray[1] = new Vector3(5.09f, -2.38f);
			break;
		case 126:
			returnArray[0] = new Vector3(-3.87f, 1.95f);
			returnArray[1] = new Vector3(-1.22f, 3.26f);
			break;
		case 127:
			returnArray[0] = new Vector3(-2.72f, -3.16f);
			returnArray[1] = new Vector3(4.81f, -1.95f);
			break;
		case 128:
			returnArray[0] = new Vector3(-3.35f, -2.85f);
			returnArray[1] = new Vector3(5.69f, -2.85f);
			break;
		case 129:
			returnArray[0] = new Vector3(-2.93f, -3.1f);
			returnArray[1] = new Vector3(4.1f, -2.73f);
			break;
		case 131:
			returnArray[0] = new Vector3(5.43f, -2.29f);
			returnArray[1] = new Vector3(2.36f, -2.34f);
			break;
		case 132:
			returnArray[0] = new Vector3(-3.43f, -2.6f);
			returnArray[1] = new Vector3(1.39f, 3.17f);
			break;
		case 133:
			returnArray[0] = new Vector3(1.48f, 3.23f);
			returnArray[1] = new Vector3(-3.58f, -2.29f);
			break;
		case 134:
			returnArray[0] = new Vector3(1.67f, -2.39f);
			returnArray[1] = new Vector3(1.47f, 3.09f);
			break;
		default:
			returnArray[0] = new Vector3(0, 0);
			returnArray[1] = new Vector3(0, 0);
			break;
		}
		return returnArray;
	}

	/// <summary>
	/// Two values per path layout, stored in flowerMinPositionInPath; unlisted layouts get 100000
	/// for the first and 100 for the second.
	/// </summary>
	int[] GetMinPositionPathForFlowers(int numberOfPath) {
		int[] returnArray = new int[2];
		switch (numberOfPath) {
		case 1:
			returnArray[0] = 7550;
			returnArray[1] = 21400;
			break;
		case 2:
			returnArray[0] = 10640;
			returnArray[1] = 20240;
			break;
		case 3:
			returnArray[0] = 13220;
			returnArray[1] = 22820;
			break;
		case 4:
			returnArray[0] = 10512;
			returnArray[1] = 20112;
			break;
		case 5:
			returnArray[0] = 27997;
			returnArray[1] = 35037;
			break;
		case 6:
			returnArray[0] = 13184;
			returnArray[1] = 8060;
			break;
		case 7:
			returnArray[0] = 31753;
			returnArray[1] = 8973;
			break;
		case 8:
			returnArray[0] = 31753;
			returnArray[1] = 8973;
			break;
		case 9:
			returnArray[0] = 7373;
			returnArray[1] = 9933;
			break;
		case 10:
			returnArray[0] = 15084;
			returnArray[1] = 22124;
			break;
		case 11:
			returnArray[0] = 9750;
			returnArray[1] = 37270;
			break;
		case 12:
			returnArray[0] = 9407;
			returnArray[1] = 24107;
			break;
		case 13:
			returnArray[0] = 32873;
			returnArray[1] = 37993;
			break;
		case 14:
			returnArray[0] = 10263;
			returnArray[1] = 33303;
			break;
		case 15:
			returnArray[0] = 43344;
			returnArray[1] = 25698;
			break;
		case 16:
			returnArray[0] = 11972;
			returnArray[1] = 22835;
			break;
		case 17:
			returnArray[0] = 9538;
			returnArray[1] = 15938;
			break;
		case 18:
			returnArray[0] = 25196;
			returnArray[1] = 29676;
			break;
		case 19:
			returnArray[0] = 10000;
			returnArray[1] = 14464;
			break;
		case 20:
			returnArray[0] = 21946;
			returnArray[1] = 28346;
			break;
		case 21:
			returnArray[0] = 9800;
			returnArray[1] = 15560;
			break;
		case 22:
			returnArray[0] = 4863;
			returnArray[1] = 19583;
			break;
		case 23:
			returnArray[0] = 19408;
			returnArray[1] = 52048;
			break;
		case 24:
			returnArray[0] = 7555;
			returnArray[1] = 21635;
			break;
		case 25:
			returnArray[0] = 14325;
			returnArray[1] = 39266;
			break;
		case 26:
			returnArray[0] = 13407;
			returnArray[1] = 19167;
			break;
		case 27:
			returnArray[0] = 13407;
			returnArray[1] = 19167;
			break;
		case 28:
			returnArray[0] = 10320;
			returnArray[1] = 28880;
			break;
		case 29:
			returnArray[0] = 7646;
			returnArray[1] = 15966;
			break;
		case 30:
			returnArray[0] = 31318;
			returnArray[1] = 35150;
			break;
		case 31:
			returnArray[0] = 8347;
			returnArray[1] = 24987;
			break;
		case 32:
			returnArray[0] = 18592;
			returnArray[1] = 23072;
			break;
		case 33:
			returnArray[0] = 4825;
			returnArray[1] = 16345;
			break;
		case 34:
			returnArray[0] = 22302;
			returnArray[1] = 26782;
			break;
		case 35:
			returnArray[0] = 12771;
			returnArray[1] = 18531;
			break;
		case 36:
			returnArray[0] = 8522;
			returnArray[1] = 20682;
			break;
		case 37:
			returnArray[0] = 8522;
			returnArray[1] = 15154;
			break;
		case 38:
			returnArray[0] = 19664;
			returnArray[1] = 37107;
			break;
		case 39:
			returnArray[0] = 31094;
			returnArray[1] = 34934;
			break;
		case 40:
			returnArray[0] = 18637;
			returnArray[1] = 39287;
			break;
		case 41:
			returnArray[0] = 3766;
			returnArray[1] = 10166;
			break;
		case 42:
			returnArray[0] = 15084;
			returnArray[1] = 22124;
			break;
		case 43:
			returnArray[0] = 20142;
			returnArray[1] = 20142;
			break;
		case 44:
			returnArray[0] = 13394;
			returnArray[1] = 24914;
			break;
		case 45:
			returnArray[0] = 3700;
			returnArray[1] = 22900;
			break;
		case 46:
			returnArray[0] = 10727;
			returnArray[1] = 24807;
			break;
		case 48:
			returnArray[0] = 9966;
			returnArray[1] = 20206;
			break;
		case 49:
			returnArray[0] = 21847;
			returnArray[1] = 31447;
			break;
		case 50:
			returnArray[0] = 21847;
			returnArray[1] = 16280;
			break;
		case 51:
			returnArray[0] = 10767;
			returnArray[1] = 24847;
			break;
		case 52:
			returnArray[0] = 39533;
			returnArray[1] = 25065;
			break;
		case 53:
			returnArray[0] = 13133;
			returnArray[1] = 34253;
			break;
		case 54:
			returnArray[0] = 10767;
			returnArray[1] = 24847;
			break;
		case 55:
			returnArray[0] = 4688;
			returnArray[1] = 16848;
			break;
		case 56:
			returnArray[0] = 18719;
			returnArray[1] = 33439;
			break;
		case 58:
			returnArray[0] = 13051;
			returnArray[1] = 19451;
			break;
		case 59:
			returnArray[0] = 26730;
			returnArray[1] = 30570;
			break;
		case 60:
			returnArray[0] = 5066;
			returnArray[1] = 20426;
			break;
		case 61:
			returnArray[0] = 15088;
			returnArray[1] = 25328;
			break;
		case 62:
			returnArray[0] = 8160;
			returnArray[1] = 22880;
			break;
		case 63:
			returnArray[0] = 8402;
			returnArray[1] = 10962;
			break;
		case 64:
			returnArray[0] = 2519;
			returnArray[1] = 40279;
			break;
		case 65:
			returnArray[0] = 3254;
			returnArray[1] = 39094;
			break;
		case 66:
			returnArray[0] = 13048;
			returnArray[1] = 18808;
			break;
		case 67:
			returnArray[0] = 13800;
			returnArray[1] = 23400;
			break;
		case 68:
			returnArray[0] = 7987;
			returnArray[1] = 23347;
			break;
		case 69:
			returnArray[0] = 20545;
			returnArray[1] = 26945;
			break;
		case 70:
			returnArray[0] = 15867;
			returnArray[1] = 26747;
			break;
		case 71:
			returnArray[0] = 20753;
			returnArray[1] = 33553;
			break;
		case 72:
			returnArray[0] = 6709;
			returnArray[1] = 15029;
			break;
		case 73:
			returnArray[0] = 8081;
			returnArray[1] = 20881;
			break;
		case 74:
			returnArray[0] = 10092;
			returnArray[1] = 19052;
			break;
		case 75:
			returnArray[0] = 22187;
			returnArray[1] = 16685;
			break;
		case 76:
			returnArray[0] = 17126;
			returnArray[1] = 4326;
			break;
		case 77:
			returnArray[0] = 5757;
			returnArray[1] = 14077;
			break;
		case 78:
			returnArray[0] = 22084;
			returnArray[1] = 25284;
			break;
		case 79:
			returnArray[0] = 5713;
			returnArray[1] = 31953;
			break;
		case 80:
			returnArray[0] = 8252;
			returnArray[1] = 16572;
			break;
		case 81:
			returnArray[0] = 23429;
			returnArray[1] = 41349;
			break;
		case 82:
			returnArray[0] = 10830;
			returnArray[1] = 28110;
			break;
		case 83:
			returnArray[0] = 10134;
			returnArray[1] = 23574;
			break;
		case 86:
			returnArray[0] = 5163;
			returnArray[1] = 5164;
			break;
		case 87:
			returnArray[0] = 7651;
			returnArray[1] = 19811;
			break;
		case 88:
			returnArray[0] = 6009;
			returnArray[1] = 18169;
			break;
		case 89:
			returnArray[0] = 9511;
			returnArray[1] = 37031;
			break;
		case 90:
			returnArray[0] = 9444;
			returnArray[1] = 29284;
			break;
		case 91:
			returnArray[0] = 17796;
			returnArray[1] = 36356;
			break;
		case 92:
			returnArray[0] = 16773;
			returnArray[1] = 27653;
			break;
		case 93:
			returnArray[0] = 13925;
			returnArray[1] = 29925;
			break;
		case 94:
			returnArray[0] = 2653;
			returnArray[1] = 16733;
			break;
		case 95:
			returnArray[0] = 6942;
			returnArray[1] = 13342;
			break;
		case 96:
			returnArray[0] = 7456;
			returnArray[1] = 27936;
			break;
		case 97:
			returnArray[0] = 26054;
			returnArray[1] = 36294;
			break;
		case 98:
			returnArray[0] = 12164;
			returnArray[1] = 21764;
			break;
		case 99:
			returnArray[0] = 4160;
			returnArray[1] = 9280;
			break;
		case 100:
			returnArray[0] = 4910;
			returnArray[1] = 8750;
			break;
		case 101:
			returnArray[0] = 10516;
			returnArray[1] = 18196;
			break;
		case 102:
			returnArray[0] = 6934;
			returnArray[1] = 17814;
			break;
		case 103:
			returnArray[0] = 2459;
			returnArray[1] = 8219;
			break;
		case 105:
			returnArray[0] = 10966;
			returnArray[1] = 23126;
			break;
		case 106:
			returnArray[0] = 16794;
			returnArray[1] = 25379;
			break;
		case 107:
			returnArray[0] = 17276;
			returnArray[1] = 34556;
			break;
		case 108:
			returnArray[0] = 6506;
			returnArray[1] = 30826;
			break;
		case 109:
			returnArray[0] = 9979;
			returnArray[1] = 25979;
			break;
		case 110:
			returnArray[0] = 4291;
			returnArray[1] = 19651;
			break;
		case 112:
			returnArray[0] = 14147;
			returnArray[1] = 21419;
			break;
		case 113:
			returnArray[0] = 2692;
			returnArray[1] = 22195;
			break;
		case 117:
			returnArray[0] = 3230;
			returnArray[1] = 21426;
			break;
		case 118:
			returnArray[0] = 3230;
			returnArray[1] = 10141;
			break;
		case 122:
			returnArray[0] = 29692;
			returnArray[1] = 42492;
			break;
		case 123:
			returnArray[0] = 17658;
			returnArray[1] = 26163;
			break;
		case 124:
			returnArray[0] = 14190;
			returnArray[1] = 18670;
			break;
		case 125:
			returnArray[0] = 3194;
			returnArray[1] = 18554;
			break;
		case 126:
			returnArray[0] = 2875;
			returnArray[1] = 27195;
			break;
		case 127:
			returnArray[0] = 17066;
			returnArray[1] = 28586;
			break;
		case 128:
			returnArray[0] = 18473;
			returnArray[1] = 25859;
			break;
		case 129:
			returnArray[0] = 25914;
			returnArray[1] = 11822;
			break;
		case 131:
			returnArray[0] = 16893;
			returnArray[1] = 12393;
			break;
		case 132:
			returnArray[0] = 5173;
			returnArray[1] = 13312;
			break;
		case 134:
			returnArray[0] = 14460;
			returnArray[1] = 20860;
			break;
		default:
			returnArray[0] = 100000;
			returnArray[1] = 100;
			break;
		}
		return returnArray;
	}

	/// <summary>
	/// Textures every path's pattern background, then shows the pattern line only on paths that
	/// have crossings. A crossing list of exactly two entries starting at 0 hides the line again:
	/// 18_0 with {0, 3200} ends hidden, 9_0 with {5870, 8430} stays shown. The arena picks textures
	/// by arena mode, other levels by background number.
	/// </summary>
	void EnablePathPattern() {
		if (SceneArena.inArenaFlag) {
			for (int i = 0; i < Main.instance.pathsInLevel.Length; i++) {
				// Arena mode values are taken as 1-based here: mode 1 picks texture 0.
				int number = (int)myUser.arena.arenaMode - 1;
				Main.instance.pathsInLevel [i].pathPatternLineBG.gameObject.SetActive (true);
				Main.instance.pathsInLevel [i].pathPatternLineBG.material.mainTexture = arenaPathPatternsBg [number];
				if (Main.instance.pathsInLevel [i].pathCrosses.Length > 0) {
					Main.instance.pathsInLevel [i].pathPatternLine.gameObject.SetActive (true);
					Main.instance.pathsInLevel [i].pathPatternLine.material.mainTexture = arenaPathPatternsBg [number];
					if (Main.instance.pathsInLevel [i].pathCrosses.Length == 2) {
						if (Main.instance.pathsInLevel [i].pathCrosses [0] == 0)
							Main.instance.pathsInLevel [i].pathPatternLine.gameObject.SetActive (false);
					}
				}
			}
		} else {
			for (int i = 0; i < Main.instance.pathsInLevel.Length; i++) {
				Main.instance.pathsInLevel [i].pathPatternLineBG.gameObject.SetActive (true);
				// Background 1 maps to texture 0, so backgroundNumber must be at least 1 and no
				// more than the array length.
				Main.instance.pathsInLevel [i].pathPatternLineBG.material.mainTexture = pathPatternBackground [backgroundNumber - 1];
				if (Main.instance.pathsInLevel [i].pathCrosses.Length > 0) {
					Main.instance.pathsInLevel [i].pathPatternLine.gameObject.SetActive (true);
					Main.instance.pathsInLevel [i].pathPatternLine.material.mainTexture = pathPatternBackground [backgroundNumber - 1];
					if (Main.instance.pathsInLevel [i].pathCrosses.Length == 2) {
						if (Main.instance.pathsInLevel [i].pathCrosses [0] == 0)
							Main.instance.pathsInLevel [i].pathPatternLine.gameObject.SetActive (false);
					}
				}
			}
		}
	}

	void LoadAddonsForBackgroundByLevel(int backgroundNumber, int numberOfPath) {
		InstatieAddon (backgroundNumber, numberOfPath);
	}

	/// <summary>
	/// Loads an optional add-on prefab named from layout and background number, or layout and arena
	/// mode in the arena, e.g. layout 12 with background 3 loads
	/// PathAddons/StandardAddons/12_3pathAddons. When the resource is missing nothing is added. The
	/// instance name uses backgroundNumber in both cases.
	/// </summary>
	void InstatieAddon(int backgroundNumber, int numberOfPath) {
		GameObject loadAddonObject = null;
		if (SceneArena.inArenaFlag)
			loadAddonObject = Resources.Load<GameObject> ("PathAddons/ArenaAddons/" + numberOfPath + "_" + (int)myUser.arena.arenaMode + "pathAddons");
		else
			loadAddonObject = Resources.Load<GameObject> ("PathAddons/StandardAddons/" + numberOfPath + "_" + backgroundNumber + "pathAddons");
		if (!loadAddonObject) {
			return;
		}
		GameObject go = Instantiate (loadAddonObject);
		go.name = numberOfPath + "_" + backgroundNumber + "pathAddons";
		go.transform.parent = addonRoot;
	}

	/// <summary>
	/// Crossing positions for one path, keyed layout_pathIndex, as a flat list read in pairs;
	/// unlisted keys get an empty array, which EnablePathPattern treats as no crossings.
	/// </summary>
	int[] GetPathCrosses(string pathNum) {
		int[] returnArray = new int[0];
		switch (pathNum) {
		case "9_0":
			returnArray = new int[2]{ 5870, 8430 };
			break;
		case "15_0":
			returnArray = new int[4]{ 2950, 5352, 17954, 20072 };
			break;
		case "18_0":
			returnArray = new int[2]{ 0, 3200 };
			break;
		case "19_0":
			returnArray = new int[4]{ 2498, 4418, 10394, 12440 };
			break;
		case "22_0":
			returnArray = new int[2]{ 19836, 22152 };
			break;
		case "23_0":
			returnArray = new int[4]{ 0, 2834, 19086, 21150 };
			break;
		case "24_0":
			returnArray = new int[4]{ 0, 4360, 8200, 10938 };
			break;
		case "28_0":
			returnArray = new int[2]{ 4593, 6513 };
			break;
		case "29_0":
			returnArray = new int[2]{ 0, 900 };
			break;
		case "29_1":
			returnArray = new int[2]{ 0, 900 };
			break;
		case "35_0":
			returnArray = new int[8]{ 1588, 2728, 5548, 6888, 12288, 13788, 19708, 21940 };
			break;
		case "37_0":
			returnArray = new int[4]{ 3020, 5580, 8799, 11359 };
			break;
		case "44_0":
			returnArray = new int[2]{ 100, 3025 };
			break;
		case "50_0":
			returnArray = new int[2]{ 3264, 7744 };
			break;
		case "52_0":
			returnArray = new int[8]{ 1097, 3657, 7424, 10624, 13932, 16050, 17762, 20322 };
			break;
		case "59_0":
			returnArray = new int[2]{ 0, 1386 };
			break;
		case "60_0":
			returnArray = new int[4]{ 0, 1000, 24500, 25546 };
			break;
		case "61_0":
			returnArray = new int[4]{ 0, 1000, 2288, 3568 };
			break;
		case "62_0":
			returnArray = new int[2]{ 0, 800 };
			break;
		case "64_0":
			returnArray = new int[2]{ 0, 742 };
			break;
		case "65_0":
			returnArray = new int[4]{ 815, 4015, 7855, 10775 };
			break;
		case "67_0":
			returnArray = new int[8]{ 10996, 12616, 14756, 15916, 18216, 19496, 23756, 25096 };
			break;
		case "68_0":
			returnArray = new int[4]{ 0, 2222, 6062, 7628 };
			break;
		case "68_1":
			returnArray = new int[4]{ 0, 2860, 6060, 7604 };
			break;
		case "69_0":
			returnArray = new int[2]{ 0, 1600 };
			break;
		case "70_0":
			returnArray = new int[6]{ 0, 799, 5488, 7129, 12432, 14697 };
			break;
		case "71_0":
			returnArray = new int[4]{ 0, 4285, 7280, 10678 };
			break;
		case "72_0":
			returnArray = new int[2]{ 0, 1280 };
			break;
		case "73_0":
			returnArray = new int[2]{ 0, 1413 };
			break;
		case "74_0":
			returnArray = new int[2]{ 0, 800 };
			break;
		case "75_0":
			returnArray = new int[2]{ 0, 2800 };
			break;
		case "76_0":
			returnArray = new int[4]{ 0, 2168, 5027, 7453 };
			break;
		case "77_0":
			returnArray = new int[4]{ 0, 900, 2499, 5031 };
			break;
		case "79_0":
			returnArray = new int[2]{ 0, 1057 };
			break;
		case "81_0":
			returnArray = new int[8]{ 0, 1371, 10561, 11933, 14976, 16168, 19027, 20242 };
			break;
		case "82_0":
			returnArray = new int[2]{ 1, 2880 };
			break;
		case "83_0":
			returnArray = new int[2]{ 1, 3619 };
			break;
		case "87_0":
			returnArray = new int[2]{ 0, 961 };
			break;
		case "88_0":
			returnArray = new int[2]{ 0, 800 };
			break;
		case "89_0":
			returnArray = new int[2]{ 0, 1328 };
			break;
		case "90_0":
			returnArray = new int[2]{ 0, 839 };
			break;
		case "91_0":
			returnArray = new int[2]{ 0, 712 };
			break;
		case "95_0":
			returnArray = new int[4]{ 5514, 7134, 11716, 13217 };
			break;
		case "96_0":
			returnArray = new int[2]{ 0, 974 };
			break;
		case "97_0":
			returnArray = new int[2]{ 0, 974 };
			break;
		case "98_0":
			returnArray = new int[2]{ 0, 726 };
			break;
		case "99_0":
			returnArray = new int[4]{ 0, 1013, 5363, 7589 };
			break;
		case "100_0":
			returnArray = new int[4]{ 0, 2258, 6557, 8313 };
			break;
		case "101_0":
			returnArray = new int[2]{ 0, 916 };
			break;
		case "102_0":
			returnArray = new int[2]{ 0, 800 };
			break;
		case "103_0":
			returnArray = new int[2]{ 1, 974 };
			break;
		case "105_0":
			returnArray = new int[2]{ 1, 1 };
			break;
		case "106_0":
			returnArray = new int[4]{ 0, 974, 22162, 23902 };
			break;
		case "109_0":
			returnArray = new int[2]{ 1, 974 };
			break;
		case "110_0":
			returnArray = new int[2]{ 0, 1540 };
			break;
		case "118_0":
			returnArray = new int[2]{ 1, 1 };
			break;
		case "122_0":
			returnArray = new int[6]{ 0, 1282, 3458, 4978, 18335, 19684 };
			break;
		case "127_0":
			returnArray = new int[6]{ 0, 923, 5604, 7428, 13546, 15081 };
			break;
		case "131_0":
			returnArray = new int[8]{ 0, 923, 5508, 7056, 8172, 9702, 11484, 13194 };
			break;
		case "134_0":
			returnArray = new int[2]{ 10926, 13320 };
			break;
		case "134_1":
			returnArray = new int[2]{ 10628, 12950 };
			break;
		default:
			return returnArray;
		}
		return returnArray;
	}

	/// <summary>
	/// In the arena the arena mode replaces backgroundNumber, so mode 2 loads
	/// Backgrounds/arenaBkg2, while a normal level with background 7 loads Backgrounds/bkg7. On
	/// screens narrower than aspectRatioMin the shooter input area is scaled by 1.33.
	/// </summary>
	void LoadBackgroundForPath(int backgroundNumber) {
		if (SceneArena.inArenaFlag)
			backgroundNumber = (int)myUser.arena.arenaMode;

		Sprite loadBackgroundSprite = null;
		string pattern = SceneArena.inArenaFlag ? "arenaBkg" : "bkg";

		loadBackgroundSprite = Resources.Load<Sprite> ("Backgrounds/" + pattern + string.Empty + backgroundNumber);
		Main.instance.gameBackground.sprite = loadBackgroundSprite;
		if (Maths.GetAspectRatio () < GameSettings.aspectRatioMin)
			shooterInputCatch.transform.localScale = new Vector3 (1.33f, 1.33f);

		loadBackgroundSprite = null;
	}

	/// <summary>
	/// Landscape screens wider than 16:9 make the background canvas match width (0); portrait or
	/// square screens match height (1); landscape at or below 16:9 keeps the current setting.
	/// Example: 2400 by 1080 is about 2.22, so width is matched.
	/// </summary>
	public static void SetBkgRatio() {
		if ((float)Screen.width > (float)Screen.height) {
			if ((float)Screen.width / (float)Screen.height > 1.7777777777777777) {
				Main.instance.gameBackground.transform.parent.GetComponent<CanvasScaler> ().matchWidthOrHeight = 0f;
			}
		} else {
			Main.instance.gameBackground.transform.parent.GetComponent<CanvasScaler> ().matchWidthOrHeight = 1f;
		}
	}

	/// <summary>
	/// Emits balls in same-colour runs. When the counter is used up, one table entry is drawn as
	/// the new run length, the run's first ball is returned at once and the counter keeps the rest;
	/// the new colour differs from the last whenever two or more types exist. Example: table [1, 3]
	/// and a draw of 3 give colour A now and on the next two calls, then a new colour. Entries of 1
	/// or less give single balls.
	/// </summary>
	public Balls GetRandomBallForPath(int[] randomesArray) {
		if (rndCount <= 0) {
			rndCount = randomesArray [UnityEngine.Random.Range (0, randomesArray.Length)];
			rndCount--;
			int rnd = UnityEngine.Random.Range (0, typeOfballsInCurentLevel.Length);
			while (rnd == lastBallRandom && typeOfballsInCurentLevel.Length > 1) {
				rnd = UnityEngine.Random.Range(0, typeOfballsInCurentLevel.Length);
			}
			lastBallRandom = rnd;
			return typeOfballsInCurentLevel [lastBallRandom];
		} else {
			rndCount--;
			return typeOfballsInCurentLevel [lastBallRandom];
		}
	}

	/// <summary>
	/// Uses a one-entry table holding 0, so each fresh draw leaves the counter at -1 and the next
	/// call starts a new colour, different from the previous one when two or more types exist. A
	/// run still open from path generation is finished first, returning its colour until the
	/// counter runs out.
	/// </summary>
	public Balls GetRandomBallForShooter() {
		int[] randomesArray = new int[1];
		if (rndCount <= 0) {
			rndCount = randomesArray [UnityEngine.Random.Range (0, randomesArray.Length)];
			rndCount--;
			int rnd = UnityEngine.Random.Range (0, typeOfballsInCurentLevel.Length);
			while (rnd == lastBallRandom && typeOfballsInCurentLevel.Length > 1) {
				rnd = UnityEngine.Random.Range(0, typeOfballsInCurentLevel.Length);
			}
			lastBallRandom = rnd;
			return typeOfballsInCurentLevel [lastBallRandom];
		} else {
			rndCount--;
			return typeOfballsInCurentLevel [lastBallRandom];
		}
	}

	void LoadPlayerStats() {
		HUD.instance.SetAllHUDElements();
	}

	/// <summary>
	/// Fixed level count that sizes allLevelsData; LoadAllLevelsData expects a level file or asset
	/// for every index below it.
	/// </summary>
	public static int GetNumberOfAllLevels() {
		return 1040;
	}

	/// <summary>
	/// Clears part of the static level state, setting currentLevel to 0 and shooterCordinate to an
	/// empty array. Fields not listed, such as the gem, gold, silver and snow lists,
	/// currentArenaLevel and the idiot-mode values, keep their values until the next
	/// LoadCurrentLevel overwrites them.
	/// </summary>
	public static void ResetAllMetaDataValues() {
		levelName = null;
		levelDescription = null;
		levelType = 0;
		currentLevel = 0;

		numberOfBallsInCurrentLevel = 0;
		scoreStars = null;
		timeToCompleteLevel = 0f;
		numberOfMoves = 0;
		speedOfBallInPath = 0;

		speedOfBallShot = 0;
		typeOfballsInCurentLevel = null;
		arrayOfBallsForShootingCurrrentLevel = null;
		firstShooterBall = null;

		pathsNumbers = 0;
		backgroundNumber = 0;
		shooterCordinate = new Vector3[0];
		randomesFactorForBallsInPath = null;

		numberOfBallOnStartInit = 0;
		percentageWhenInitBallSlow = 0;

		stoneBallsInLevel = null;
		gummyBallsInLevel = null;
		lavaBallsInLevel = null;

		flowerCordinates = null;
		flowerMinPositionInPath = null;
		flowerAppearanceTimeInLevel = null;

		cylevexOrderRequiredBalls = null;

		frozenBallsInLevel = null;

		activatedSuperBalls = null;
        powerUpArray = null;
	}

	public enum LEVEL_TYPE { ONLY_RECOVERING_MARBLES = 6 };
	/// <summary>
	/// Per-level summary data from MetaDataLevels, indexed like allLevelsData.
	/// </summary>
	public static LevelData[] allLevels;
	/// <summary>
	/// Parsed level details indexed by zero-based level, filled by LoadAllLevelsData.
	/// </summary>
	public static Level[] allLevelsData;
	public static Level currentLoadedLevel;
	/// <summary>
	/// World x and y of the top-right screen corner, set in SetMainCamera.
	/// </summary>
	public static float screenWorldWidth;
	public static float screenWorldHeight;

	static LevelData[] GetLevelsDataArray(TextAsset ta) {
		return MetaDataLevels.DeserializeLevelsDataFromJSON (ta);
	}

	/// <summary>
	/// Smooths the raw line points into curve anchors. It keeps point 0 and every third point after
	/// it, then builds one curve segment around each kept point between the first and last: a
	/// segment starts at the first point or the midpoint before its control point and ends at the
	/// next midpoint or, for the last segment, the final point, so neighbouring segments meet at
	/// midpoints.
	/// </summary>
	float[][] SetPointsOfPath(List<Vector3> cordinatesFromJson) {
		List<Vector3> pointsOfPath = new List<Vector3>();
		// Uses (Count - 1) / 3 groups: 10 raw points keep indexes 0, 3, 6 and 9, and with 11 the
		// trailing point 10 is dropped.
		for (int i = 0; i < (cordinatesFromJson.Count - 1)/3; i++) {
			if (i == 0)
				pointsOfPath.Add(cordinatesFromJson[0]);
			pointsOfPath.Add(cordinatesFromJson[(i*3)+3]);
		}

		List<float[]> returnList = new List<float[]>();
		// Example with kept points p0..p3: segment 0 runs from p0 to mid(p1, p2) around p1, and
		// segment 1 from mid(p1, p2) to p3 around p2. Only x and y are carried; z stays 0.
		for (int i = 0; i < pointsOfPath.Count - 2; i++) {
			Vector3 v0 = new Vector3();
			Vector3 v2 = new Vector3();
            Vector3 v1 = new Vector3(pointsOfPath[i + 1].x, pointsOfPath[i + 1].y);
			if (i == 0) {
                v0 = new Vector3(pointsOfPath[0].x, pointsOfPath[0].y);
            }
			else {
                v0 = new Vector3((pointsOfPath[i].x + pointsOfPath[i + 1].x) / 2f, (pointsOfPath[i].y + pointsOfPath[i + 1].y) / 2f);
            }
            if (i <= pointsOfPath.Count - 4) {
                v2 = new Vector3((pointsOfPath[i + 1].x + pointsOfPath[i + 2].x)/2f, (pointsOfPath[i + 1].y + pointsOfPath[i + 2].y) / 2f);
            }
			else {
                v2 = new Vector3(pointsOfPath[i + 2].x, pointsOfPath[i + 2].y);
            }
				
			// GetSteps sets how many anchors this segment gets from the step length in
			// GameSettings, and anchors are requested for j from 1 to that count right after it.
			float steps = Maths.GetSteps (v0, v1, v2, GameSettings.lengthOfOneStepInPath);

			for (int j = 1; j <= steps; j++) {
				float[] anchorPoint = Maths.getAnchorPoint (j);
				returnList.Add (anchorPoint);
			}
		}
		return returnList.ToArray();
	}

	/// <summary>
	/// Collects world points from a path's entries that have a line key; other entries are ignored.
	/// The first line adds its start (items 0, 1) and end (items 2, 3), later lines only their end.
	/// Items are converted to int first, then scaled by 0.01, shifted and y-flipped: (683, 384)
	/// maps to (0, 0) and (0, 0) to (-6.83, 3.84).
	/// </summary>
	List<Vector3> ProcessJson(List<object> listOfParms) {
		float gridRatio = 0.01f;
		float pathJumpX = 6.83f;
		float pathJumpY = 3.84f;

		List<Vector3> listOfv3Path1 = new List<Vector3> ();

		foreach (var item in listOfParms) {
			Dictionary<string, object> path = (Dictionary<string, object>)item;

			object propData;
			bool receivedLine = path.TryGetValue("line", out propData);
			if (receivedLine) {
				List<object> cordinates = (List<object>)propData;
				if (listOfv3Path1.Count == 0) {
					listOfv3Path1.Add (new Vector3 (Convert.ToInt32 (cordinates [0]) * gridRatio - pathJumpX, Convert.ToInt32 (cordinates [1]) * -gridRatio + pathJumpY));
					listOfv3Path1.Add (new Vector3 (Convert.ToInt32 (cordinates [2]) * gridRatio - pathJumpX, Convert.ToInt32 (cordinates [3]) * -gridRatio + pathJumpY));
				} else {
					listOfv3Path1.Add (new Vector3 (Convert.ToInt32 (cordinates [2]) * gridRatio - pathJumpX, Convert.ToInt32 (cordinates [3]) * -gridRatio + pathJumpY));
				}
			}
		}
		return listOfv3Path1;
	}
}
