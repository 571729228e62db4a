/*
 * Drives the lottery list screen. Start fetches the lotteries and clones the hidden template item
 * once per entry, and items call Request to draw. Request sends the draw together with a refresh
 * of owned henshin, converts the draw response into Result according to the API, and loads
 * LotPlay. Any error re-enables the buttons and shows an error dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Api;

namespace Lot
{
	/// <summary>
	/// くじ一覧画面. くじごとに LotListItem を並べ、引いた結果を Result に残して LotPlay を開く
	/// </summary>
	public class Lot : MonoBehaviour
	{
		/// <summary>
		/// 確認ダイアログの親
		/// </summary>
		public Transform DialogParent;

		/// <summary>
		/// 引いた結果の受け渡し先 (LotPlay と LotResult が読む)
		/// </summary>
		public LotResultListData Result;

		/// <summary>
		/// 一覧の項目の雛形
		/// </summary>
		[SerializeField]
		private LotListItem Item;

		private List<LotListItem> items = new List<LotListItem>();

		void Awake()
		{
			// The template stays inactive and only serves as the clone source and sibling
			// position.
			Item.gameObject.SetActive(false);
		}

		void Start()
		{
			Tutorial.Play();
			var web = WebConnect.Create(API.LOT, WebConnect.Type.GET);
			web.success.AddListener(OnLotSuccess);
			web.error.AddListener(OnError);
			web.Request();
		}

		void OnLotSuccess(string key, object data)
		{
			DataManager.mDataLot.response.ForEach(lot =>
			{
				var item = Instantiate(Item, Item.transform.parent, false);
				item.gameObject.SetActive(true);
				item.SetUp(this, lot);
				items.Add(item);
			});
		}

		/// <summary>
		/// 一覧のボタンを押せるかどうか
		/// </summary>
		public void Interactable(bool interactable)
		{
			items.ForEach(item =>
			{
				item.BtnOne.interactable = interactable;
				item.BtnTen.interactable = interactable;
			});
		}

		/// <summary>
		/// くじを引く. 所持一覧も取り直し、引く前の一覧と結果を Result に残して LotPlay を開く
		/// </summary>
		public void Request(API api, bool isGem)
		{
			Result.isGem = isGem;
			// Read before the draw is sent, so Result refers to the owned list from before the
			// draw.
			Result.oldList = DataManager.mDataUserChange.response;
			var lot = WebConnect.Create(api, WebConnect.Type.GET);
			lot.success.AddListener((key, data) =>
			{
				// An api other than the four draw values leaves dataList unchanged, but LotPlay
				// still loads.
				switch (api)
				{
					case API.LOT_NM_1:
						Result.dataList = LotResultData.ComvertN1(DataManager.mDataLotNormal1.response);
						break;
					case API.LOT_NM_10:
						Result.dataList = LotResultData.ComvertN10(DataManager.mDataLotNormal10.response);
						break;
					case API.LOT_SP_1:
						Result.dataList = LotResultData.ComvertS1(DataManager.mDataLotSpecial1.response);
						break;
					case API.LOT_SP_10:
						Result.dataList = LotResultData.ComvertS10(DataManager.mDataLotSpecial10.response);
						break;
				}
				SceneManager.LoadScene("LotPlay");
			});
			lot.error.AddListener(OnError);
			var have = WebConnect.Create(API.CHANGE_HAVE_LIST, WebConnect.Type.GET);
			have.error.AddListener(OnError);
			// Only the lot request carries a success handler; the have request reports only
			// errors.
			WebConnect.MultiRequest(new List<WebConnect> { lot, have });
		}

		void OnError(string key, WebConnect web)
		{
			// Restores the list buttons so another draw can be tried after a failure.
			Interactable(true);
			DialogError.Show(Reque.GetErrorString(key, false), Reque.GetErrorCode(false, false) + "", false);
		}
	}
}
