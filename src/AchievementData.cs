/// <summary>
/// A Google Play achievement the game knows (SingletoneAchievements): its id, the steps to unlock
/// it and whether it is incremental. Only the id is read.
/// </summary>
public class AchievementData
{
    public string id;

    public AchievementData(string id, int steps, bool incremental)
    {
        this.id = id;
    }
}
