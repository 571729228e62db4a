// Stand-in for the Google Play billing bridge (AndroidBillingHelper) and its purchase record
// (GooglePurchaseTemplate). Billing is not rebuilt: every purchase answers unpaid (user cancelled)
// unless a test's own call sets TestPurchase.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GooglePurchaseTemplate
{
	public string SKU, orderId, packageName, developerPayload, token, signature, originalJson;
	public long time;
	public int state;
}

public static class AndroidBillingHelper
{
	public class IabResultEvent : UnityEvent<int, int, GooglePurchaseTemplate, string> { }
	public const int BILLING_RESPONSE_RESULT_OK = 0, BILLING_RESPONSE_RESULT_USER_CANCELED = 1;

	public static IabResultEvent callback = new IabResultEvent();
	public static bool Inited { get; private set; }
	public static bool IsConnectError { get; private set; }
	static readonly List<string> products = new List<string>();

	/// <summary>Whether the billing service can be reached (tests may turn it off).</summary>
	public static bool Connectable = true;
	/// <summary>Seconds the billing service takes to set up (tests may set it); 0 sets it up at once.</summary>
	public static float InitSeconds;
	/// <summary>Set only by a test's own call: the next purchase is answered paid with this record.</summary>
	public static GooglePurchaseTemplate TestPurchase;

	public static void AddProduct(string sku) { if (!products.Contains(sku)) products.Add(sku); }

	public static void Init(MonoBehaviour behaviour)
	{
		if (InitSeconds > 0) { behaviour.StartCoroutine(InitLater()); return; }
		IsConnectError = !Connectable;
		Inited = true;
	}

	static IEnumerator InitLater()
	{
		yield return new WaitForSeconds(InitSeconds);
		IsConnectError = !Connectable;
		Inited = true;
	}

	public static void Purchase(int id, string sku, string payload)
	{
		var paid = TestPurchase;
		TestPurchase = null;
		if (paid == null || !products.Contains(sku)) callback.Invoke(BILLING_RESPONSE_RESULT_USER_CANCELED, id, null, payload);
		else
		{
			paid.SKU = sku;
			paid.developerPayload = payload;
			callback.Invoke(BILLING_RESPONSE_RESULT_OK, id, paid, payload);
		}
	}
}
