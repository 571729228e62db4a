/// <summary>
/// Social network providers, numbered from one rather than from zero.
/// </summary>
public enum AN_SoomlaSocialProvider {
	FACEBOOK  = 1,
	TWITTER   = 2,
	GOOGLE    = 3,
	INSTAGRAM = 4
}
