/// <summary>
/// In-app product kinds, where consumable is zero and non-consumable is one.
/// </summary>
public enum ISN_InAppType {
	Consumable = 0,
	NonConsumable = 1
}
