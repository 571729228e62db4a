/*
 * Confirmation panel that spends gems to restore stamina. The recovery button posts an empty
 * request; success plays a sound and shows a dialog that closes the panel, and an error dialog
 * closes it too. Awake wires both buttons and sets the static instance that Show activates, so the
 * object must have woken once before Show is called.
 */
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Shop
{
	public class ShopRecover : MenuBase
	{
		#region public
		public static ShopRecover instance;
        #endregion

        #region private
		private Button BtnRecovery;
		private Button BtnClose;
        #endregion

        private void Awake()
        {
			this.BtnRecovery = base.transform.FindChild("ButtonRecovery").GetComponent<Button>();
			this.BtnRecovery.onClick.RemoveAllListeners();
            this.BtnRecovery.onClick.AddListener(OnRecovery);

			this.BtnClose = base.transform.FindChild("ButtonClose").GetComponent<Button>();
			this.BtnClose.onClick.RemoveAllListeners();
			this.BtnClose.onClick.AddListener(OnClose);
			
			base.Awake();
			instance = this;
		}

		public static void Show()
		{
			instance.gameObject.SetActive(true);
		}

		private void OnRecovery()
        {
			SoundManager.PlaySE(SE.UI_TAP);
            // The sound plays on every tap, but the request is sent only when TapTimer permits a
            // tap.
            if (TapTimer.CanTap) { this.Connect(); }
        }

		private void OnClose()
        {
			SoundManager.PlaySE(SE.UI_TAP);
            if (TapTimer.CanTap) { this.Close(); }
        }

		private void Connect()
		{
			var web = WebConnect.Create(Api.API.GEM_RECOVER, WebConnect.Type.POST);
			web.success.AddListener(this.OnSuccess);
			web.error.AddListener(this.OnError);
			// The body carries only an empty data field.
			web.AddParam("data", string.Empty);
			web.Request();
		}

		void OnSuccess(string key, object data)
        {
			SoundManager.PlaySE(SE.UI_STAMINA_RECOVERY);
			StringBuilder text = new StringBuilder();
			text.AppendLine("ほうせきをつかって");
			text.AppendLine("スタミナを回復しました");
			OkDialog.ShowDialog(base.transform.parent, text.ToString(), Close);
        }

        void OnError(string key, WebConnect webc)
        {
            // Dismissing the error also closes the panel; the message and code come from Reque for
            // this key.
            DialogError.instance.AddFinishClose(Close, true);
			DialogError.Show(Reque.GetErrorString(key), Reque.GetErrorCode().ToString());
        }
    }
}
