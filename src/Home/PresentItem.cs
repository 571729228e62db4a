/*
 * Scroll row that displays one gift and lets the user claim it by tapping either the row itself or
 * its receive button. UpdateUI fills the texts, picks the button sprite and rebinds both click
 * handlers, and GetPresent sends a friend-gift or system-gift request carrying the gift id.
 * OnSuccess shows either the external-page dialog or an OK dialog, and dismissing the OK dialog
 * triggers UpdateData, which refreshes home and item data and then reloads the whole list through
 * Present.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;

namespace Home
{
	[RequireComponent(typeof(Button))]
	public class PresentItem : InfiniteItem<PresentItemData>
	{
		Button BtnSelf;

		[SerializeField]
		Present Present;

		[SerializeField]
		Transform DialogParent;

		[SerializeField]
		Text Msg;

		[SerializeField]
		Text Time;

		[SerializeField]
		Button BtnReceive;

		/// <summary>
		/// Index 0 is the campaign sprite and index 1 the normal one.
		/// </summary>
		[SerializeField]
		Sprite[] BtnImage = new Sprite[2];

		protected override void Awake ()
		{
			BtnSelf = GetComponent<Button> ();
		}

		protected override void UpdateUI ()
		{
			Msg.text = Data.title;
			Time.text = Data.time;

			BtnReceive.image.sprite = Data.isCampaign ? BtnImage [0] : BtnImage [1];

			SetClickEvent ();
		}

		void SetClickEvent ()
		{
			// Rows are reused for different entries, so old handlers are removed before the ones
			// for the current Data are added.
			BtnReceive.onClick.RemoveAllListeners ();
			BtnSelf.onClick.RemoveAllListeners ();

			// Campaign entries send 1 and all others send 2; OnSuccess branches on these same two
			// values.
			if (Data.isCampaign) {
				BtnReceive.onClick.AddListener (() => {
					GetPresent (1);
				});
				BtnSelf.onClick.AddListener (() => {
					GetPresent (1);
				});
			} else {
				BtnReceive.onClick.AddListener (() => {
					GetPresent (2);
				});
				BtnSelf.onClick.AddListener (() => {
					GetPresent (2);
				});
			}
		}

		void GetPresent (int id)
		{
			SoundManager.PlaySE (SE.UI_TAP);

			if (TapTimer.CanTap) {

				WebConnect webc = null;

				if (Data.presentType == PresentItemData.PresentType.FRIEND) {
					webc = WebConnect.Create (Api.API.FRIEND_GIFT_GET, WebConnect.Type.GET);
				} else {
					webc = WebConnect.Create (Api.API.GIFT_CHECK, WebConnect.Type.GET);
				}

				webc.success.AddListener (OnSuccess);
				webc.error.AddListener (OnError);
				// OnSuccess switches on its success data parsed as an int, matching the 1 or 2 set
				// here.
				webc.Data = id;
				webc.RequestOption (Data.id, string.Empty);
			}
		}

		void OnSuccess (string key, System.Object data)
		{
			if(data == null){
				return;
			}

			// A null payload returns early above; a non-numeric one makes int.Parse throw here.
			int dataID = int.Parse(data.ToString());

			switch (dataID) {
			case 1:
				PresentDialogRalrilio.instance.Show (DataManager.mDataGiftGet.response.message);
				break;
			case 2:

				string msg = "プレゼントを受取りました";

				// Friend gifts build a message from the sender's name and the happer count, with a
				// line break after the currency word.
				if(Data.presentType == PresentItemData.PresentType.FRIEND)
				{
					var ginfo = DataManager.mDataFriendGiftGet.response;

					var sb = new StringBuilder();
					sb.Append(ginfo.name);
					sb.Append("さんから");
					sb.AppendLine("ハッパー");
					sb.Append(ginfo.happer);
					sb.Append("枚を受取りました");
					msg = sb.ToString();

					OkDialog.ShowDialog(DialogParent, msg, UpdateData);

				} else {

					msg = DataManager.mDataGiftGet.response.message;
					OkDialog.ShowDialog(DialogParent, msg, UpdateData);
				}

				break;
			default:break;
			}
		}

		void OnError (string key, WebConnect webc)
		{
			DialogError.Show (string.Empty, string.Empty, false);
		}

		/// <summary>
		/// Always refreshes home data, adding the owned-item list for HENSHIN or user data for PP;
		/// the listeners go on whichever request was created last.
		/// </summary>
		void UpdateData ()
		{
			var list = new List<WebConnect> ();
			var webc = WebConnect.Create (Api.API.HOME, WebConnect.Type.GET);
			list.Add (webc);

			if (Data.itemType == PresentItemData.ItemType.HENSHIN) {
				webc = WebConnect.Create (Api.API.CHANGE_HAVE_LIST, WebConnect.Type.GET);
				list.Add (webc);
			} else if(Data.itemType == PresentItemData.ItemType.PP) {
				webc = WebConnect.Create (Api.API.USER_GET, WebConnect.Type.GET);
				list.Add (webc);
			}

			webc.success.AddListener (OnUpdateSuccess);
			webc.error.AddListener (OnError);

			WebConnect.MultiRequest (list);
		}

		void OnUpdateSuccess (string key, System.Object data)
		{
			// Started on Present so the reload coroutine runs on that component rather than on
			// this row.
			Present.StartCoroutine (Present.UpdatePresentAll ());
		}

	}
}
