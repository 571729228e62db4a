/*
 * Builds the mission list screen and drives its server requests. Start turns the cleared and
 * in-progress mission responses into list entries, hooks each entry's receive and detail events
 * here, and hands the list to the scroll controller. A single claim or a link confirmation sends
 * one request; on success a change-list and mission pair follows. The change-list handler shows
 * the reward, removes the entry and rebuilds the list. Receive-all drops every entry flagged
 * complete and shows one summary dialog.
 */
using System;
using static Api;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Home
{

	public class HomeWork : MonoBehaviour
	{
		[SerializeField]
		private Transform DialogParent;

		[SerializeField]
		private HomeWorkScrollController ScrollController;

		[SerializeField]
		private Button BtnRecieveAll;

		private List<HomeWorkItemData> DataList{
			get;
			set;
		}

		void Start()
		{
			// リストを取得して処理をはさんでセット
			BtnRecieveAll.onClick.AddListener(OnReceiveAll);

			DataList = new List<HomeWorkItemData>();
			List<DataMission.DataMission_Response_Clear> clears = DataManager.mDataMission.response.cleared;
			// Cleared missions are added before in-progress ones, so they come first in the list
			// order.
			clears.ForEach((c) => 
			{
				HomeWorkItemData data = HomeWorkItemData.Create(c);
				data.onRecieve.AddListener(OnReceive);
				data.onDetail.AddListener(OnDetail);
				DataList.Add(data);
			});

			List<DataMission.DataMission_Response_Rogress> progresses = DataManager.mDataMission.response.progress;
			progresses.ForEach((p) => 
			{
				HomeWorkItemData data = HomeWorkItemData.Create(p);
				data.onRecieve.AddListener(OnReceive);
				data.onDetail.AddListener(OnDetail);
				DataList.Add(data);
			});

			// UpdateDataList comes before Init here and wherever the list is rebuilt.
			ScrollController.UpdateDataList(DataList);
			ScrollController.Init();
		}

		private void OnDetail(HomeWorkItem item)
		{
			// Blur and the dark panel go on before the dialog opens; OnClickLink turns them off
			// when it closes without a link.
			ComUtil.SetBlur (true);

			Transform bg = DialogParent.FindChild ("PanelBackBlack");
			bg.gameObject.SetActive (true);

			HWDetailDialog.ShowDialog (DialogParent, item, OnClickLink);
		}

		private void OnClickLink(HomeWorkItem item)
		{
			// A non-null item means the link button was pressed; null means close, and only then
			// is the dimming removed here.
			if (item != null) 
			{
				// サーバーにクリア送信
				WebConnect clearRequest = WebConnect.Create (API.MISSION_CLEAR, WebConnect.Type.GET);
				clearRequest.success.AddListener (OnClearSuccess);
				clearRequest.error.AddListener (OnError);
				// The row travels on the request's Data so OnClearSuccess can recover it.
				clearRequest.Data = item;
				clearRequest.RequestOption(item.ItemData.ID, string.Empty);
			} 
			else {
				ComUtil.SetBlur (false);

				Transform bg = DialogParent.FindChild ("PanelBackBlack");
				bg.gameObject.SetActive (false);
			}
		}

		private void OnReceive(HomeWorkItem item)
		{
			// サーバーに報酬受け取り申請
			WebConnect request = WebConnect.Create (API.MISSION_REWARD, WebConnect.Type.POST);
			request.success.AddListener (OnRewardSuccess);
			request.error.AddListener (OnError);
			request.Data = item;
			// Claims one reward; the JSON body marks a single claim, while OnReceiveAll sends type
			// all.
			request.RequestOption(item.ItemData.ID, "{\"type\" : \"once\"}");
		}

		private void OnReceiveAll()
		{
			SoundManager.PlaySE (SE.UI_TAP);

			// The tap sound plays even when TapTimer rejects the tap.
			if (TapTimer.CanTap) {
				
				// サーバーに報酬受け取り申請
				WebConnect request = WebConnect.Create (API.MISSION_REWARD_ALL, WebConnect.Type.POST);
				request.AddParam ("type", "all");
				request.success.AddListener (OnRewardAllSuccess);
				request.error.AddListener (OnError);
				request.Request ();
			}
		}

		private void OnClearSuccess(string key, object data)
		{
			HomeWorkItem item = data as HomeWorkItem;
			item.ItemData.IsComplete = true;

			List<WebConnect> webRequests = new List<WebConnect>();

			// Only this request gets a success handler, and it carries the row itself so the
			// handler can read both the reward and the URL.
			WebConnect changeHaveListRequest = WebConnect.Create (API.CHANGE_HAVE_LIST, WebConnect.Type.GET);
			changeHaveListRequest.success.AddListener (OnUpdateUserChange4Link);
			changeHaveListRequest.Data = item;
			webRequests.Add (changeHaveListRequest);

			WebConnect missionRequest = WebConnect.Create (API.MISSION, WebConnect.Type.GET);
			webRequests.Add (missionRequest);

			WebConnect.MultiRequest (webRequests);
		}
		private void OnRewardSuccess(string key, object data)
		{
			HomeWorkItem item = data as HomeWorkItem;
			item.ItemData.IsComplete = true;

			List<WebConnect> webRequests = new List<WebConnect>();

			WebConnect changeHaveListRequest = WebConnect.Create (API.CHANGE_HAVE_LIST, WebConnect.Type.GET);
			changeHaveListRequest.success.AddListener (OnUpdateUserChange);
			// Here Data is the item data rather than the row, because OnUpdateUserChange removes
			// it from DataList by that reference.
			changeHaveListRequest.Data = item.ItemData;
			webRequests.Add (changeHaveListRequest);

			WebConnect missionRequest = WebConnect.Create (API.MISSION, WebConnect.Type.GET);
			webRequests.Add (missionRequest);

			WebConnect.MultiRequest (webRequests);
		}


		private void OnUpdateUserChange(string key, object data)
		{
			HomeWorkItemData item = data as HomeWorkItemData;

			// The OK callback clears the blur and dark panel set here.
			string message = item.Reward + "を受け取りました";
			ComUtil.SetBlur (true);
			Transform bg = DialogParent.FindChild ("PanelBackBlack");
			bg.gameObject.SetActive (true);

			OkDialog.ShowDialog (DialogParent, message, () => 
				{
					bg.gameObject.SetActive (false);
					ComUtil.SetBlur (false);
				});

			// Removal matches by reference against the entries created in Start, then the list is
			// rebuilt.
			DataList.Remove (item);

			ScrollController.UpdateDataList(DataList);
			ScrollController.Init();
		}

		private void OnUpdateUserChange4Link(string key, object data)
		{
			HomeWorkItem item = data as HomeWorkItem;
			// Reuses the reward message and list refresh, then opens the mission's URL.
			this.OnUpdateUserChange(key, item.ItemData);

			StartCoroutine(OpenURL(item.ItemData.URL));
		}

		System.Collections.IEnumerator OpenURL(string url)
		{
			//リンクを新しく開くので少し待つ
			yield return new WaitForSeconds(0.5f);

			Application.OpenURL(url);
		}


		private void OnRewardAllSuccess(string key, object data)
		{
			// Matches are copied into a separate list first, so removing them does not disturb the
			// enumeration of DataList; this covers cleared missions from Start and any claimed
			// since.
			List<HomeWorkItemData> completes = DataList.Where ((itemData) => itemData.IsComplete).ToList();

			completes.ForEach ((itemData) =>
				{
					DataList.Remove (itemData);
				});

			ScrollController.UpdateDataList(DataList);
			ScrollController.Init();

			ComUtil.SetBlur (true);
			Transform bg = DialogParent.FindChild ("PanelBackBlack");
			bg.gameObject.SetActive (true);

			OkDialog.ShowDialog (DialogParent, "まとめて受け取りました", () => 
				{
					bg.gameObject.SetActive (false);
					ComUtil.SetBlur (false);
				});
		}

		private void OnError(string key, WebConnect web)
		{	
			// The error dialog text and code come from Reque, using the response key.
			DialogError.Show(Reque.GetErrorString(key, false), Reque.GetErrorCode(false, false) +"", false);
		}
	}
}
