/// <summary>
/// Profile gender values, backed by int, where unknown is zero.
/// </summary>
public enum GoogleGender:int {
	Unknown = 0,
	Male = 1, 
	Female = 2
}
