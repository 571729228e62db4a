/// <summary>
/// Social providers numbered from one, actions from zero, and event stages from one through four.
/// </summary>
public enum ISN_SoomlaSocialProvider {
	FACEBOOK 	= 1,
	TWITTER 	= 2,
	GOOGLE 		= 3,
	INSTAGRAM 	= 4
}

public enum ISN_SoomlaAction {
	UPDATE_STATUS = 0, 
	UPDATE_STORY = 1, 
	UPLOAD_IMAGE = 2,
	GET_CONTACTS = 3,
	GET_FEED = 4
}

public enum ISN_SoomlaEvent {
	STARTED = 1,
	FINISHED = 2,
	CANCELLED = 3,
	FAILED = 4
}
