/*
 * Keeps a per-scene singleton that instantiates dialog prefabs by index onto fresh modal
 * backgrounds. It tracks them in the order they were opened, so Dismiss closes the most recent
 * first. Instance is only set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DialogCreator
{
	/// <summary>
	/// シーンのダイアログを番号で開き、開いた順に閉じる
	/// </summary>
	public class DialogController : MonoBehaviour
	{
		public static DialogController Instance { get; private set; }

		/// <summary>
		/// このシーンで開くダイアログのプレハブ（添字がダイアログ番号）
		/// </summary>
		public GameObject[] Dialogs;

		readonly List<BaseDialog> opened = new List<BaseDialog>();

		void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// index 番のダイアログを parent の下にモーダルで開き、model を渡す
		/// </summary>
		public void ShowModal<T>(int index, Transform parent, T model) where T : BaseDialogModel
		{
			var dialog = Instantiate(Dialogs[index], BaseDialog.CreateModalBg(parent)).GetComponent<BaseDialog>();
			dialog.Data = model;
			opened.Add(dialog);
			dialog.StartCoroutine(dialog.Show());
		}

		public void ShowModal<T>(DialogType type, Transform parent, T model) where T : BaseDialogModel
		{
			ShowModal((int)type, parent, model);
		}

		/// <summary>
		/// 最後に開いたダイアログを閉じる
		/// </summary>
		public void Dismiss()
		{
			// Drops dialogs destroyed elsewhere, so a stale entry never counts as the top dialog.
			opened.RemoveAll(d => d == null);
			if (opened.Count == 0)
				return;
			var dialog = opened[opened.Count - 1];
			// Removed before the close coroutine runs, so a second Dismiss during the animation
			// targets the next dialog.
			opened.Remove(dialog);
			dialog.StartCoroutine(dialog.Dismiss());
		}

		/// <summary>
		/// 開いているダイアログをすべて閉じる
		/// </summary>
		public void DismissAll()
		{
			while (opened.Count > 0)
				Dismiss();
		}
	}
}
