using System.Collections.Generic;

/// <summary>
/// One level's play data, read from Resources/LevelsJSON/Android/level{n} by
/// MetaData.DeserializeLevelsFromJSON. Array fields are null when the level gives none.
/// </summary>
public class Level
{
    public int numberOfBalls;
    public float timeToCompleteLevel;
    public int numberOfMoves;
    public int speedOfBallInPath;
    public float speedOfBallShot;
    public Balls[] typeOfballs;
    public string firstShooterBall;
    public int pathsNumbers;
    public int backgroundNumber;
    public int[] randomesFactorForBallsInPath;
    public PowerUp[] powerUpArray;
    public int numberOfBallOnStartInit;
    public float percentageWhenInitBallSlow;

    public int[] stoneBallsInLevel;
    public int[] lavaBallsInLevel;
    public int[] gummyRemoverBallsInLevel;
    public int[] gemBallsInLevel;
    public int[] gummyBallsInLevel;
    public float[] flowerAppearanceTimeInLevel;
    public Dictionary<string, int> cylevexOrderRequiredBalls;
    public int[,] frozenBallsInLevel;
    public int[] goldBallsInLevel;
    public int[] silverBallsInLevel;
    public int[] snowBallsInLevel;

    public int[] idiotModeDifficulty;
    public int idiotModeStartFail;
    public float[] holeFrozzingTime;
    public float[] holeGummyTime;
    public float swapColorBallPercentage;

    public float pearlBallPercentage;
    public float skullBallsInLevelPercentage;
    public float fireworkBallsInLevelPercentage;
    public int pumpkinNumer;
}
