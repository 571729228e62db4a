/*
 * Confirmation panel that trades gems for happer. Show fills the message with the happer amount
 * and activates the panel. The exchange button posts an empty request to the server, and both
 * success and error end with a dialog whose dismissal closes the panel. Awake wires both buttons
 * and publishes the component in the static instance, so Show can only work once this object has
 * woken.
 */
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Shop
{
	public class ShopExchange : MenuBase
	{
		#region public
		/// <summary>
		/// Assigned in Awake; Show activates the panel through this field rather than through this.
		/// </summary>
		public static ShopExchange instance;
        #endregion

        #region private
		private Button BtnExchange;
		private Button BtnClose;

		[SerializeField]
		private Text HapperCount;

        #endregion

        private void Awake()
        {
			this.BtnExchange = base.transform.FindChild("ButtonExchange").GetComponent<Button>();
			// Listeners added from script are cleared before OnClick is added, so a press runs
			// OnClick only once.
			this.BtnExchange.onClick.RemoveAllListeners();
            this.BtnExchange.onClick.AddListener(OnClick);

			this.BtnClose = base.transform.FindChild("ButtonClose").GetComponent<Button>();
			this.BtnClose.onClick.RemoveAllListeners();
			this.BtnClose.onClick.AddListener(OnClose);
			
			base.Awake();
			instance = this;
		}

		public void Show(int happer)
		{
            StringBuilder desc = new StringBuilder();
            desc.AppendLine("ほうせき<color=\"#0099FD\">1個</color>と");
            desc.AppendLine("ハッパー<color=\"#009946\">{0}枚</color>を交換します");
            // The {0} in the second line takes happer; for happer 100 that line ends in 100枚
            // before the closing text.
            this.HapperCount.text = string.Format(desc.ToString(), happer);

			instance.gameObject.SetActive(true);
		}

		private void OnClick()
        {
			SoundManager.PlaySE(SE.UI_TAP);
            // The tap sound plays on every press, but the request is sent only when TapTimer
            // allows a tap.
            if (TapTimer.CanTap) { this.Connect(); }
        }

		private void OnClose()
        {
			SoundManager.PlaySE(SE.UI_TAP);
            if (TapTimer.CanTap) { this.Close(); }
        }
		private void Connect()
		{
			var web = WebConnect.Create(Api.API.GEM_HAPPER_EXCHANGE, WebConnect.Type.POST);
			web.success.AddListener(this.OnSuccess);
			web.error.AddListener(this.OnError);
			web.AddParam("data", string.Empty);
			web.Request();
		}

		void OnSuccess(string key, object data)
        {
            OkDialog.ShowDialog(base.transform.parent, "ほうせきとハッパーを交換しました", Close);
        }

        void OnError(string key, WebConnect webc)
        {
            // Dismissing the error dialog also closes this panel; the message and code come from
            // Reque for this key.
            DialogError.instance.AddFinishClose(Close, true);
			DialogError.Show(Reque.GetErrorString(key), Reque.GetErrorCode().ToString());
        }
    }
}
