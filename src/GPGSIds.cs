/// <summary>
/// Thirteen compile-time string constants, two named for leaderboards and eleven for achievements,
/// gathered in one static class so callers refer to them by name rather than repeating the
/// literals. Because they are const, the values are fixed at compile time and can be used in
/// attributes and switch cases. The class holds no state and has no methods.
/// </summary>
public static class GPGSIds {
	public const string leaderboard_global_leaderboard = "YOUR_LEADERBOARD_GLOBAL_ID";
	public const string achievement_look_at_you_go = "YOUR_ACHIEVEMENT_LOOK_AT_YOU_GO_ID";
	public const string achievement_no_stopping_you_now = "YOUR_ACHIEVEMENT_NO_STOPPING_YOU_NOW_ID";
	public const string achievement_seriously_hardcore = "YOUR_ACHIEVEMENT_SERIOUSLY_HARDCORE_ID";
	public const string achievement_this_is_getting_ridiculous = "YOUR_ACHIEVEMENT_THIS_IS_GETTING_RIDICULOUS_ID";
	public const string achievement_you_must_really_hate_blocks = "YOUR_ACHIEVEMENT_YOU_MUST_REALLY_HATE_BLOCKS_ID";
	public const string achievement_starting_out = "YOUR_ACHIEVEMENT_STARTING_OUT_ID";
	public const string leaderboard_block_leaderboard = "YOUR_LEADERBOARD_BLOCK_ID";
	public const string achievement_what_the_block = "YOUR_ACHIEVEMENT_WHAT_THE_BLOCK_ID";
	public const string achievement_lord_of_the_blocks = "YOUR_ACHIEVEMENT_LORD_OF_THE_BLOCKS_ID";
	public const string achievement_blocktastic = "YOUR_ACHIEVEMENT_BLOCKTASTIC_ID";
	public const string achievement_block_buster = "YOUR_ACHIEVEMENT_BLOCK_BUSTER_ID";
	public const string achievement_getting_the_hang_of_it = "YOUR_ACHIEVEMENT_GETTING_THE_HANG_OF_IT_ID";
}
