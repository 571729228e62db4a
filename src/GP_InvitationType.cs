/// <summary>
/// Multiplayer invitation kinds, where real-time is zero and turn-based is one.
/// </summary>
public enum GP_InvitationType {
	INVITATION_TYPE_REAL_TIME = 0,
	INVITATION_TYPE_TURN_BASED = 1,
}
