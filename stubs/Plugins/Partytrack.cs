// Stand-in for the Partytrack ad-tracking (analytics) SDK: events and payments go nowhere.
public static class Partytrack
{
	public static void sendEvent(int eventId) { }
	public static void sendPayment(string itemName, int itemNum, string itemCurrency, double itemPrice) { }
}
