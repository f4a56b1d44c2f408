/// <summary>
/// A Google Play achievement the game knows (SingletoneAchievements): its id, the steps to unlock
/// it and whether it is incremental (reported step by step).
/// </summary>
public class AchievementData
{
    public string id;
    public int steps;
    public bool incremental;

    public AchievementData(string id, int steps, bool incremental)
    {
        this.id = id;
        this.steps = steps;
        this.incremental = incremental;
    }
}
