/// <summary>
/// A level's map data (MetaData.allLevels), read from Resources/LevelsJSON/Android/levelsData by
/// MetaDataLevels. levelType 1 is time, 2 moves, 6 challenge (MetaData.LEVEL_TYPE).
/// </summary>
public struct LevelData
{
    public string levelDescription;
    public int levelType;
    public bool bossLevel;
    public int[] scoreStars;
}
