/// <summary>
/// Ad placement at the screen top or bottom, numbered from zero.
/// </summary>
public	enum iAdGravity {
		TOP,
		BOTTOM,
}
