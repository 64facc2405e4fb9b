/// <summary>
/// Sixteen compile-time string constants, ten for achievements and six for leaderboards. Each value
/// is the field name in upper case with an _ID suffix. Because they are const, callers get the
/// value copied in at compile time, so an edit here reaches them only after they are rebuilt.
/// </summary>
public static class GPGConstants {
	public const string achievement_one_hour = "ACHIEVEMENT_ONE_HOUR_ID";
	public const string leaderboard_games_won = "LEADERBOARD_GAMES_WON_ID";
	/// <summary>
	/// This leaderboard and achievement_classics share the word classics but hold different values,
	/// so the prefix decides which key is used.
	/// </summary>
	public const string leaderboard_classics = "LEADERBOARD_CLASSICS_ID";
	public const string achievement_no_hints = "ACHIEVEMENT_NO_HINTS_ID";
	public const string achievement_classics = "ACHIEVEMENT_CLASSICS_ID";
	public const string leaderboard_pairs_per_minute = "LEADERBOARD_PAIRS_PER_MINUTE_ID";
	public const string achievement_randomizer = "ACHIEVEMENT_RANDOMIZER_ID";
	public const string achievement_first_line = "ACHIEVEMENT_FIRST_LINE_ID";
	public const string achievement_first_pair = "ACHIEVEMENT_FIRST_PAIR_ID";
	public const string leaderboard_marathon = "LEADERBOARD_MARATHON_ID";
	public const string leaderboard_random = "LEADERBOARD_RANDOM_ID";
	public const string achievement_chaos = "ACHIEVEMENT_CHAOS_ID";
	public const string achievement_ten_hours = "ACHIEVEMENT_TEN_HOURS_ID";
	public const string achievement_take_ten = "ACHIEVEMENT_TAKE_TEN_ID";
	public const string achievement_all_day_long = "ACHIEVEMENT_ALL_DAY_LONG_ID";
	public const string leaderboard_chaotic = "LEADERBOARD_CHAOTIC_ID";
}
