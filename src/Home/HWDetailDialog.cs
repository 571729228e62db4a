/*
 * Shows a modal detail dialog for one mission row. ShowDialog loads the prefab under a modal
 * background, stores the row and callback, and starts Show. OnCreate fills the description and
 * wires both buttons, hiding the link button when the row has no URL. A tap reports to the
 * callback (null for close, the row for the link) and then dismisses the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;
using static Api;

namespace Home
{
	public class HWDetailDialog : BaseDialog
	{
		private HomeWorkItem ItemObj
		{
			get;
			set;
		}

		[SerializeField]
		private Text TxtDesc;

		[SerializeField]
		private Button BtnClose;

		[SerializeField]
		private Button BtnLink;

		private Action<HomeWorkItem> action;
		
		public static void ShowDialog(Transform parent, HomeWorkItem data, Action<HomeWorkItem> callback)
		{
			GameObject objDialog = GameObject.Instantiate((GameObject)Resources.Load("Home/HWDetailDialog"));
			objDialog.transform.SetParent(CreateModalBg(parent));
			objDialog.transform.localPosition = Vector3.zero;
			objDialog.transform.localScale = Vector3.one;
			objDialog.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;

			HWDetailDialog script = objDialog.GetComponent<HWDetailDialog>();
			// OnCreate and OnClick read these two fields, so they are assigned right after the
			// prefab is created.
			script.ItemObj = data;
			script.action = callback;
			script.StartCoroutine(script.Show());
		}

		/// <summary>
		/// Builds three newline-terminated lines: the title, then the reward and the limit time,
		/// each after its label.
		/// </summary>
		private static string GetDesc(HomeWorkItemData data)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(data.Title);
			sb.AppendLine("報酬：" + data.Reward);
			sb.AppendLine("期限：" + data.LimitTime);
			return sb.ToString();
		}

		protected override void OnCreate()
		{
			TxtDesc.text = GetDesc(ItemObj.ItemData);

			BtnClose.onClick.AddListener(() => OnClick(0));
			BtnLink.onClick.AddListener(() => OnClick(1));

			if (string.IsNullOrEmpty(ItemObj.ItemData.URL))
			{
				BtnLink.gameObject.SetActive(false);
			}
		}

		private void OnClick(int id){

			SoundManager.PlaySE(SE.UI_TAP);

			if(TapTimer.CanTap){

				// Any id other than 1 reports null, which the caller treats as a plain close; only
				// the link button's 1 passes the row.
				switch(id){

				default:
					action (null);
					break;
				case 1:
					action (ItemObj);
					break;
				}

				// Dismissal follows the callback and happens only when TapTimer accepts the tap.
				StartCoroutine(Dismiss());
			}
			
		}

		protected override IEnumerator DismissExec()
		{
			// Waits for the SleepExec coroutine, started by name, before destroying the dialog.
			yield return StartCoroutine("SleepExec");
			DestroyDialog();
		}

		protected override void OnUpdate(){ }
	}
}
