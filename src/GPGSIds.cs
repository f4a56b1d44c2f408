/// <summary>
/// The Google Play Games ids of the game's achievements (SingletoneAchievements).
/// </summary>
public static class GPGSIds
{
    public const string achievement_beginner = "achievement_beginner";
    public const string achievement_intermediate = "achievement_intermediate";
    public const string achievement_expert = "achievement_expert";
    public const string achievement_sunday = "achievement_sunday";
    public const string achievement_mondays = "achievement_mondays";
    public const string achievement_tuesday = "achievement_tuesday";
    public const string achievement_game_changer = "achievement_game_changer";
    public const string achievement_game_winner = "achievement_game_winner";
    public const string achievement_stripping_strategist = "achievement_stripping_strategist";
    public const string achievement_dominatorish = "achievement_dominatorish";
    public const string achievement_central_domination = "achievement_central_domination";
    public const string achievement_dominator = "achievement_dominator";
    public const string achievement_healer = "achievement_healer";
    public const string achievement_woka_hunter = "achievement_woka_hunter";
    public const string achievement_celebrity = "achievement_celebrity";
    public const string achievement_baby_gardener = "achievement_baby_gardener";
    public const string achievement_average_gardener = "achievement_average_gardener";
    public const string achievement_the_gardener = "achievement_the_gardener";
    public const string achievement_lofty_one_star_woka = "achievement_lofty_one_star_woka";
    public const string achievement_lofty_two_star_woka = "achievement_lofty_two_star_woka";
    public const string achievement_lofty_three_star_woka = "achievement_lofty_three_star_woka";
}
