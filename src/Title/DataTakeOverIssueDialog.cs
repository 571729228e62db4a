/*
 * Shows a modal dialog with the stored takeover code and its expiry, read from DataManager when it
 * is created. OK dismisses it. Dismiss plays the close animation, calls the given callback, then
 * destroys the dialog.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Title
{
	/// <summary>
	/// データ引き継ぎコード発行ダイアログ。保存した引き継ぎコードと期限を表示する
	/// </summary>
	public class DataTakeOverIssueDialog : BaseDialog
	{
		Button BtnOk;
		Action callback;

		/// <summary>
		/// 表示する。callback は閉じた後に呼ぶ
		/// </summary>
		public static void ShowDialog(Transform parent, Action callback)
		{
			GameObject g = Instantiate(Resources.Load("Dialog/DataTakeOverIssueDialog") as GameObject);
			g.transform.SetParent(CreateModalBg(parent));
			g.transform.localPosition = Vector3.zero;
			g.transform.localScale = Vector3.one;
			g.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			DataTakeOverIssueDialog dialog = g.GetComponent<DataTakeOverIssueDialog>();
			// The callback is stored before Show starts, so it is in place whenever the dialog is
			// dismissed.
			dialog.callback = callback;
			dialog.StartCoroutine(dialog.Show());
		}

		protected override void OnCreate()
		{
			BtnOk = transform.FindChild("BtnOk").GetComponent<Button>();
			transform.FindChild("Code").GetComponent<Text>().text = DataManager.mDataCore.data_takeover_code;
			// The expiry is shown in a year/month/day, 24-hour time format.
			transform.FindChild("Limit").GetComponent<Text>().text = DataManager.mDataCore.data_takeover_time.ToString("yyyy/MM/dd HH:mm:ss");
		}

		protected override void OnUpdate()
		{
			BtnOk.onClick.RemoveAllListeners();
			BtnOk.onClick.AddListener(() =>
			{
				SoundManager.PlaySE(SE.UI_TAP);
				if (TapTimer.CanTap)
					StartCoroutine(Dismiss());
			});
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

		protected override IEnumerator DismissExec()
		{
			// SleepExec is started by name and awaited, so the close sound and ScaleOut finish
			// first.
			yield return StartCoroutine("SleepExec");
			// The callback runs after the animation but before the dialog is destroyed; a null
			// callback is skipped.
			if (callback != null)
				callback();
			DestroyDialog();
		}
	}
}
