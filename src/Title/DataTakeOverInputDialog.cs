/*
 * Shows a modal dialog where the player types a takeover code. OK posts the code to USER_CODE_USE
 * and reloads the Title scene on success, or shows an error dialog on failure. Close dismisses the
 * dialog. Both buttons play a tap sound and go through TapTimer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Title
{
	/// <summary>
	/// データ引き継ぎコード入力ダイアログ。入力したコードで引き継ぎ (USER_CODE_USE) し、タイトルを読み直す
	/// </summary>
	public class DataTakeOverInputDialog : BaseDialog
	{
		InputField InputCode;
		Button BtnOk;
		Button BtnClose;

		public static void ShowDialog(Transform parent)
		{
			// The prefab must exist at Resources/Dialog/DataTakeOverInputDialog and carry this
			// component.
			GameObject g = Instantiate(Resources.Load("Dialog/DataTakeOverInputDialog") as GameObject);
			// The dialog is parented under the modal background that CreateModalBg makes for the
			// given parent; position, scale and anchor are then reset so it sits centred.
			g.transform.SetParent(CreateModalBg(parent));
			g.transform.localPosition = Vector3.zero;
			g.transform.localScale = Vector3.one;
			g.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			DataTakeOverInputDialog dialog = g.GetComponent<DataTakeOverInputDialog>();
			dialog.StartCoroutine(dialog.Show());
		}

		protected override void OnCreate()
		{
			// The child names must match the prefab, or the lookups fail here.
			InputCode = transform.FindChild("CodeInput").GetComponent<InputField>();
			BtnOk = transform.FindChild("BtnOk").GetComponent<Button>();
			BtnClose = transform.FindChild("BtnClose").GetComponent<Button>();
		}

		protected override void OnUpdate()
		{
			// Listeners are cleared before adding, so repeated OnUpdate calls leave one handler
			// per button.
			BtnOk.onClick.RemoveAllListeners();
			BtnOk.onClick.AddListener(() =>
			{
				SoundManager.PlaySE(SE.UI_TAP);
				if (TapTimer.CanTap)
					Connect();
			});
			BtnClose.onClick.RemoveAllListeners();
			BtnClose.onClick.AddListener(() =>
			{
				SoundManager.PlaySE(SE.UI_TAP);
				if (TapTimer.CanTap)
					StartCoroutine(Dismiss());
			});
		}

		void Connect()
		{
			WebConnect wc = WebConnect.Create(Api.API.USER_CODE_USE, WebConnect.Type.POST);
			// 引き継ぎ後の APPID と名前は DataManager が保存する
			wc.success.AddListener((key, data) => SceneManager.LoadScene("Title"));
			// The error text is found by this request's key, while the code comes from Reque's
			// last error.
			wc.error.AddListener((key, webc) => DialogError.Show(Reque.GetErrorString(key, false), Reque.GetErrorCode(false, false).ToString(), false));
			// The typed text is sent as-is, including an empty string.
			wc.AddParam("code", InputCode.text);
			wc.Request();
		}

		protected override IEnumerator ShowExec()
		{
			SoundManager.PlaySE(SE.UI_POPUP_OPEN);
			yield return StartCoroutine(StartAnimation("ScaleIn"));
		}

		protected override IEnumerator SleepExec()
		{
			SoundManager.PlaySE(SE.UI_POPUP_CLOSE);
			yield return StartCoroutine(StartAnimation("ScaleOut"));
		}
	}
}
