/*
 * Holds achievement id strings as compile-time constants. Most come in three-tier families
 * (marble, blaster, battler, dominator, gardener, lofty star), and healer, hunter and celebrity
 * stand alone. Because they are const, each value is copied into calling code at compile time, so
 * changing a value needs those callers rebuilt.
 */
using UnityEngine;

/// <summary>
/// Achievement identifier strings. Callers use the field names. Some values differ from their
/// names, e.g. achCylevexHunter holds ACHIEVEMENT_ID_HUNTER.
/// </summary>
public static class AchievementsStaticList
{
    //android ids
    public const string achMarbleBeginner = "ACHIEVEMENT_ID_MARBLE_BEGINNER";
    public const string achMarbleMedium = "ACHIEVEMENT_ID_MARBLE_MEDIUM";
    public const string achMarbleKing = "ACHIEVEMENT_ID_MARBLE_KING";
    public const string achBabyBlaster = "ACHIEVEMENT_ID_BABY_BLASTER";
    public const string achCommonBlaster = "ACHIEVEMENT_ID_COMMON_BLASTER";
    public const string achMasterBlaster = "ACHIEVEMENT_ID_MASTER_BLASTER";
    public const string achBattler = "ACHIEVEMENT_ID_BATTLER";
    public const string achModerateBattler = "ACHIEVEMENT_ID_MODERATE_BATTLER";
    public const string achSkilledBattler = "ACHIEVEMENT_ID_SKILLED_BATTLER";
    public const string achDominatorWannabe = "ACHIEVEMENT_ID_DOMINATOR_WANNABE";
    public const string achCentralDominator = "ACHIEVEMENT_ID_CENTRAL_DOMINATOR";
    public const string achDominator = "ACHIEVEMENT_ID_DOMINATOR";
    /// <summary>
    /// Healer, hunter and celebrity are single ids with no tier siblings.
    /// </summary>
    public const string achHealer = "ACHIEVEMENT_ID_HEALER";
    public const string achCylevexHunter = "ACHIEVEMENT_ID_HUNTER";
    public const string achCelebrity = "ACHIEVEMENT_ID_CELEBRITY";
    public const string achBabyGardener = "ACHIEVEMENT_ID_BABY_GARDENER";
    public const string achAverageGardener = "ACHIEVEMENT_ID_AVERAGE_GARDENER";
    public const string achTheGardener = "ACHIEVEMENT_ID_THE_GARDENER";
    /// <summary>
    /// The lofty family is tiered by star count, one to three.
    /// </summary>
    public const string achLoftyOneStar = "ACHIEVEMENT_ID_LOFTY_ONE_STAR";
    public const string achLoftyTwoStar = "ACHIEVEMENT_ID_LOFTY_TWO_STAR";
    public const string achLoftyThreeStar = "ACHIEVEMENT_ID_LOFTY_THREE_STAR";
}
