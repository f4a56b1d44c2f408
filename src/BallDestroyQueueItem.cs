using System.Collections.Generic;

/// <summary>
/// A batch of balls waiting to be destroyed (Main.AddBallsToDestroy), handled one per fixed step.
/// </summary>
public class BallDestroyQueueItem
{
    public LevelPath levelPath;
    public List<int> ballsToDestroy;
    public bool isFirst;
    public string particleType;

    public BallDestroyQueueItem(LevelPath levelPath, List<int> ballsToDestroy, bool isFirst, string particleType)
    {
        this.levelPath = levelPath;
        this.ballsToDestroy = ballsToDestroy;
        this.isFirst = isFirst;
        this.particleType = particleType;
    }
}
