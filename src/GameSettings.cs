/*
 * Holds the game's tuning numbers, ball type strings, sound, resource and scene names, shop prices
 * and packages, tutorial scripts, analytics event names and saved-preference keys in one static
 * class, so other code reads them by name and no instance can be created. Most members are consts
 * or static readonly fields fixed once at type initialisation, but a group of plain static fields
 * (prices, piggy bank, wheel of fortune, ad and edition flags) can be reassigned at run time.
 * Several tables are parallel and indexed alike, such as booster unlock levels, names, prices and
 * tutorials, so an edit to one usually needs matching edits in the others. Static field
 * initialisers run in textual order, which matters where later fields are built from earlier ones.
 */
using System.Collections.Generic;
/// <summary>
/// Being static, its field initialisers run once, the first time any non-const member is read, and
/// in the order they appear; reading only a const member does not run them, because consts are
/// substituted into the calling code.
/// </summary>
public static class GameSettings
{
	#region values
	public const int defaultPlayerGold = 0;
	public const int defaultPlayerPurpleStar = 0;
	/// <summary>
	/// A new player starts with five lives and zero in both currencies, so any gold or purple-star
	/// cost further down, such as goldsRefillLives or purpleStarRefillCost, cannot be paid until
	/// some is earned or bought.
	/// </summary>
	public const int defaultPlayerLives = 5;

	public const int defaultSpeedOnStartInit = 400;
	public const int defaultInitialSpeedUpGameTime = 150;

	public const int minBallsToStopPowerUps = 6;

	public const int defaultTypeOfLevel = 3;
	public const int defaultSpeedOfBallInPath = 18;
	public const int defaultSpeedOfShootedBall = 6;
	public const int defaultNumberOfBalls = 60;
	public const int defaultPathNumberOfLevel = 1;
	public const int defaultBackgroundNumberOfLevel = 1;

	public const string defaultFirstBallInShooter = "";
	public const int defaultNumberOfMovesLevel = -1;

	public const float defaultTimeToCompleteLevel = 0.0f;

	public const int defaultNumberOfBallOnStartInit = 30;
	/// <summary>
	/// Stored as the fraction 0.7, whereas percentageOfAlabasterBallInPath stores its percentage as
	/// the whole number 10, so the two are not on the same scale and cannot be compared directly.
	/// </summary>
	public const float defaultPercentageWhenInitBallSlow = 0.7f;

	public const int defaultLastLevelFailCounter = 0;

	public const float lengthOfOneStepInPath = 0.001f;
	public const int speedMultiplyerForBallsRuningForward = 6;
	/// <summary>
	/// Forward and backward multipliers are both 6, so both directions scale speed by the same
	/// factor; changing only one of them makes the two directions run at different rates.
	/// </summary>
	public const int speedMultiplyerForBallsRuningBackward = 6;

	public const int speedOfBallWhenGameOver = 120;
	/// <summary>
	/// speedOfBallWhenGameOver (120) sits below this cap (300); the stone-at-end pair further down
	/// uses the same 300 as its maximum, with 100 as its minimum.
	/// </summary>
	public const int maxSpeedOfBallWhenGameOver = 300;

	public const float timeOfIncreasingScoreInHud = 0.5f; //time in seconds for hud icon and score text urnning to adding points to score

	/// <summary>
	/// Fifty points per ball; defaultFlowerPoints further down is ten times this, 500.
	/// </summary>
	public const int pointsForOneBall = 50;

	public const int bombPowerUpNumOfDestroyBalls = 7;
	public const float radiusOfColorCloudPowerUp = 2.5f;
	public const float radiusOfFireBallPowerUp = 2.5f;
	/// <summary>
	/// The bomb (7) and gem (9) values are counts of balls, while the cloud and fireball values
	/// (2.5 each) are radii, so the two pairs are on different scales even though they sit
	/// together.
	/// </summary>
	public const int gemNumOfDestroyBalls = 9;

	/// <summary>
	/// Five zeros, one slot per booster: the same count as boostersUnlockingLevel and as keys 0 to
	/// 4 in boostersNames. readonly fixes only the array reference; its elements stay writable, so
	/// code that keeps this array instead of a copy shares every change with all other readers.
	/// </summary>
	public static readonly int[] defaultBoosters = { 0, 0, 0, 0, 0 };
	public static readonly int[] defaultSuperBalls = { 0, 0 }; //alabaster, sticky
	public const float timeOfReversePowerUp = 6.0f;
	public const float timeOfSlowPowerUp = 6.0f;
	public const float timeOfStopPowerUp = 6.0f;
	public const float timeOfSpeedyPowerUp = 6.0f;
	public const float timeOfTimePowerUp = 5.0f;
	/// <summary>
	/// The sticky stop lasts 20.0, more than three times the 6.0 shared by reverse, slow, stop and
	/// speedy; the time power-up is the only one at 5.0.
	/// </summary>
	public const float timeOfStickySuperBombStop = 20.0f;
	/// <summary>
	/// Four entries, named to match soundReverse, soundStop, soundSlow and soundSpeedy and the four
	/// timeOf*PowerUp durations of 6.0; the time power-up and the sticky stop have no entry here.
	/// Each entry's three floats get their roles from the PowerUp constructor.
	/// </summary>
	public static readonly PowerUp[] defaultPowerUpArray = { new PowerUp("reverse", 10.0f, 29.0f, 5.0f), new PowerUp("stop", 19.0f, 39.0f, 5.0f), new PowerUp("slow", 28.0f, 48.0f, 5.0f), new PowerUp("speedy", 15.0f, 50.0f, 5.0f) };

	public const int speedInReversePowerUp = 14;
	public const int speedInSlowPowerUp = 8;
	/// <summary>
	/// Reverse, slow and speedy each have their own speed value (14, 8 and 6); stop has none here.
	/// </summary>
	public const int speedInSpeedyPowerUp = 6;
	public const int minSpeedOfStoneOnEnd = 100;
	public const int maxSpeedOfStoneOnEnd = 300;

	public const float booster1LightningWidth = 4.0f;
	public const int booster2CannonNumBallsToDestroy = 3;
	public const float booster2CannonAngleOfCannons = 45.0f;
	public const int booster3SmasherNumBallsToDestroy = 14;
	/// <summary>
	/// Kept at exactly half of booster3SmasherNumBallsToDestroy (14 / 2 = 7); changing one without
	/// the other breaks that relation.
	/// </summary>
	public const int booster3SmasherHalfOfNumBallsToDestroy = 7;
	public const int booster5LaserNumBallsToDestroy = 11;
  

    #region BALLS_VALUES

    public const int percentageOfAlabasterBallInPath = 10;
    public static readonly int[] defaultRandomesFactorForBallsInPath = { 2, 3 };
    /// <summary>
    /// Each Balls entry pairs a colour name with its type string, and the type is always "ball_"
    /// plus that name, e.g. "red" gives "ball_red", matching ballTypeRed. The six colours are the
    /// same set as typesOfAllRegularBalls, in a different order.
    /// </summary>
    public static readonly Balls[] defaultBallsInCurrentLevel = { new Balls("red", "ball_red"), new Balls("blue", "ball_blue"), new Balls("green", "ball_green"), new Balls("yellow", "ball_yellow"), new Balls("purple", "ball_purple"), new Balls("orange", "ball_orange")};
    /// <summary>
    /// Null here, while the gold and silver defaults below are empty arrays; code reading these
    /// per-level defaults has to handle both null and zero length, because a null array throws on
    /// Length or foreach where an empty one simply yields nothing.
    /// </summary>
    public static readonly int[] defaultStoneBallsInLevel = null;
	public static readonly int[] defaultGoldBallsInLevel = new int[] { };
	public static readonly int[] defaultSilverBallsInLevel = new int[] { };

	public static readonly int[] defaultLavaBallsInLevel = null;
	public static readonly int[] defaultGummyRemoverBallsInLevel = null;
	public static readonly int[] defaultGummyBallsInLevel = null;

	/// <summary>
	/// An empty two-dimensional array, so GetLength(0) and GetLength(1) are both 0; it is not null,
	/// unlike the lava and gummy defaults above it.
	/// </summary>
	public static readonly int[,] defaultFrozzenBallsInLevel = new int[,] { };
	public static readonly int[] defaultSnowBallsInLevel = new int[] { };
	public static readonly float[] defaultFlowerTime = null;
	/// <summary>
	/// Null rather than an empty dictionary, so any lookup or enumeration on it throws unless the
	/// caller checks for null first.
	/// </summary>
	public static readonly Dictionary<string, int> defaultWokaOrderRequiredBalls = null;
	public static readonly int[] defaultIdiotModeDifficulty = new int[]{ };
	public static readonly float[] defaultHoleFrozingTime = new float[] { };

	#endregion BALLS_SETTINGS

	#region BALL_TYPES
	/// <summary>
	/// A ball's type is its image name, "ball_" plus the name the level data gives it (see
	/// MetaData.DeserializeLevelsFromJSON), so these values must stay "ball_" + that name.
	/// </summary>
	public const string ballTypeRed = "ball_red";
	public const string ballTypeBlue = "ball_blue";
	public const string ballTypeGreen = "ball_green";
	public const string ballTypeYellow = "ball_yellow";
	public const string ballTypePurple = "ball_purple";
	public const string ballTypeOrange = "ball_orange";
	public const string ballTypeWhite = "ball_white";
	public const string ballTypeBlack = "ball_black";
	public const string ballTypeGold = "ball_gold";
	public const string ballTypeSilver = "ball_silver";
	/// <summary>
	/// ballTypePearl is "ball_pearl", while typesOfSpecilaBalls further down lists the bare
	/// "pearl", so the two forms never compare equal.
	/// </summary>
	public const string ballTypePearl = "ball_pearl";
	public const string ballTypeSkull = "ball_skull";
	public const string ballTypeFirework = "ball_firework";
	public const string ballTypeGlass = "ball_glass";
	/// <summary>
	/// The stone, gem, lava and gummy remover constants leave out the ballType prefix in their
	/// names but keep the "ball_" form in their values; all four, together with gold and silver,
	/// appear in typesOfBallsIndestructible.
	/// </summary>
	public const string stoneBall = "ball_stone";
	public const string gemBall = "ball_gem";
	public const string lavaBall = "ball_lava";
	public const string gummyRemoverBall = "ball_gummy_remover";

	/// <summary>
	/// Power-up balls the shooter gets from combos and boosters. Cloud and replacer carry a colour
	/// in front of the suffix, e.g. "ball_red" + ballTypeCloud.
	/// </summary>
	public const string ballTypeColor = "ball_color";
	public const string ballTypeBomb = "ball_bomb";
	public const string ballTypeColorbomb = "ball_color_bomb";
	/// <summary>
	/// The value has a capital B; string comparison with == is ordinal and case-sensitive, so
	/// "ball_fireball" would not match it.
	/// </summary>
	public const string ballTypeFireball = "ball_fireBall";
	public const string ballTypeCloud = "_cloud";
	public const string ballTypeReplacer = "_replacer";
	/// <summary>
	/// Built by const concatenation, so the value is "ball_red" + "_cloud" = "ball_red_cloud"; the
	/// purple replacer below works the same way and gives "ball_purple_replacer".
	/// </summary>
	public const string ballTypeRedCloud = ballTypeRed + ballTypeCloud;
	public const string ballTypePurpleReplacer = ballTypePurple + ballTypeReplacer;
	public const string ballTypeBoosterLight = "ball_light";
	public const string ballTypeBoosterCanon = "ball_cannon";

	/// <summary>
	/// Ball.specialBallType values; frozen and snow sprites add the counter, e.g. "frozen2".
	/// </summary>
	public const string specialBallTypeFrozen = "frozen";
	public const string specialBallTypeSnow = "snow";
	/// <summary>
	/// These values are compared as exact strings; typesOfSpecilaBalls holds "frozen" and "snow" in
	/// the same bare form, without the "ball_" prefix used by ball types.
	/// </summary>
	public const string specialBallTypeGummy = "gummy";

	public const string ballInPathName = "ballInPath";
	public const string powerUpFreezName = "freeze";

	public const string regularParticleType = "regular";
	public const string bombParticleType = "bomb";
	public const string colorBombParticleType = "colorBomb";
	/// <summary>
	/// The bomb, colour bomb and fireball particle names line up by wording with ballTypeBomb,
	/// ballTypeColorbomb and ballTypeFireball, but use camelCase values without the "ball_" prefix.
	/// </summary>
	public const string fireBombParticleType = "fireBomb";
	#endregion BALL_TYPES

	#region SOUNDS
	/// <summary>
	/// Clip names under Resources/FX (sounds) and Resources/FX/VO (voice-overs).
	/// </summary>
	public const string soundSomeBallInPath = "ballInPath";
	public const string soundSomeBallsDestroyed = "ballsDestroyed";
	public const string soundBonusGap = "bonusGap";
	public const string soundGummyBall = "gummyBall";
	public const string soundSnowFreze = "snowFreeze";
	public const string soundReverse = "powerUpReverse";
	public const string soundSlow = "powerUpSlow";
	public const string soundStop = "powerUpStop";
	public const string soundSpeedy = "powerUpSpeedy";
	/// <summary>
	/// The four power-up clips are "powerUp" followed by the names used in defaultPowerUpArray,
	/// capitalised; the booster clip uses an underscore form instead.
	/// </summary>
	public const string soundBoosterTornado = "booster_tornado";

	public const string VONice = "vo_nice";
	public const string VOAmazing = "vo_amazing";
	public const string VOWoka = "vo_woka";
	public const string VOAwesome = "vo_awesome";
	public const string VOPerfect = "vo_perfect";
	public const string VODomination = "vo_domination";
	/// <summary>
	/// Three voice-overs pair by wording with the strike thresholds further down: vo_nice with
	/// niceStrikeCounter, vo_amazing with amazingStrikeCounter and vo_woka with wokaStrikeCounter;
	/// the other four have no threshold in this class.
	/// </summary>
	public const string VOWokastic = "vo_wokastic";
	#endregion SOUNDS

	/// <summary>
	/// Index i lines up with key i in boostersNames and with the treasureUnlocks entry at that
	/// level: 7 is rapid (index 0), 12 torpedo, 17 twister, 5 smasher (index 3) and 36 laser. Each
	/// booster's tutorial in tutorialPointerByLevel sits exactly one level higher (8, 13, 18, 6,
	/// 37), and that offset holds only if both move together.
	/// </summary>
	public static readonly int[] boostersUnlockingLevel = { 7, 12, 17, 5, 36 };
	/// <summary>
	/// Order is alabaster then sticky, as in defaultSuperBalls: 18 and 8 match the alabaster and
	/// sticky entries in treasureUnlocks, and the play-window tutorials for them come one level
	/// later, at 19 and 9.
	/// </summary>
	public static readonly int[] superBallsUnlockingLevel = { 18, 8 };
	public const float swapColorTimer = 3.0f;

	/// <summary>
	/// Exactly the six colours keyed in swapColorMatrix and listed in defaultBallsInCurrentLevel;
	/// typesOfAllBalls below adds white and black to the same six.
	/// </summary>
	public static readonly List<string> typesOfAllRegularBalls = new List<string>() { "ball_yellow", "ball_red", "ball_blue", "ball_green", "ball_purple", "ball_orange"};
	public static readonly List<string> typesOfAllBalls = new List<string>() { "ball_yellow", "ball_red", "ball_blue", "ball_green", "ball_purple", "ball_orange", "ball_white", "ball_black" };
	/// <summary>
	/// "ball_sticky" is the only entry here with no matching constant in this class; the other six
	/// equal ballTypeGold, ballTypeSilver, stoneBall, gemBall, lavaBall and gummyRemoverBall.
	/// </summary>
	public static readonly List<string> typesOfBallsIndestructible = new List<string>() { "ball_stone", "ball_sticky", "ball_gold", "ball_silver", "ball_gem", "ball_lava", "ball_gummy_remover" };
	public static readonly List<string> typesOfSpecilaBalls = new List<string>() { "frozen", "snow", "pearl" };

	/// <summary>
	/// Pairs are symmetric: yellow and orange, green and purple, blue and red each map to the
	/// other, so swapping twice returns the starting colour. Only the six regular colours are keys,
	/// so the indexer throws KeyNotFoundException for white, black or any special type; callers
	/// outside that set need TryGetValue or ContainsKey.
	/// </summary>
	public static readonly Dictionary<string, string> swapColorMatrix = new Dictionary<string, string>() { { "ball_yellow", "ball_orange" }, { "ball_green", "ball_purple" }, { "ball_blue", "ball_red" }, { "ball_orange", "ball_yellow" }, { "ball_purple", "ball_green" }, { "ball_red", "ball_blue" } };
	/// <summary>
	/// Keys are strings, so a lookup must use the exact text, "1.5" or "10", not a number formatted
	/// another way such as "1.50". Values fall as the key rises: 10020 to 8220 is a step of 1800,
	/// each step from there down to 1020 is 1200, then 1020 to 120 is 900 and 120 to 100 is 20.
	/// Dictionary enumeration order is not defined, so code needing the keys in size order has to
	/// sort them numerically.
	/// </summary>
	public static readonly Dictionary<string, int> gapValuesAndSize = new Dictionary<string, int>() { { "1.5", 10020}, { "2", 8220 },{ "3", 7020 },{ "4",5820  },  {"5",4620 },  {"6",3420 },  {"7",2220 },  {"8",1020 }, { "9",120  },  {"10", 100 }  };

    public const int defaultSnowballCounter = 2;
	public const int timeOfAddingLife = 1800; //this is set to 30 min.
	/// <summary>
	/// Infinite lives last exactly twice one life interval: 3600 = 2 × 1800.
	/// </summary>
	public const int timeOfInfinityLives = 3600; //this is set to 60 min
	public const int speedOfHoleAnim = 550;
	public const float timeOfShowingOutMovesTimeLabel = 2.0f; //this is set to 2 seconds

	public const int minStrikeCounter = 3;
	public const int niceStrikeCounter = 5;
	public const int amazingStrikeCounter = 10;
	/// <summary>
	/// Thresholds rise strictly, 3 &lt; 5 &lt; 10 &lt; 15, with minStrikeCounter the smallest, so a
	/// streak below 3 reaches none of them.
	/// </summary>
	public const int wokaStrikeCounter = 15;

	#region ARENA
	/// <summary>
	/// Ten arena levels from 100 to 550 in steps of 50; arenaUnlockLevel below is 50, lower than
	/// the first entry.
	/// </summary>
	public static readonly List<int> arenaLevelsBackup = new List<int>(){ 100, 150, 200, 250, 300, 350, 400, 450, 500, 550 };
	public static readonly int arenaUnlockLevel = 50;
	public static readonly int chestsUnlockLevel = 26;

	#endregion ARENA
	public const int defaultFlowerPoints = 500;
	/// <summary>
	/// Zero, below every level key used in this class, which start at 1.
	/// </summary>
	public static readonly int questUnlockLevel = 0;
	public const float rewindTimeAdded = 20.0f; //in sec
	public const int rewindMovesAdded = 10;
	public static readonly int dailyPrizeUnlockLevel = 35;
	/// <summary>
	/// The daily prize and the wheel of fortune share the same unlock level, 35.
	/// </summary>
	public static readonly int wheelOfFortuneUnlockLevel = 35; 

	public static int[] piggybankAmountsNormal = { 0, 1, 3, 6 };
	/// <summary>
	/// Both tables have four entries with 0 at index 0, and the hard amounts are larger at each
	/// later index (1 vs 2, 3 vs 5, 6 vs 10). They are plain statics, not readonly, so the whole
	/// array can be replaced at run time as well as its elements.
	/// </summary>
	public static int[] piggybankAmountsHard = { 0, 2, 5, 10 };
	public static int piggyUnlockLevel = 51;
	public static int piggyFullLimit = 50;
	/// <summary>
	/// No unit is given for these timers; piggyFullLimit, both timers and piggyEnabled are plain
	/// statics, so the values shown are only starting values that any code may overwrite.
	/// </summary>
	public static int piggyAvailableTimer = 604800;
	public static int piggyUnavailableTimer = 259200;
	public static bool piggyEnabled = true;

	#region MARBLEWEEN
	/// <summary>
	/// Computed once, when the class first initialises, by comparing the local clock with a fixed
	/// cutoff; it is not re-evaluated if the game keeps running past that moment, though any code
	/// may assign it because it is not readonly.
	/// </summary>
	public static bool marbleweenEnabled = System.DateTime.Now <= new System.DateTime(2018, 11, 02);

	/// <summary>
	/// Index 0 gives 0 and each later index adds 3 (0, 3, 6, 9).
	/// </summary>
	public static readonly int[] marbleweenStarValues = { 0 ,3, 6, 9 };
	public static readonly int marbleweenBallValue = 1;
	public static readonly int marbleweenFlowerValue = 3;

	public static readonly int[] marbleweenChestValues = { 150, 400, 780 };
	public static readonly int[] marbleweenGateDurationsInMinutes = { 480, 720, 1440 };
	public static readonly int[] marbleweenGateCosts = { 6, 9, 12 };
	/// <summary>
	/// The chest values and the three gate arrays are three-entry tables; taken index by index, the
	/// gate at position 5 costs 6 and lasts 480 minutes (8 hours), at 13 it costs 9 for 720 minutes
	/// (12 hours), and at 25 it costs 12 for 1440 minutes (24 hours).
	/// </summary>
	public static readonly int[] marbleweenGatePositions = { 5, 13, 25 };

	#endregion MARBLEWEEN

	public static int wheelOfFortuneSecondsToNext = 129600;//36h
	/// <summary>
	/// Both start equal, but neither is readonly, so this Default field keeps the starting 129600
	/// only as long as nothing assigns to it as well.
	/// </summary>
	public static int wheelOfFortuneSecondsToNextDefault = 129600;//36h
	public const int newQuestTime = 300;//5min 
	public static bool adViolaEnabled = false;
	public static int adViolaVersion = 0;

	#region WHEEL_OF_FORTUNE
	public static float wofReward1Percentage = 14.0f;
	public static float wofReward2Percentage = 28.0f;
	public static float wofReward3Percentage = 42.0f;
	public static float wofReward4Percentage = 56.0f;
	public static float wofReward5Percentage = 70.0f;
	public static float wofReward6Percentage = 84.0f;
	public static float wofReward7Percentage = 94.0f;
	public static float wofReward8Percentage = 100.0f;
	/// <summary>
	/// Holds the same eight values as the float fields above, as one semicolon-separated string.
	/// The floats are plain statics while this string is readonly and fixed at initialisation, so
	/// assigning a float at run time leaves the string unchanged. Read as rising thresholds ending
	/// at 100, the bands between them are 14 wide six times, then 10 (84 to 94) and 6 (94 to 100).
	/// </summary>
	public static readonly string wofRewardsPercentages = "14;28;42;56;70;84;94;100";

	#endregion WHEEL_OF_FORTUNE
	#region TEXT



	/// <summary>
	/// Unlike the other display strings in this class, which are keys such as "internet_issue" or
	/// "feedback_sent", these three hold literal English sentences.
	/// </summary>
	public const string rewindTxtTime = "You're out of time!";
	public const string rewindTxtMoves = "You're out of moves!";
	public const string rewindTxtRegular = "You didn't destroy all the balls!";


	#endregion TEXT

	#region MAP_PARTS

	/// <summary>
	/// Thirty-six start levels in rising order: 10 and 25, then every 30 levels from 50 to 1040.
	/// </summary>
	public static readonly List<int> mapLevelParts = new List<int> {10, 25, 50, 80, 110, 140, 170, 200, 230, 260, 290, 320, 350, 380, 410, 440, 470, 500, 530, 560, 590, 620, 650, 680, 710, 740, 770, 800, 830, 860, 890, 920, 950, 980, 1010, 1040 }; //value is mathecing with number of level in map where map part should start instantiate

	public const string mapResourcePathBkg = "MapParts/Bkg/MapBkg";
	public const string mapResourcePathAddons = "MapParts/Addons/ParalaxObjectsPart";
	public const string mapResourceMapSegment = "MapParts/Segments/MapSegment";
	public const string arenaResourceArenaSegment = "ArenaParts/Segments/ArenaSegment";

	#endregion MAP_PARTS


	#region SHOP
	public static readonly int freeSpinStars = 20;

	public const int goldAddFirstReward = 50;
	public const int goldAddFirstFBConnect = 20;
	public const int goldAddRateApp = 20;
	/// <summary>
	/// Refilling lives and rewinding a level both cost 9 gold, the same as gateGoldToUnlock.
	/// </summary>
	public const int goldsRefillLives = 9;
	public const int goldsRewindLevel = 9;
	/// <summary>
	/// Equals goldsRewindLevel minus goldsRewindLevelIncrease, 9 − 3 = 6.
	/// </summary>
	public const int goldsRewindLevelDiscount = 6;
	public const int goldsRewindLevelIncrease = 3;
	public const int purpleStarRewindCost = 1;
	public const int purpleStarRefillCost = 1;
	public const int dailyPrizeCounterDefault = 1;

	public static readonly Dictionary<int, string> boostersNames = new Dictionary<int, string>() { { 0, "rapid_name" }, { 1, "torpedo_name" }, { 2, "twister_name" }, { 3, "smasher_name" }, { 4, "laser_name" }, { 5, "alabaster_name" }, { 6, "sticky_name" }, };
	/// <summary>
	/// Keys 0 to 6 match boostersNames: 0 to 4 are the five boosters in the index order of
	/// boostersUnlockingLevel, and 5 and 6 are alabaster and sticky, the same order as
	/// defaultSuperBalls.
	/// </summary>
	public static readonly Dictionary<int, int> boostersPrices = new Dictionary<int, int>() { { 0, 29 }, { 1, 29 }, { 2, 39 }, { 3, 19 }, { 4, 19 }, { 5, 9 }, { 6, 19 } };
	/// <summary>
	/// Keys are gold amounts and values their prices. pricePackages and pricePackagesString are
	/// written out separately from the price*Golds fields, so the eight pairs exist in several
	/// copies and a price change has to be made in each.
	/// </summary>
	public static readonly Dictionary<int, double> pricePackages = new Dictionary<int, double>() { { 10, 1.10 }, { 55, 5.50 }, { 110, 10.18 }, { 220, 17.25 }, { 260, 22.48 }, { 320, 25.50 }, { 510, 43.70 }, { 1050, 75.30 } };
	/// <summary>
	/// Text is written out as shown, not formatted from pricePackages, so 1.10 appears as "$1.1"
	/// and 25.50 as "$25.50". This dictionary is a plain static, not readonly, so it can be
	/// replaced as a whole at run time.
	/// </summary>
	public static Dictionary<int, string> pricePackagesString = new Dictionary<int, string>() { { 10, "$1.1" }, { 55, "$5.5" }, { 110, "$10.18" }, { 220, "$17.25" }, { 260, "$22.48" }, { 320, "$25.50" }, { 510, "$43.70" }, { 1050, "$75.30" } };
	public static string priceSuperSale1string = "$2.2";
	public static string priceSuperSale2string = "$2.2";
	public static string priceSuperSale3string = "$2.2";
	public static string priceSpecialOfferstring = "$1.05";
	public static string priceSpecialOffer2string = "$1.05";
	public static string priceValentinesOfferstring = "$2.2";
	public static string pricePiggyBankString = "$2.99";
	public static string initialOfferPackage = "Gold:20";
	/// <summary>
	/// All seven flags start false; nothing in this class sets them.
	/// </summary>
	public static bool priceSuperSale1LoadedFromSingletoneStore = false;
	public static bool priceSuperSale2LoadedFromSingletoneStore = false;
	public static bool priceSuperSale3LoadedFromSingletoneStore = false;
	public static bool priceSpecialOfferLoadedFromSingletoneStore = false;
	public static bool priceSpecialOffer2LoadedFromSingletoneStore = false;
	public static bool priceValentinesOfferFromSingletoneStore = false;
	public static bool pricePiggyBankFromSingletoneStore = false;
	public static int superSaleUnlockLevel = 15;
	public static double price10Golds = 1.10;
	public static double price55Golds = 5.50;
	public static double price110Golds = 10.18;
	public static double price220Golds = 17.25;
	public static double price260Golds = 22.48;
	public static double price320Golds = 25.50;
	public static double price510Golds = 43.70;
	public static double price1050Golds = 75.30;
	public static double priceSuperSale1 = 2.20;
	public static double priceSuperSale2 = 2.20;
	public static double priceSuperSale3 = 2.20;
	public static double priceSpecialOffer = 1.05;
	public static double priceSpecialOffer2 = 1.05;
	/// <summary>
	/// Built from the price fields above during class initialisation; static initialisers run in
	/// textual order, so those fields already hold their values here, and moving this declaration
	/// above them would capture 0.0. The doubles are copied into the dictionary, so later
	/// assignments to price10Golds and the rest leave these entries unchanged.
	/// </summary>
	public static readonly Dictionary<string, double> purchasableProductsIDs = new Dictionary<string, double>() { {"gold_10",price10Golds },
																													{"gold_55",price55Golds},
																													{"gold_110",price110Golds},
																													{"gold_220",price220Golds},
																													{"gold_260",price260Golds},
																													{"gold_320",price320Golds},
																													{"gold_510",price510Golds},
																													{"gold_1050",price1050Golds},
																													{"supersale_1",priceSuperSale1},
																													{"supersale_2",priceSuperSale2},
																													{"supersale_3",priceSuperSale3},
																												{"specialoffer_1",priceSpecialOffer},
																												{"specialoffer_2",priceSpecialOffer2}};
	/// <summary>
	/// All six items use the gold pay type, and in each the five- and two-element arrays have the
	/// same lengths as defaultBoosters and defaultSuperBalls. The four pack items have 0 as their
	/// fifth argument, and the two loyalty items have 0 as their fourth.
	/// </summary>
	public static readonly List<ShopItem> shopAllItems = new List<ShopItem> { new ShopItem("pack_essentials","essentials_pack",ShopItem.ShopItemPayType.gold,26, 0, 10,new int[]{1,0,0,1,0,},new int[]{1,1},1,0),
																			 new ShopItem("pack_starter","starter_pack",ShopItem.ShopItemPayType.gold,49, 0, 20,new int[]{0,0,0,2,2,},new int[]{1,2},1,0),
																			new ShopItem("pack_surprise","surprise_pack",ShopItem.ShopItemPayType.gold, 82, 0, 35,new int[]{2,2,1,2,1,},new int[]{1,2},1,0),
																			new ShopItem("pack_grand","grand_pack",ShopItem.ShopItemPayType.gold, 230, 0, 50, new int[]{6,6,3,6,3,},new int[]{6,6},2,0),
																			new ShopItem("pack_loy_special","special_loyalty",ShopItem.ShopItemPayType.gold,0, 5, 22,new int[]{2,2,0,2,2},new int[]{2,2},1,0),
																			new ShopItem("pack_loy_grand","grand_loyalty",ShopItem.ShopItemPayType.gold,0, 10, 35,new int[]{5,5,2,5,5,},new int[]{5,5},1,0),};
	/// <summary>
	/// Picked from shopAllItems by position, so this list must be declared after it and indexes 0
	/// to 3 must stay the four pack items; inserting or reordering entries in shopAllItems changes
	/// what both derived lists contain.
	/// </summary>
	public static readonly List<ShopItem> shopSpecialItems = new List<ShopItem> { shopAllItems[0], shopAllItems[1], shopAllItems[2], shopAllItems[3] };
	/// <summary>
	/// Indexes 4 and 5 are the two loyalty items, so the two derived lists together cover all six
	/// entries of shopAllItems once each.
	/// </summary>
	public static readonly List<ShopItem> shopLoyaltyItems = new List<ShopItem> { shopAllItems[4], shopAllItems[5] };

	#endregion SHOP


    #region NOTIFICATIONS
    public static readonly string[] notificationTitles = { "Woka Woka" };
	/// <summary>
	/// Fifteen keys: notification_1 to notification_13 plus _egg variants of 8 and 9, with those
	/// two variants and the last two numbers listed out of numeric order.
	/// </summary>
	public static readonly string[] notificationDecription = { "notification_1", "notification_2", "notification_3", "notification_4", "notification_5", "notification_6", "notification_7", "notification_8", "notification_9", "notification_10", "notification_11", "notification_8_egg", "notification_9_egg", "notification_12", "notification_13" };
	public const string assetBundleURL = "http://api.example/AssetsBundle/v2.0.01/Android/";
	public static readonly int[] notificationTimeLife = { 0, 85800, 432000, 0, 0, 
		43200,
		7200 };
	public static int notificationAdsTime = 1800;
	public static int shopCoinAdsTime = 86400;
	/// <summary>
	/// The ad timings and this switch are plain statics, so their starting values can be
	/// overwritten at run time.
	/// </summary>
	public static bool shopCoinAdsEnabled = true;
	#endregion NOTIFICATIONS

	#region TUTORIAL

	// Here you should enter levels where you want to show pointers with actios
	public static readonly Dictionary<int, TutorialPointer[]> tutorialPointerByLevel = new Dictionary<int, TutorialPointer[] >{ {  1, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_match3", "tut_match3_description"			, "ball1"		, -45, 0.0f, TutorialPointer.TutTextPosition.UpperLeft,	TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.None),
                                                                                                                                            new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 1.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished) } },
																	 {  2, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_stone_ball", "tut_stone_ball_description"			, "stone2"		, 310, 0.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.None),
                                                                                                                                            new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.StoneBallIsInHole) } },
																	 {  3, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_frozen_ball", "tut_frozen_ball_description"		, "ball15"		, 220, 0.0f, TutorialPointer.TutTextPosition.DownCenter, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.None),
                                                                                                                                            new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.6f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.FrozenBallShot) } },
																	 {  4, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_complete_challenge", "tut_complete_challenge"	, "task"		, 140, 0.0f, TutorialPointer.TutTextPosition.DownRight, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.None) } },
                                                                     {  5, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_combo"				, "tut_combo_description"		, "ball8"		, 130, 0.0f, TutorialPointer.TutTextPosition.DownLeft, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.None),
                                                                                                 new TutorialPointer(TutorialPointer.TutType.pointer, "tut_color_mist"			, "tut_color_mist_description"	, "shooter"		, 130, 0.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.MegaWokaColorCloudCreated),
                                                                             new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.5f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished) } },
																	 {  6, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, ""						,					""						, "unBooster3"	, 130, 0.0f, TutorialPointer.TutTextPosition.DownRight, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.None),
																								 new TutorialPointer(TutorialPointer.TutType.pointer, "tut_smasher_booster_step1", "tut_smasher_booster_description", "booster3"	, 130, 0.0f, TutorialPointer.TutTextPosition.DownRight, TutorialPointer.TutActionType.BoosterButton, TutorialPointer.TutConditions.PreviousTutFinished),
																			 new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.5f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.BoosterSmasherIsUsed) } },
																	 {  7, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, ""						, ""							, "challenge"	, 140, 0.0f, TutorialPointer.TutTextPosition.DownRight, TutorialPointer.TutActionType.OpenChallengeHelp, TutorialPointer.TutConditions.None),
																			 new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.ChallengeHelpClosed) } },
                                                                     {  8, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, ""						,					    ""						, "unBooster0"	, 130, 0.0f, TutorialPointer.TutTextPosition.DownRight, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.None),
                                                                                                 new TutorialPointer(TutorialPointer.TutType.pointer, "tut_rapid_booster1"     , "tut_rapid_booster_description" , "booster0"	, 130, 0.0f, TutorialPointer.TutTextPosition.DownRight, TutorialPointer.TutActionType.BoosterButton, TutorialPointer.TutConditions.PreviousTutFinished),
                                                                         new TutorialPointer(TutorialPointer.TutType.pointer, "tut_rapid_booster"	    , "tut_rapid_booster_description" , "ball10"	, 220, 0.0f, TutorialPointer.TutTextPosition.DownCenter, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.PreviousTutFinished),
                                                                    new TutorialPointer(TutorialPointer.TutType.wellDone, "0", ""																, ""			, 0, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.BoosterUsed) } },
																	 {  9, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_sticky_superball_lvl", "tut_sticky_superball", "ball0"		, 130, 0.0f, TutorialPointer.TutTextPosition.DownRight, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.None),
																			 new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 1.5f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished) } },
																	 { 13, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, ""						,					""						, "unBooster1"	, 130, 0.0f, TutorialPointer.TutTextPosition.DownRight, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.None),
																									new TutorialPointer(TutorialPointer.TutType.pointer, "tut_torpedo_booster1"  , "tut_torpedo_booster_description" , "booster1"	, 130, 0.0f, TutorialPointer.TutTextPosition.DownRight, TutorialPointer.TutActionType.BoosterButton, TutorialPointer.TutConditions.PreviousTutFinished),
																			new TutorialPointer(TutorialPointer.TutType.pointer, "tut_torpedo_booster"	    , "tut_torpedo_booster_description" , "ball0"	, 130, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.PreviousTutFinished),
																			new TutorialPointer(TutorialPointer.TutType.wellDone, "1", ""																, ""			, 0, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.BoosterUsed) } },
																	 { 18, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, ""							,					""									, "unBooster2"	, 130, 0.0f, TutorialPointer.TutTextPosition.DownRight, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.None),
																								 new TutorialPointer(TutorialPointer.TutType.pointer, "tut_twister_booster"		, "tut_twister_booster_description"	, "booster2"	, 130, 0.0f, TutorialPointer.TutTextPosition.DownRight, TutorialPointer.TutActionType.BoosterButton, TutorialPointer.TutConditions.PreviousTutFinished),
																			new TutorialPointer(TutorialPointer.TutType.wellDone, "2", ""																, ""			, 0, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.BoosterUsed) } },
																	 { 19, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_alabaster_superball_lvl", "tut_rapid_booster_description"	, "ball36"		, 45, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.None),
																			 new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.8f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished) } },
																	 { 33, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "white_into_gold"		, "destroy_blue_ball"		, "ball1"		, 220, 0.0f, TutorialPointer.TutTextPosition.DownLeft, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.None),
                                                                             new TutorialPointer(TutorialPointer.TutType.pointer, "congratulation"          , "golden_ball_created"     , "ball0"       , 220, 0.0f, TutorialPointer.TutTextPosition.DownLeft, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.GoldBallCreated),
                                                                                                 new TutorialPointer(TutorialPointer.TutType.pointer, "3_gold_ball"             , "golden_ball_created"     , "ball1"       , 220, 0.0f, TutorialPointer.TutTextPosition.DownLeft, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished),
																			 new TutorialPointer(TutorialPointer.TutType.pointer, "get_reward"				, "match3_golden_balls"		, "shooter"		, 220, 0.0f, TutorialPointer.TutTextPosition.DownLeft, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.FireBallCreated),
																			 new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished) } },
																	 { 37, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, ""						,					""							, "unBooster4"	, 130, 0.0f, TutorialPointer.TutTextPosition.DownRight, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.None),
																									new TutorialPointer(TutorialPointer.TutType.pointer, "laser_booster_unlocked"  , "laser_booster_description"		, "booster4"	, 130, 0.0f, TutorialPointer.TutTextPosition.Right, TutorialPointer.TutActionType.BoosterButton, TutorialPointer.TutConditions.PreviousTutFinished),
																			new TutorialPointer(TutorialPointer.TutType.wellDone, "4", ""																, ""			, 0, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.BoosterUsed) } },
                                                                     {111, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_holeSnow1"			, "tut_holeSnow1"					, "hole"			, -45, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.FreezeBall, TutorialPointer.TutConditions.None),
                                                                                                 new TutorialPointer(TutorialPointer.TutType.pointer, "tut_holeSnow2"			, "tut_holeSnow2"					, "ball10"		, -45, 1.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished),
                                                                             new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.2f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished) } },
                                                                     {118, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_silver_turn_black"	, "tut_silver_turn_black"			, "ball1"		,120, 0.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.None),
                                                                                                 new TutorialPointer(TutorialPointer.TutType.pointer, "tut_silver_created"		, "tut_silver_created"				, "ball0"		, 120, 0.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.SilverBallCreated),
                                                                                                 new TutorialPointer(TutorialPointer.TutType.pointer, "tut_silver_3_balls"		, "tut_silver_3_balls"				, "ball1"		, 120, 0.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished),
                                                                             new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 2.5f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished) } },
                                                                     {171, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_gem_ball"			, "tut_gem_ball"		, "gem1"		, 80, 0.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.None),
                                                                             new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.GemBallIsInHole) } },
                                                                     {172, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_replace_shooter"  , "tut_replace_shooter"		, "replaceArea"	, 310, 0.0f, TutorialPointer.TutTextPosition.UpperRight, TutorialPointer.TutActionType.ReplaceShooter, TutorialPointer.TutConditions.None),
                                                                             new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.ShooterIsReplaced) } },
                                                                     {201, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_holeGummy1"		, "tut_holeGummy1"					, "hole"		,-45, 0.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.MakeGummyBall, TutorialPointer.TutConditions.None),
                                                                                                 new TutorialPointer(TutorialPointer.TutType.pointer, "tut_holeGummy2"			, "tut_holeGummy2"					, "ball10"		, -45, 1.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished),
                                                                             new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.2f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished) } },
                                                                     {353, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "pearl"				, "pearl"							, "ball1",90,0.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.None),
                                                                                                 new TutorialPointer(TutorialPointer.TutType.pointer, ""						, ""								, "ball2",90,0.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.PreviousTutFinished),
                                                                                                 new TutorialPointer(TutorialPointer.TutType.pointer, "pearl_color_change"		, "pearl_color_change"				, "ball1",90,1.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished),
                                                                             new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.2f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished) } },
                                                                     {411, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_skull"             , "tut_skull"                       , "ball26"       , 90, 0.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.None),
                                                                             new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.8f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.PreviousTutFinished) } },
                                                                     {508, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_lava_ball"          , "tut_lava_ball"                   , "gem2"       , 80, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.None),
                                                                                                 new TutorialPointer(TutorialPointer.TutType.pointer, "tut_lava"                , "tut_lava"                        , "gem1"       , 80, 0.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.PreviousTutFinished),
                                                                             new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.GemBallIsInHole) } },
                                                                     {591, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_skull"             , "tut_firework"                    , "ball1"       , 90, 0.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.None),
                                                                             new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 0.2f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.FireworkBallDestroyed) } },
                                                                     {981, new TutorialPointer[]{new TutorialPointer(TutorialPointer.TutType.pointer, "tut_gummy_remover_ball" , "tut_gummy_remover_ball"          , "gem2"       , 80, 0.0f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.None),
                                                                                                 new TutorialPointer(TutorialPointer.TutType.pointer, "tut_gummy_remover"       , "tut_gummy_remover"               , "gem1"       , 80, 0.0f, TutorialPointer.TutTextPosition.UpperLeft, TutorialPointer.TutActionType.ActShotBall, TutorialPointer.TutConditions.PreviousTutFinished),
                                                                             new TutorialPointer(TutorialPointer.TutType.wellDone, "", ""																, ""			, 0, 1.3f, TutorialPointer.TutTextPosition.Left, TutorialPointer.TutActionType.Skip, TutorialPointer.TutConditions.GemBallIsInHole) } } };

	/// <summary>
	/// Only levels 9 and 19 have a play-window pointer, both for super balls (superBall2 and
	/// superBall1), each one above that ball's unlock level, and both levels also have in-game
	/// steps in tutorialPointerByLevel. These entries use the constructor without a condition. In
	/// the in-game table every level's first step has condition None, every level except 4 ends
	/// with a wellDone step, and booster levels 8, 13, 18 and 37 put the booster index as that
	/// step's text.
	/// </summary>
	public static readonly Dictionary<int, TutorialPointer> tutorialPointerPlayWindow = new Dictionary<int, TutorialPointer> { {  9, new TutorialPointer(TutorialPointer.TutType.pointer, "tut_sticky_superball"	, "tut_sticky_superball", "superBall2",130, 0.0f, TutorialPointer.TutTextPosition.UpperLeft,	TutorialPointer.TutActionType.EnableSuperBall) },
																	 { 19, new TutorialPointer(TutorialPointer.TutType.pointer, "tut_alabaster_superball", "tut_alabaster_superball", "superBall1",130, 0.0f, TutorialPointer.TutTextPosition.UpperLeft,	TutorialPointer.TutActionType.EnableSuperBall) } };
	#endregion TUTORIAL

	/// <summary>
	/// Keyed by level; the booster and super-ball entries agree with boostersUnlockingLevel and
	/// superBallsUnlockingLevel, while level 4 has no counterpart there. Each entry takes two keys,
	/// e.g. "rapid_name" and "tut_rapid_booster_description", and the first of these also appears
	/// in boostersNames.
	/// </summary>
	public static readonly Dictionary<int, Tutorial> treasureUnlocks  = new Dictionary<int, Tutorial> { {  4, new Tutorial("flower_name",				"flower_description")				},
                                                                                                        {  5, new Tutorial("smasher_name",				"tut_smasher_booster_description")	},
                                                                                                        {  7, new Tutorial("rapid_name",				"tut_rapid_booster_description")	},
                                                                                                        {  8, new Tutorial("sticky_name",				"sticky_bomb_unlocked")				},
                                                                                                        { 12, new Tutorial("torpedo_name",				"tut_torpedo_booster_description")	},
                                                                                                        { 17, new Tutorial("twister_name",				"tut_twister_booster_description")	},
                                                                                                        { 18, new Tutorial("alabaster_name",			"alabaster_unlocked")				},
                                                                                                        { 36, new Tutorial("laser_name", 				"laser_booster_description2")		} };

	/// <summary>
	/// Keys run from 1 to 24, separate from the treasure table; level 19 appears in both, with an
	/// alabaster unlock there and a time-level entry here.
	/// </summary>
	public static readonly Dictionary<int, Tutorial> questionMarkUnlocks = new Dictionary<int, Tutorial> { {  1, new Tutorial("collection_lvl",			"stone_ball_unlocked")				},
                                                                                                           {  3, new Tutorial("frozen_stone_unlocked",	"frozen_stone_description")			},
                                                                                                           { 15, new Tutorial("deep_frozen_unlocked",	"deep_frozen_description")				},
																										   { 19, new Tutorial("time_lvl",				"earn_one_star")	},
																										   { 23, new Tutorial("gummy_lvl",				"remove_sticky_mass")		},
																										   { 24, new Tutorial("extra_time",				"gain_extra_seconds")} };

	public static readonly string[] fbFakeFriendsNames = {"Donald","Rick","Mona","Jade","Anna","Mason","Maria","Peter","Ben","Stela","Natalie"} ;

	#region GATE
	/// <summary>
	/// One gate, at level 50, with defaultGatesPassed and webDefaultGatesPassed each holding a
	/// single true at the same index, so adding a gate level means adding an entry to both default
	/// lists. The web list is typed List&lt;object&gt;, so its element is a boxed bool.
	/// </summary>
	public static readonly List<int> gateOnLevels = new List<int>() { 50 };
	public static readonly List<bool> defaultGatesPassed = new List<bool> { true };
	public static readonly List<object> webDefaultGatesPassed = new List<object> { true };
	public const float gateTimeToUnlock = 259200;
	public const int gateGoldToUnlock = 9;

	#endregion GATE
	#region ITEMS

	#endregion ITEMS

	#region PROGRESS
	public const int passedBeatenMinLevel = 0;

	#endregion PROGRESS

	#region FACEBOOK
	public const string fbAndroidInviteLink = "https://fb.me/YOUR_FB_INVITE_LINK_ID";
	public const string fbShareLink = "https://fb.me/YOUR_FB_SHARE_LINK_ID";
	public const string fbShareImageLink = "https://web.example/fb_share.jpg";
	public const string fbObjectLifeId = "YOUR_FB_LIFE_OBJECT_ID";
	public const string fbObjectKeyId = "YOUR_FB_KEY_OBJECT_ID";
	public const string fbGameTitle = "Woka Woka";
	public const string fbSendLifeText = "good_luck";
	public const string fbSendKeyText = "good_luck_key";
	public const string fbInviteImgUrl = "https://web.example/fb_invite.jpg";
	public const string fbAskForLifeText = "out_of_lives";
	public const string fbAskForKeyText = "key_request_desc";
	public const string fbPayBaseUrlProduct = "https://api.example/facebookPayment/";
	public const int fbSecondsFriendBannedSendLives = 86400; //24h * 60min * 60s = 86400
    public const int fbSecondsFriendBannedInvite = 3600; //1h * 60min * 60s = 3600


	#endregion FACEBOOK



	#region  LOG_DATA
    /// <summary>
    /// Event names in PascalCase; anything that groups events by this string treats a renamed event
    /// as a separate series from the old name.
    /// </summary>
    public const string logBoosterUsed = "BoosterUsed";
    public const string logSuperBallUsed = "SuperBallUsed";
    public const string logDailyPrizeDay = "DailyPrizeCollected";
    public const string logBeginnerInfinityLifesState = "TwoHoursInfinityLifesCollected";
    public const string logDailyPrizeVideo = "DailyPrizeCollectedAdWatched";
    public const string logLifeAddedOnStart = "LifeAddedOnStart";
    public const string logBuyBooster = "BuyBooster";
    public const string logBuySuperBall = "BuySuperBall";
    public const string logLevelPassed = "LevelPassed";
    public const string logArenaLevelPassed = "ArenaLevelPassed";
    public const string logLevelFail = "LevelFail";
	public const string logLevelStarted = "LevelStarted";
	public const string logLevelQuit = "LevelQuit";
    public const string logGoldBuy = "BuyGold";
	public const string logFBFirstConnection = "FBFirstConnection";
	public const string logFBAskReceved = "FBAskReceved";
	public const string logFBAskSent = "FBAskSent";
	public const string logFBLifeReceved = "FBLifeReceved";
	public const string logFBLifeSent = "FBLifeSent";
	public const string logFBKeyReceved = "FBKeyReceved";
	public const string logFBKeySent = "FBKeySent";
    public const string logFBKeyRequestSent = "FBKeyRequestSent";
    public const string logFBKeyRequestReceved = "FBKeyRequestReceved";
    public const string logFBShare = "FBShare";
	public const string logFBInviteSent = "FBInviteSent";
    public const string logFBDataUpdated = "FBDataUpdated";
	public const string logFBOverrideData = "FBOverrideData";
	public const string logLoadingSaveDevice = "LoadingSaveDevice";
    public const string logLoadingSaveDB = "LoadingSaveDB";
    public const string logUseDivineMondayGift = "UsedGiftDivineMonday";
    public const string logUseLifeFromDaily = "UsedLifeFromDailyPrize";
    public const string logUseLifeFromPackage = "UsedLifeFromPackage";
    public const string logUseLifeFromUser = "UsedLifeFromFBFriend";
    public const string logUseLifeFromWoka = "UsedLifeFromWoka";
	public const string logRewindLevel = "RewindLevel";
	public const string logRewindLevelFree = "RewindLevelFree";
	public const string logRewindLevelVideo = "RewindLevelAdWatched";
	public const string logRefillLives = "RefillLives";
	public const string logRefillLivesVideo = "RefillLivesAdWatched";
	public const string logPackageBuy = "BuyShopPackage";
	public const string logSuperSalePackageBuy = "BuySuperSalePackage";
	public const string logSpecialOfferPackageBuy = "BuySpecialOfferPackage";
	public const string logInitialOfferBuy = "BuyInitialOffer";
	public const string logRateNever = "RateNever";
	public const string logRateLater = "RateLater";
	public const string logRateRated = "RateRated";
	public const string logGateUnlockGold = "GateUnlockGold";
    public const string logGateUnlockKeys = "GateUnlockKeys";
    public const string logGateUnlockTime = "GateUnlockTime";
	public const string logGateUnlockSync = "GateUnlockSync";
	public const string logCustomGift = "CustomGift";
	public const string logLevelDataSyncing = "LevelSync";

	/// <summary>
	/// Unlike the event names above, this one contains spaces and a "LOG - " prefix, so it does not
	/// follow their naming pattern.
	/// </summary>
	public const string logSilver = "LOG - Silver Ball";


	#endregion LOG_DATA

	#region RATEIT
	/// <summary>
	/// sceneGame is kept here, apart from the scene names in the SCENE region below.
	/// </summary>
	public const int rateItDaysPostponed = 3;
	public const string sceneGame = "SceneGame";
	public const string storeLink = "market://details?id=com.IxtaTec.WokaWoka";

	#endregion RATEIT

	#region ALERT
	/// <summary>
	/// Titles and texts in this region are keys such as "internet_issue" and
	/// "no_internet_connection" rather than display text, while the three feedback fields between
	/// them hold full web addresses.
	/// </summary>
	public const string noInternetTitle = "internet_issue";
	public const string noInternetText = "no_internet_connection";
	public const string feedbackURL = "https://web.example/sendfeedbackV2.php";
	public const string rateFeedbackURL = "https://web.example/sendratefeedback.php";
	public const string feedbackExceptionURL = "https://web.example/sendexception.php";

	public const string feedbackErrorTitle = "feedback_error";
	public const string feedbackErrorText = "error_sending_feedback";
	public const string feedbackSentTitle = "msg_sent";
	public const string feedbackSentText = "feedback_sent";

	#endregion ALERT

	#region LOYALTY_BONUS
	public const int loyaltyMinDaysPlayed = 15;
	public const int loyaltyMinLevelPassed = 50;
	/// <summary>
	/// A double, unlike the two int conditions above it; 110.0 equals the 110-gold package in
	/// pricePackages.
	/// </summary>
	public const double loyaltyMinGoldPurchased = 110.0;
	public const string txtLoyaltyDayCond = "days_played";
	public const string txtLoyaltyLevelCond = "lvls_unlocked";
	public const string txtLoyaltyMoneyCond = "coins_purchased";
	#endregion LOYALTY_BONUS

	#region SCENE

	public const string sceneWelcome = "SceneWelcome";
	public const string sceneLoading = "SceneLoading";
	public const string scenePlay = "ScenePlay";
	public const string sceneMap = "SceneMap";
	public const string sceneArena = "SceneArena";
    /// <summary>
    /// Six scene names here plus sceneGame in the RATEIT region, all in the "Scene" + name form.
    /// </summary>
    public const string sceneInGameLoading = "SceneInGameLoading";
	#endregion SCENE

	#region EXCEPTION_HANDLE
	/// <summary>
	/// A const, so any check on it is fixed when the calling code is compiled; turning it on needs
	/// a rebuild rather than a run-time assignment.
	/// </summary>
	public const bool isExceptionOn = false;

	#endregion EXCEPTION_HANDLE

	#region SYSTEM_LEVEL_DIFFICULTY
	public const float sysLvlParmForLVLFail = 1.3f;
	public const float sysLvlParmForLVLPass = 1.0f;
	/// <summary>
	/// The fail value (1.3) is the only one of the three above 1.0.
	/// </summary>
	public const float sysLvlParmForDay 	= 1.0f;

	public const float sysLvlStartScoreP1 = -6.0817E-09f;
	public const float sysLvlStartScoreP2 = 0.0000012550f;
	public const float sysLvlStartScoreP3 = -0.000097015f;
	public const float sysLvlStartScoreP4 = 0.0035438f;
	public const float sysLvlStartScoreP5 = -0.067024f;
	public const float sysLvlStartScoreP6 = 0.6755f;

	/// <summary>
	/// Four entries, as many as sysLvlStartDeviation, so an index valid for one is valid for the
	/// other; the first value is positive and the other three negative.
	/// </summary>
	public static readonly float[] sysLvlStartScore = {0.6500f, -11.8300f, -16.3200f, -18.5900f};

	public const float sysLvlStartDeviationP1 = 2.0f;
	public static readonly float[] sysLvlStartDeviation = {12.0000f, 8.0000f, 5.0000f, 3.0000f};

	#endregion

	#region QUEST

	public const int questDefaultVersioin = 1;

	#endregion

	public const int levelBundleVersion = 6;

    /// <summary>
    /// Keys for saved preferences; renaming one leaves any value saved under the old key unread.
    /// All except the first two and the last carry a "w_" prefix.
    /// </summary>
    public const string playerPrefMainSave = "userData";
    public const string playerPrefLevelsVersion = "AssetMetaDataLoaded";
    public const string playerPrefAdsLastRewindTime = "w_rewindDate";
    public const string playerPrefAdsLastRefillTime = "w_refillDate";
	public const string playerPrefAdsLastShopCoinTime = "w_shopCoinlDate";
	public const string playerPrefPayingUserAds = "w_payingAds";
	public const string playerPrefABTestGroupInitialOffer = "w_abTestGroupInitialOffer";
	public const string playerPrefABTestGroupPayingAds = "w_abTestGroupPayingAds";
	public const string playerPrefInitialOfferPackage = "w_initialOfferPackage";
	public const string playerPrefInitialOfferFailNum = "w_initialOfferFailNum";
	public const string PlayerPrefLocation = "Location";

	#region TEXT_DIALOG

	public static readonly int notifAfterLvlv = 73;
	public static int adsPayingUsers = 1;
	/// <summary>
	/// Plain statics starting at 1 and 0, with similarly named preference keys above:
	/// playerPrefPayingUserAds and playerPrefInitialOfferFailNum.
	/// </summary>
	public static int initialOfferFailNum = 0;

	#endregion

	#region CAMERA
	public const float aspectRatioMin1610 = 1.61f;
	/// <summary>
	/// aspectRatioMin1610 (1.61) is the larger of the two minimums, above aspectRatioMin (1.34).
	/// </summary>
	public const float aspectRatioMin = 1.34f;
	public const float aspectRatioCamera = 4.6f;
    #endregion

	#region EDITIONS

	public static bool halloweenEdition = false;
	public static bool summerEdition = false;
	public static bool winterEdition = false;
	public static bool valentinesEdition = false;
	/// <summary>
	/// All five edition flags start false and are plain statics, so they can be switched at run
	/// time; none is tied to marbleweenEnabled, which is computed separately.
	/// </summary>
	public static bool easterEdition = false;

	#endregion
	


	#region WEB

	public static readonly List<object> webDefaultBoosters = new List<object> { 0, 0, 0, 0, 0 };
	/// <summary>
	/// Same counts and zeros as defaultBoosters and defaultSuperBalls, but as List&lt;object&gt;,
	/// so each element is a boxed int that needs a cast or conversion when read; a change to one of
	/// these default pairs is not reflected in the other.
	/// </summary>
	public static readonly List<object> webDefaultSuperBalls = new List<object> { 0, 0 }; //alabaster, sticky

	#endregion

	#endregion
}
