// Stand-in for the iOS native StoreKit plugin types (ISN_Singleton, IOSInAppPurchaseManager and its
// results). Billing is not rebuilt: the store loads and every purchase fails (unpaid).
using System;
using System.Collections.Generic;

public class ISN_Singleton<T> where T : class, new()
{
	static T instance;
	public static T Instance { get { return instance ?? (instance = new T()); } }
}

public class ISN_Error { public int Code; public string Description; }

public class ISN_Result
{
	public ISN_Result(bool success) { IsSucceeded = success; }
	public bool IsSucceeded { get; private set; }
	public bool IsFailed { get { return !IsSucceeded; } }
	public ISN_Error Error;
}

public class IOSProductTemplate { public string Id; public bool IsAvaliable; }
public class IOSStoreKitRestoreResult : ISN_Result { public IOSStoreKitRestoreResult() : base(false) { } }
public class IOSStoreKitVerificationResponse { public string originalJSON; }
public class IOSStoreKitResult : ISN_Result
{
	public IOSStoreKitResult() : base(false) { }
	public string ProductIdentifier, Receipt;
	public InAppPurchaseState State;
}

public class IOSInAppPurchaseManager
{
	public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete;
	public static event Action<ISN_Result> OnStoreKitInitComplete;
	public static event Action<IOSStoreKitResult> OnTransactionComplete;
	public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete;
	public List<IOSProductTemplate> Products = new List<IOSProductTemplate>();

	public void AddProductId(string sku) { Products.Add(new IOSProductTemplate { Id = sku }); }
	/// <summary>
	/// LoadStore raises the init event inside the call itself, with a success result, and leaves
	/// every product's IsAvaliable false; the real manager reports only once StoreKit has answered.
	/// </summary>
	public void LoadStore() { OnStoreKitInitComplete?.Invoke(new ISN_Result(true)); }
	public void BuyProduct(string productIdentifier)
	{
		OnTransactionComplete?.Invoke(new IOSStoreKitResult { ProductIdentifier = productIdentifier, State = InAppPurchaseState.Failed, Error = new ISN_Error { Description = "unpaid" } });
	}
}
