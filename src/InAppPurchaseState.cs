/// <summary>
/// Purchase outcomes, numbered implicitly from zero starting with purchased.
/// </summary>
public enum InAppPurchaseState {
	Purchased,
	Failed,
	Deferred,
	Restored
}
