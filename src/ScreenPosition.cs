/// <summary>
/// Three-by-three screen grid in row-major order, index equals row times three plus column, so
/// LowerRight is eight.
/// </summary>
public enum ScreenPosition  {
	UpperLeft   = 0,
	UpperMiddle = 1,
	UpperRight  = 2,
	Left		= 3,
	Middle		= 4,
    Right		= 5,
    LowerLeft   = 6,
    LowerMiddle = 7,
    LowerRight  = 8
}
