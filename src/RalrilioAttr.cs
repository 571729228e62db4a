/// <summary>
/// Attributes: NONE is minus one, FIRE through DARK are zero to four, and NUN is five.
/// </summary>
public enum RalrilioAttr {
	NONE = -1,
	FIRE,
	AQUA,
	NATURAL,
	HOLY,
	DARK,
	NUN
}
