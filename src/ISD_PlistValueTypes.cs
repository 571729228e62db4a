/// <summary>
/// Lists the available types of Plist values
/// </summary>
public enum ISD_PlistValueTypes {
	/// <summary>
	/// Explicit values 0 to 5, so reordering members does not change stored numbers.
	/// </summary>
	String = 0,
	Integer = 1,
	Float = 2,
	Boolean = 3,
	Array = 4,
	Dictionary = 5
}
