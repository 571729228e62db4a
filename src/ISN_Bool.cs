/// <summary>
/// Boolean flag for native calls, where Yes is zero and No is one.
/// </summary>
public enum ISN_Bool {
	Yes = 0,
	No = 1
}
