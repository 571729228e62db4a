/// <summary>
/// Leaderboard time ranges, from today to all time, starting at zero.
/// </summary>
public enum GPBoardTimeSpan {
	TODAY = 0,
	WEEK,
	ALL_TIME
}
