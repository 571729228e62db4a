/// <summary>
/// FRIENDS is 0 here but 1 in GPCollectionType, so never cast between the two.
/// </summary>
public enum GK_CollectionType {
	FRIENDS = 0,
	GLOBAL = 1
}
public enum GK_MatchSendDataMode {
	RELIABLE = 0,
	UNRELIABLE = 1
}
public enum GK_MatchType {
	TurnBased = 0,
	RealTime = 1
}
public enum GK_PhotoSize {
	GKPhotoSizeSmall = 0,
	GKPhotoSizeNormal = 1
}
public enum GK_PlayerConnectionState {
	Unknown = 0,
	Connected = 1,
	Disconnected = 2
}
public enum GK_TimeSpan {
	TODAY = 0,
	WEEK = 1,
	ALL_TIME = 2
}
public enum GK_TurnBasedMatchStatus {
	Unknown = 0,
	Open = 1,
	Ended = 2,
	Matching = 3
}
/// <summary>
/// Listed out of numeric order: Invited is 1, Declined 2, Matching 3, Active 4.
/// </summary>
public enum GK_TurnBasedParticipantStatus {
	Unknown = 0,
	Matching = 3,
	Active = 4,
	Declined = 2,
	Invited = 1,
	Done = 5
}
public enum GK_InviteRecipientResponse {

	Accepted = 0,
	/// <summary>
	/// The recipient declined the match request.
	/// </summary>
	Declined = 1,

	Failed = 2,

	Incompatible = 3,
	/// <summary>
	/// The recipient was unable to connect with the match.
	/// </summary>
	UnableToConnect = 4,

	NoAnswer = 5

}
