namespace QuateLio
{
    /// <summary>
    /// What a wheel segment, a quest or a chest can give. Saved by name.
    /// </summary>
    public enum WokaRewards
    {
        Booster1,
        Booster2,
        Booster3,
        Booster4,
        Booster5,
        SuperBall1,
        SuperBall2,
        Gold,
        Lives,
        Refill,
        InfinityLives,
        InfinityArenaLives,
        SurprisePackage
    }
}
