/// <summary>
/// Background music tracks, numbered implicitly from zero in declaration order.
/// </summary>
public enum BGM {
	CHIME,
	COMMON,
	GAME_NORMAL_INTRO,
	GAME_NORMAL,
	GAME_EVENT_INTRO,
	GAME_EVENT,
	NUN,
}
