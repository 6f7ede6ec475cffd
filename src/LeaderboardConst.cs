/// <summary>
/// Holds the achievement, leaderboard and package identifiers as compile-time string constants, so
/// call sites refer to them by name instead of repeating the literal values.
/// </summary>
public static class LeaderboardConst
{
    public const string achievement_hidden_achievement_4 = "ACHIEVEMENT_ID_4";
    public const string achievement_hidden_achievement_5 = "ACHIEVEMENT_ID_5";
    public const string leaderboard_high_score = "LEADERBOARD_ID_HIGH_SCORE";
    public const string package_name = "com.torlera.zvp";
    public const string achievement_hidden_achievement_1 = "ACHIEVEMENT_ID_1";
    public const string achievement_hidden_achievement_2 = "ACHIEVEMENT_ID_2";
    public const string achievement_hidden_achievement_3 = "ACHIEVEMENT_ID_3";
}
