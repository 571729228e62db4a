/// <summary>
/// Real-time packet delivery modes, using the same zero and one numbering.
/// </summary>
public enum GP_RTM_PackageType {
	RELIABLE = 0, 
	UNRELIABLE = 1
}
