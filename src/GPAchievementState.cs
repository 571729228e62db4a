/// <summary>
/// Achievement visibility states, numbered from zero with unlocked first.
/// </summary>
public enum GPAchievementState {
	STATE_UNLOCKED = 0,
	STATE_REVEALED,
	STATE_HIDDEN
}
