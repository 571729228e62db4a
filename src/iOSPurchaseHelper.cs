/*
 * Static wrapper around IOSInAppPurchaseManager that turns its event callbacks into one purchase
 * flow. Init stores a MonoBehaviour for running coroutines, subscribes to the manager's events and
 * loads the store; OnStoreKitInitComplete then sets Inited and, on failure, IsConnectError.
 * Purchase starts a coroutine that buys the product and polls each frame until
 * OnTransactionComplete sets PurchaseFinished, then reports through the static callback. All
 * purchase state lives in static fields shared by every purchase.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class IosPurchaseHelper : MonoBehaviour {

    private const string APP_STORE_ERROR_TITLE = "App Store接続エラー";
    private const string APP_STORE_CONNECT_FAILED = "App Storeへ接続できませんでし\nしばらく経ってから再接続お願いします";
    private const string APP_STORE_SKU_FAILED = "App Storeの商品が確認できませんでした";
    private const string APP_STORE_RE_CONSUME_FAILED = "前回の購入情報でエラーが発生しました\nしばらく経ってから再接続お願いします";

	/// <summary>
	/// Listeners receive the id, the product identifier, the receipt without line breaks, and true
	/// on cancel or error.
	/// </summary>
	public class IAPResult : UnityEvent<int, string, string, bool> {}
    public class IAPFaild : UnityEvent {}
    public static IAPResult callback = new IAPResult();

    public static bool IsConnectError { get; set; }
    public static bool Inited { get; set; }

    /// <summary>
    /// Host for purchase coroutines; Purchase needs Init to have set it, and UnsubscribeEvent
    /// clears it.
    /// </summary>
    private static MonoBehaviour Behaviour = null;
    private static string Receipt;
    /// <summary>
    /// Set by a failed transaction and read once by PurchaseImpl, which resets it.
    /// </summary>
    private static bool IsError = false;

    public static void AddProduct(string sku) {
        ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(sku);
    }

    public static void Init (MonoBehaviour behaviour) {
        Behaviour = behaviour;
        Inited = false;
        IOSInAppPurchaseManager.OnVerificationComplete += HandleOnVerificationComplete;
        IOSInAppPurchaseManager.OnStoreKitInitComplete += OnStoreKitInitComplete;
        IOSInAppPurchaseManager.OnTransactionComplete += OnTransactionComplete;
        IOSInAppPurchaseManager.OnRestoreComplete += OnRestoreComplete;

        ISN_Singleton<IOSInAppPurchaseManager>.Instance.LoadStore();
    }

    private void OnDisable () {
        // イベントをUnSubscribe
        UnsubscribeEvent();
    }

    private void OnDestroy() {
        // イベントをUnSubscribe
        UnsubscribeEvent();
    }

    /// <summary>
    /// Runs from both OnDisable and OnDestroy; removing a handler that is no longer subscribed does
    /// nothing in C#.
    /// </summary>
    private void UnsubscribeEvent() {
        // イベントをUnSubscribe
        IOSInAppPurchaseManager.OnVerificationComplete -= HandleOnVerificationComplete;
        IOSInAppPurchaseManager.OnStoreKitInitComplete -= OnStoreKitInitComplete;
        IOSInAppPurchaseManager.OnTransactionComplete -= OnTransactionComplete;
        IOSInAppPurchaseManager.OnRestoreComplete -= OnRestoreComplete;

        callback.RemoveAllListeners();
        
        Behaviour = null;
    }
    
    public static void Purchase (int id, string productIdentifier) {
        Behaviour.StartCoroutine(PurchaseImpl(id, productIdentifier));
    }

    private static bool PurchaseFinished {
        get;
        set;
    }

    private static IEnumerator PurchaseImpl(int id, string productIdentifier) {
        ErrorCode = -1;
        // Cleared before buying so the loop below waits for this transaction's own result.
        PurchaseFinished = false;

        ISN_Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct(productIdentifier);
        
        // Deferred results leave the flag false, so waiting continues until a Purchased, Restored
        // or Failed result arrives.
        while(PurchaseFinished == false) {
            yield return null;
        }

        bool isCancelOrError = IsError;
        IsError = false;
        string receipt = Receipt;

        // A success with an empty receipt is reported as an error; otherwise line breaks are
        // stripped and the stored receipt is cleared so it is not reused.
        if (isCancelOrError == false) {
            if (string.IsNullOrEmpty(receipt)) {
                isCancelOrError = true;
            } else {
                receipt = receipt.Replace("\n", string.Empty);
                receipt = receipt.Replace("\r", string.Empty);
                Receipt = null;
            }
        }

        callback.Invoke(id, productIdentifier, receipt, isCancelOrError);
    }

    // 購入成功
    private static void UnlockProducts (string receipt) {
        // Stores the receipt before releasing the waiting coroutine, which reads it on its next
        // frame.
        Receipt = receipt;
        PurchaseFinished = true;
    }

    // 課金初期化正常終了
    private static void OnStoreKitInitComplete (ISN_Result result) {

        if (result.IsSucceeded) {
            // count only feeds the log message.
            int count = 0;
            
            // 有効な商品
            foreach(IOSProductTemplate tpl in ISN_Singleton<IOSInAppPurchaseManager>.Instance.Products) {
                if (tpl.IsAvaliable) {
                    count++;
                }
            }
            Inited = true;
            Debug("StoreKit Init Succeeded Available products count: " + count);
        } else {
            // Inited is set on both paths, so code waiting for it continues after a failure and
            // checks IsConnectError.
            IsConnectError = result.IsFailed;
            Inited = true;
        }
    }

    // コールバック処理中
    private static void HandleOnVerificationComplete (IOSStoreKitVerificationResponse response) {
        Debug("ORIGINAL JSON: " + response.originalJSON);
    }

    private static int ErrorCode;

    // 購入処理の結果通知
    private static void OnTransactionComplete (IOSStoreKitResult result) {
        Debug("OnTransactionComplete: " + result.ProductIdentifier);
        Debug("OnTransactionComplete: state: " + result.State);

        switch (result.State) {
        // Restored transactions are treated like purchases and also finish a waiting purchase.
        case InAppPurchaseState.Purchased:
        case InAppPurchaseState.Restored:
            UnlockProducts(result.Receipt);
            break;
        case InAppPurchaseState.Deferred:
            break;
        case InAppPurchaseState.Failed:
            Debug("Transaction failed with error, code: " + result.Error.Code);
            Debug("Transaction failed with error, description: " + result.Error.Description);
            IsError = true;
            PurchaseFinished = true;
            break;
        }
    }

    // 購入の復元完了
    private static void OnRestoreComplete (IOSStoreKitRestoreResult res) {
    }

    private static void Debug (object msg) {
    }
}
