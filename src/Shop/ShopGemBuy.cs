/*
 * Gem purchase screen. Show fetches the item list from the server, then a coroutine builds one
 * ShopItem row per entry, registers each product id with the billing helper and keeps the buttons
 * disabled until the helper has finished starting. A row's tap calls Buy, the helper reports back
 * through IabResult, which packs the purchase into JSON and posts it with Request.
 * OnPurchaseSuccess or OnPurchaseError then re-enable the buttons or offer a retry. The cancel,
 * connection-failure, success and list-error paths invoke closeCallBack, and OnDisable drops its
 * listeners, so callers must subscribe again each time the screen opens.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using static Api;

namespace Shop
{
	public class ShopGemBuy : MenuBase
	{
        #region Const

        /// <summary>
        /// Keys of PlayerPrefs entries that OnPurchaseSuccess deletes once the server has accepted
        /// a purchase.
        /// </summary>
        public const string PURCHASE_ID = "UA5'cif{7<@;BXam2HN#08=2VJKES0MD";
        public const string PURCHASE_DATA = "%!Ys7O'q,}L5U6kuvG8=FzT4GHt|w'IP";
        #endregion

        #region public
        [System.Serializable]
		public class CloseAction : UnityEvent { }
        /// <summary>
        /// Invoked when the screen ends through success, cancel, connection failure or a list-load
        /// error; its listeners are cleared in OnDisable.
        /// </summary>
        public CloseAction closeCallBack = new CloseAction();

		static public ShopGemBuy instance;
        #endregion

        #region private
        /// <summary>
        /// Set by OnSuccess from DataManager; Request looks up the bought entry in it by id.
        /// </summary>
        private List<DataShop_Response> DataList { get; set; }

        /// <summary>
        /// Entry being bought, set by Request and read by OnPurchaseSuccess for payment tracking.
        /// </summary>
        private DataShop_Response Item { get; set; }

		/// <summary>
		/// Template row that CreateContent clones once for every shop entry.
		/// </summary>
		private GameObject ShopItem;
		private Transform ScrollContent;

		private Transform DialogParent;

		private GameObject PanelBackBlack;

		#endregion


		private void Awake()
        {
            // The backdrop is looked up on the parent, not under this object; Update keeps it on
            // while this screen is active and OnDisable turns it off.
            this.PanelBackBlack = base.transform.parent.FindChild("PanelBackBlack").gameObject;
			this.ShopItem = base.transform.FindChild("PanelContent").gameObject;
            ScrollContent = base.transform.FindChild("ScrollGem").FindChild("Viewport").FindChild("ContentItem");

			// Requires an active object named CanvasBaseFront in the scene; the dialogs of the
			// purchase flow are parented to it.
			this.DialogParent = GameObject.Find("CanvasBaseFront").transform;
			base.Awake();
			instance = this;
        }

        void Update()
        {
            // Blur and backdrop are re-applied every frame while the screen is active, so anything
            // else clearing them is undone on the next frame.
            ComUtil.SetBlur(true);
            if (!this.PanelBackBlack.activeSelf) { this.PanelBackBlack.SetActive(true); }
        }

        static public void Show()
        {
            // The panel itself is activated only after the item list arrives, in OnSuccess.
            instance.Init();
        }


        #region OnEnable/OnDisable Methods
        void OnDisable()
        {
            // Subscribers are dropped on every disable, so each opening needs fresh listeners.
            this.closeCallBack.RemoveAllListeners();
            if (this.PanelBackBlack != null && this.PanelBackBlack.activeSelf) { this.PanelBackBlack.SetActive(false); }
        }

        #endregion

        private void Init()
        {
            // Rows from an earlier opening are destroyed before the list is requested again, so
            // the list is never shown twice.
            foreach (Transform child in this.ScrollContent)
            {
                Destroy(child.gameObject);
            }
            var web = WebConnect.Create(Api.API.SHOP_GET_ITEMS, WebConnect.Type.GET);
            web.success.AddListener(this.OnSuccess);
            web.error.AddListener(this.OnError);
            web.Request();
        }

        private void OnSuccess(string key, object data)
        {
            instance.gameObject.SetActive(true);

            // Reads the parsed list from DataManager, not from data; an empty list shows the panel
            // with no rows and starts no billing.
            this.DataList = DataManager.mDataShop.response;

			if(DataList.Count > 0)
			{
				StartCoroutine(InitAndroid(DataList));
			}
        }

		void OnError(string key, WebConnect web)
        {
            // Dismissing the error dialog invokes the close callback, so the caller learns the
            // list could not be loaded.
            DialogError.instance.AddFinishClose(this.closeCallBack.Invoke, true);
            DialogError.Show();
        }

        #region IAP

        private IEnumerator InitDefault(List<DataShop_Response> list)
        {
            yield return new WaitForEndOfFrame();

            list.ForEach(data =>
            {
                AndroidBillingHelper.AddProduct(data.product_id);

                GameObject item = this.CreateContent(data);
                item.transform.SetParent(ScrollContent);
                item.transform.localScale = Vector3.one;
            });
        }

        private IEnumerator InitIOS(List<DataShop_Response> list)
        {
            yield return new WaitForEndOfFrame();
            
            IosPurchaseHelper.callback.RemoveAllListeners();
            IosPurchaseHelper.callback.AddListener(IapResult);
            
            list.ForEach(data =>
            {
                IosPurchaseHelper.AddProduct(data.product_id);

                GameObject item = this.CreateContent(data);
                item.transform.SetParent(ScrollContent);
                item.transform.localScale = Vector3.one;
            });
            Interactable(false);
            this.InteractableScroll(false);

            bool isError = false;
            IosPurchaseHelper.Init(this);
            if (!IosPurchaseHelper.Inited) { yield return null; }
            yield return new WaitForSeconds(1.0f);

            isError |= IosPurchaseHelper.IsConnectError;
            if (isError) { this.ShowConnectErrorDialog(); }
            else
            {
                Interactable(true);
                this.InteractableScroll(true);
            }
        }

        private IEnumerator InitAndroid(List<DataShop_Response> list)
        {
            yield return new WaitForEndOfFrame();

            AndroidBillingHelper.callback.RemoveAllListeners();
            AndroidBillingHelper.callback.AddListener(IabResult);
			// One payload is generated per list load and shared by every row, so all purchases
			// from this opening send the same developer payload.
			string payload = System.Guid.NewGuid().ToString();

            list.ForEach(data =>
            {
                AndroidBillingHelper.AddProduct(data.product_id);

				GameObject item = this.CreateContent(data, payload);
                item.transform.SetParent(ScrollContent);
                // Reparenting with SetParent keeps world scale, which can change the local scale,
                // so it is reset to one.
                item.transform.localScale = Vector3.one;
            });
            // Both the panel buttons and the row buttons stay disabled until billing has started
            // and reported no connection error.
            Interactable(false);
            this.InteractableScroll(false);

            bool isError = false;
            AndroidBillingHelper.Init(this);
            // Waits until init has finished, so IsConnectError is read only once it is known.
            while (!AndroidBillingHelper.Inited) { yield return null; }

            isError |= AndroidBillingHelper.IsConnectError;
			// On a connection error the buttons stay disabled and the screen closes from the error
			// dialog.
			if (isError) { this.ShowConnectErrorDialog(); }
            else
            {
                Interactable(true);
                this.InteractableScroll(true);
            }
        }

        /// <summary>
        /// Payload defaults to empty for callers that pass none; the row hands it back to Buy on a
        /// tap.
        /// </summary>
        private GameObject CreateContent(DataShop_Response data, string payload = "")
        {
            var content = Instantiate(ShopItem);
            ShopItem item = content.GetComponent<ShopItem>();
            item.Shop = this;
			item.PayLoad = payload;
            item.Data = data;
            return content;
        }

        /// <summary>
        /// All buttons are disabled before purchasing so a second tap cannot start another
        /// purchase; the success, error and cancel dialogs re-enable them.
        /// </summary>
        public void Buy(int id, string productId, string payload)
        {
            DialogRequest.Show();
            Interactable(false);
            this.InteractableScroll(false);
			AndroidBillingHelper.Purchase(id, productId, payload);
        }

		/// <summary>結果通知コールバック</summary>
		private void IabResult(int responseCode, int id, GooglePurchaseTemplate purchase, string payload)
		{
            DialogRequest.Show();
            
			// Codes -1005 and 1 count as a user cancel; any other non-zero code takes the same
			// cancel-dialog path below.
			if (responseCode == -1005 || responseCode == 1/*USER_CANCELED*/)
			{
                // キャンセル.主にボタンを戻す記載.
                DialogRequest.instance.AddFinishClose(this.ShowCancelDialog, true);
                // Closing the request dialog runs ShowCancelDialog, which re-enables the buttons
                // and closes the screen.
                DialogRequest.instance.Close();
				return;
			}
			else if (responseCode != 0/*BILLING_RESPONSE_RESULT_OK*/)
			{
                DialogRequest.instance.AddFinishClose(this.ShowCancelDialog, true);
                DialogRequest.instance.Close();
                return;
			}
			
			//以下は、サーバに送る購入情報を作成している.
			
			if (id == 0)
			{
				// When the helper reports id 0, the id is recovered by matching the SKU against
				// the shop list, taking the first match; with no match id stays 0 and is sent
				// unchanged.
				List<int> ids = DataManager.mDataShop.response.Where( data => data.product_id == purchase.SKU).Select( data => data.id).ToList();
				if (ids.Count > 0)
				{
					id = ids.First();
				}
			}

			// jsonで呼び出す
			Hashtable purchaseData = new Hashtable();
			// The purchase fields are copied under fixed key names; purchaseState is sent as its
			// integer value.
			purchaseData.Add("packageName", purchase.packageName);
			purchaseData.Add("orderId", purchase.orderId);
			purchaseData.Add("productId", purchase.SKU);
			purchaseData.Add("developerPayload", purchase.developerPayload);
			purchaseData.Add("purchaseTime", purchase.time);
			purchaseData.Add("purchaseState", (int)purchase.state);
			purchaseData.Add("purchaseToken", purchase.token);
			purchaseData.Add("originalJson", purchase.originalJson);
			
			Hashtable parems = new Hashtable();
			parems.Add("product_id", purchase.SKU);
            parems.Add("signature", purchase.signature);
            parems.Add("purchase", purchaseData);
            parems.Add("developer_payload", payload);

			// LitJson writes the nested purchaseData table as a JSON object inside the parameter
			// object.
			string json = LitJson.JsonMapper.ToJson(parems);
			
			this.Request(id, json);
		}

        private void IapResult(int id, string productIdentifier, string receipt, bool isCancelOrError)
        {
            DialogRequest.Show();
            // Cancel and error share one flag, so both end in the cancel dialog.
            if (isCancelOrError)
			{
                // キャンセル or エラー.主にボタンを戻す記載.
                DialogRequest.instance.AddFinishClose(this.ShowCancelDialog, true);
                DialogRequest.instance.Close();
				return;
			}

            Hashtable parem = new Hashtable();
            parem.Add("product_id", productIdentifier);
            parem.Add("receipt", receipt);

            string json = LitJson.JsonMapper.ToJson(parem);

			this.Request(id, json);
		}

        private void Request(int id, string data)
		{
			// Where never returns null, so Count decides; with no matching id Item keeps the value
			// from an earlier purchase.
			List<DataShop_Response> list = this.DataList.Where(item => item.id == id).ToList();
			if(list != null && list.Count > 0)
			{
				this.Item = list.First();
			}

            WebConnect webc = WebConnect.Create(Api.API.SHOP_BUY_ITEM, WebConnect.Type.POST);
            webc.success.AddListener(this.OnPurchaseSuccess);
            webc.error.AddListener(this.OnPurchaseError);
            // Sends the shop id and the JSON built by the result callback through RequestOption.
            webc.RequestOption(id, data);
        }

        void OnPurchaseSuccess(string key, object data)
        {
            SoundManager.PlaySE(SE.UI_CASH);
			OkDialog.ShowDialog(DialogParent, "購入が完了しました", () =>
			{
                // The stored purchase keys are cleared only after the server has accepted the
                // purchase and the user has closed the dialog.
                PlayerPrefs.DeleteKey(ShopGemBuy.PURCHASE_ID);
                PlayerPrefs.DeleteKey(ShopGemBuy.PURCHASE_DATA);
                PlayerPrefs.Save();

				Interactable(true);
                InteractableScroll(true);
				
				// The payment is tracked with the item price in JPY only when Request found the
				// item.
				if (this.Item != null) { Partytrack.sendPayment(this.Item.name, 1, "JPY", this.Item.price); }

				closeCallBack.Invoke();
                Close();
			});
        }

        void OnPurchaseError(string key, WebConnect webc)
        {
            Reque.ErrorCode code = Reque.GetErrorCode(false, true);
            // Masking keeps only the category bits, so any network-category code, whatever its
            // detail bits, goes to the retry dialog.
            Reque.ErrorCode category = code & Reque.ErrorCode.ERROR_CATEGORY_MASK;
            if (category == Reque.ErrorCode.ERROR_NETWORK)
            {
                // The retry dialog is handed the failed WebConnect; the buttons stay disabled
                // meanwhile.
                RetryDialog.ShowDialog(DialogParent, string.Empty, webc, true);
            }
            else
            {
                DialogError.instance.AddFinishClose(() =>
                {
                    Interactable(true);
                    InteractableScroll(true);
                }, true);
                DialogError.Show();
            }
        }

        private void ShowCancelDialog()
        {
            OkDialog.ShowDialog(DialogParent, "購入をキャンセルしました", () =>
            {
                this.Interactable(true);
                this.InteractableScroll(true);
                closeCallBack.Invoke();
                Close();
			});
        }

		private void Interactable(bool interactable)
		{
			// Only direct children of this panel are checked; rows under the scroll view are
			// handled by InteractableScroll.
			foreach (Transform child in base.transform)
			{
				Button button = child.GetComponent<Button>();
				if(button != null)
				{
					button.interactable = interactable;
				}
			}
		}

        private void InteractableScroll(bool interactable)
        {
            foreach (Transform child in this.ScrollContent)
            {
                ShopItem item = child.GetComponent<ShopItem>();
                // Children without a ShopItem are skipped.
                if (item != null) { item.InteractableBtn(interactable); }
            }
        }

        void ShowConnectErrorDialog()
		{
			StringBuilder desc = new StringBuilder();
			desc.AppendLine("接続できませんでした");
			desc.AppendLine("しばらく経ってから再接続お願いします");
			string message = desc.ToString();
			
			// The platform name is prefixed to the first line of the message.
			message = "GooglePlayへ" + message;
			// closeCallBack fires as soon as the dialog opens, before the user dismisses it; Close
			// runs on dismissal.
			closeCallBack.Invoke();
			OkDialog.ShowDialog(DialogParent, message, this.Close);
		}
		#endregion
	}
}
