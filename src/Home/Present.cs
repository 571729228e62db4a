/*
 * Loads system and friend gifts from the server, merges and filters them, and hands the result to
 * the scroll controller for display. UpdatePresentAll clears the three lists, fires the requests,
 * waits for the success handler to raise responseFinish, then concatenates system entries before
 * friend entries and keeps only visible ones. The receive-all button sends a batch of requests; on
 * success it shows a dialog and redraws the list with only campaign entries left. PresentItem rows
 * call UpdatePresentAll again after a single gift is received.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

namespace Home
{
	public class Present : MonoBehaviour
	{
		[SerializeField]
		PresentScrollController ScrollController;

		/// <summary>
		/// Filled by OnGetPresentSuccess and merged into presentList, so system gifts always appear
		/// before friend gifts.
		/// </summary>
		List<PresentItemData> systemPresentList = new List<PresentItemData> ();
		List<PresentItemData> friendPresentList = new List<PresentItemData> ();
		List<PresentItemData> presentList = new List<PresentItemData> ();

		/// <summary>
		/// Set only by OnGetPresentSuccess, and it gates the wait in UpdatePresentAll.
		/// </summary>
		bool responseFinish = false;

		Button BtnAll;

		Transform ScrollParent;
		Transform DialogParent;

		void Awake ()
		{
			BtnAll = GameObject.Find ("ButtonAll").GetComponent<Button> ();
			BtnAll.onClick.AddListener (GetAll);

			ScrollParent = GameObject.Find ("Scroll View").transform.FindChild ("Viewport").FindChild ("Content");
			DialogParent = GameObject.Find ("CanvasBaseFront").transform;
		}

		void Start ()
		{
			StartCoroutine (UpdatePresentAll ());
		}

		public IEnumerator UpdatePresentAll ()
		{
			// Reset and clear first so that a repeated call from PresentItem does not append to
			// the previous results.
			responseFinish = false;

			systemPresentList.Clear ();
			friendPresentList.Clear ();
			presentList.Clear ();

			GetPresentAll ();

			// Only OnGetPresentSuccess raises the flag, so the coroutine resumes only after a
			// successful response.
			yield return new WaitWhile (() => responseFinish == false);

			presentList.AddRange (systemPresentList);
			presentList.AddRange (friendPresentList);

			presentList = presentList.Where (present => present.IsVisible).ToList ();

			yield return StartCoroutine (CreateList ());
		}

		void GetPresentAll ()
		{
			var list = new List<WebConnect> ();
			var webc = WebConnect.Create (Api.API.GIFT_GET_LIST, WebConnect.Type.GET);
			list.Add (webc);
			// The success and error listeners sit on this second request, and its handler reads
			// both DataManager gift responses.
			webc = WebConnect.Create (Api.API.FRIEND_GIFT_LIST, WebConnect.Type.GET);
			webc.success.AddListener (OnGetPresentSuccess);
			webc.error.AddListener (OnWebError);
			list.Add (webc);

			WebConnect.MultiRequest (list);
		}

		void OnGetPresentSuccess (string key, System.Object data)
		{
			DataManager.mDataGift.response.ForEach (gift => {
				systemPresentList.Add (PresentItemData.ConvertTo (gift));
			});

			DataManager.mDataFriendGift.response.ForEach(gift => {
				friendPresentList.Add(PresentItemData.ConvertTo(gift));
			});

			responseFinish = true;
		}

		IEnumerator CreateList ()
		{
			yield return new WaitForEndOfFrame ();

			ScrollController.UpdateDataList (presentList);
			ScrollController.Init ();

			// The button is enabled only when at least one entry reports IsVisible, so an empty
			// list disables it.
			BtnAll.interactable = presentList.Exists (data => data.IsVisible == true);
		}

		void GetAll ()
		{
			SoundManager.PlaySE (SE.UI_TAP);

			if (TapTimer.CanTap) {
				
				var list = new List<WebConnect> ();
				var webc = WebConnect.Create (Api.API.GIFT_CHECK_ALL, WebConnect.Type.GET);
				webc.success.AddListener (OnGetAllSuccess);
				webc.error.AddListener (OnWebError);
				list.Add (webc);
				webc = WebConnect.Create (Api.API.FRIEND_GIFT_GET_ALL, WebConnect.Type.GET);
				list.Add (webc);
				webc = WebConnect.Create (Api.API.HOME, WebConnect.Type.GET);
				list.Add (webc);
				webc = WebConnect.Create (Api.API.CHANGE_HAVE_LIST, WebConnect.Type.GET);
				list.Add (webc);

				// The blur stays on until the OK dialog shown by OnGetAllSuccess is dismissed.
				ComUtil.SetBlur (true);
				WebConnect.MultiRequest (list);
			}
		}

		void OnGetAllSuccess (string key, System.Object data)
		{
			// Only the gift-check-all response triggers the dialog; success callbacks for any
			// other key pass through without effect.
			if (key.Equals (Api.GetApiKey (Api.API.GIFT_CHECK_ALL))) {

				OkDialog.ShowDialog (DialogParent, "まとめて受け取りました", () => {
					ComUtil.SetBlur (false);
					// After receiving everything, only campaign entries remain listed; the list is
					// redrawn without fetching again.
					presentList = presentList.Where (present => present.isCampaign).ToList ();
					StartCoroutine (CreateList ());
				});
			}

		}

		void OnWebError (string key, WebConnect webc)
		{
			DialogError.Show ("エラー", Reque.GetErrorString (false), false);
		}

	}
}
