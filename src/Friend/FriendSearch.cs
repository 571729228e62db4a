using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using static Api;
using DialogCreator;

namespace Friend
{
	/// <summary>
	/// ともだち検索画面
	/// </summary>
	public class FriendSearch : MonoBehaviour {
        /// <summary>
        /// リスト
        /// </summary>
        [SerializeField]
        FriendItemList ItemList;
        /// <summary>
        /// ダイアログの親Transform
        /// </summary>
        [SerializeField]
        Transform DialogParent;
        [SerializeField]
        Transform ItemBase;
        /// <summary>
        /// 自身のAppID
        /// </summary>
        [SerializeField]
		Text TxtAppID;
		/// <summary>
		/// ともだちを探すをタップしたときのAppID入力フォーム
		/// </summary>
		[SerializeField]
		InputField InputID;
		/// <summary>
		/// ともだちを探すをタップしたときの検索ボタン
		/// </summary>
		[SerializeField]
		Button BtnSearch;

		private static UnityAction DialogButtonAction;
		private static System.Action DialogInfoButtonAction;

		void Awake()
		{
			ComUtil.SetSceneOnBackButton ("Friend");
			// Recommended rows and the single search result share this request dialog.
			ItemList.onItemClick.AddListener (ShowRequestDialog);
			// The search-result template stays hidden; only its clones are shown.
			ItemBase.gameObject.SetActive (false);
			this.BtnSearch.onClick.AddListener (Search);
		}

		IEnumerator Start () {

			Tutorial.Play ();
			yield return new WaitWhile(() =>{
				return Tutorial.IsActive ();
			});

			// start処理内のinstantiateが機能しないため、1フレーム待つ
			yield return new WaitForEndOfFrame();

			// おすすめ一覧情報の取得
			List<FriendItemData> list = FriendItemData.Convert4ReccomendList (DataManager.mDataFriendReccomend);
			list.ForEach (data => {
				ItemList.CreateListItem (data);
			});
			StringBuilder sb = new StringBuilder ();
			string str = DataManager.mDataCore.appid;
			// Adds a space before every third character for readability, e.g. "123456789" becomes
			// " 123 456 789" with a leading space.
			for (int i=0;i<str.Length;i++) {
				if (i % 3 == 0) {
					sb.Append (" ");
				}
				sb.Append (str [i]);
			}
			TxtAppID.text = sb.ToString ();
		}



		/// <summary>
		/// アイテムを選択した時にダイアログを表示する
		/// </summary>
		/// <param name="item">Item.</param>
		void ShowRequestDialog (FriendItem item) {
			ComUtil.SetBlur(true);
			// リストアイテムを選択した時に表示するダイアログの定義を更新
			FriendRequestDialogModel modelItem = new FriendRequestDialogModel();
			modelItem.Item = item;

			// 閉じるボタン
			modelItem.negativeClick.AddListener(() => {
				ComUtil.SetBlur(false);
				// The search result's clone has no parent; it is not needed once its dialog closes.
				if (item.transform.parent == null)
				{
					Destroy(item.gameObject);
				}
                // Only the top dialog is closed here, unlike the friend list screen, which closes
                // all dialogs.
                DialogController.Instance.Dismiss ();
			});

			// ともだち申請のボタン
			modelItem.request.AddListener(FriendRequest);

			// 表示
			DialogController.Instance.ShowModal<FriendRequestDialogModel> (DialogType.TopPanel,DialogParent, modelItem);
		}
		/// <summary>
		/// 検索
		/// </summary>
		public void Search () {
			string inputAppId = this.InputID.text;
			// An empty input sends no request and gives no feedback.
			if (!string.IsNullOrEmpty (inputAppId)) {
                if (TapTimer.CanTap)
                {
                    // 検索APIを実行
                    var webc = WebConnect.Create(API.FRIEND_SEARCH, WebConnect.Type.GET);
                    webc.success.AddListener(OnSearchSuccess);
                    webc.error.AddListener(OnError);
                    webc.RequestOptionID(inputAppId, string.Empty);
                }
            }

        }
        /// <summary>
        /// 検索成功
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="data">Data.</param>
        void OnSearchSuccess(string key, object data)
        {
            // 検索結果のダイアログを表示
            {
                // The clone is never parented into a list; it only backs the dialog and is
                // destroyed when the request succeeds or the dialog closes. No result shows no dialog
                // and destroys it at once.
                Transform item = Instantiate(ItemBase);                
                var f = item.GetComponent<FriendItem>();                
                f.Data = FriendItemData.Convert4Search(DataManager.mDataFriendSearch);
                if (f.Data != null)
                {
                    ShowRequestDialog (f);
                }
                else
                {
                    Destroy(item.gameObject);
                }
            }
        }
		/// <summary>
        /// ともだち申請のボタン押下
        /// </summary>
        /// <param name="item">Item.</param>
		void FriendRequest (FriendItem item) {
			// ともだち申請APIを実行
			var webc = WebConnect.Create(API.FRIEND_APPLY, WebConnect.Type.POST);
			webc.Data = item;
            webc.success.AddListener(OnFriendRequestSuccess);
            webc.error.AddListener(OnError);
            webc.RequestOptionID(item.Data.appID, "{}");
        }


        /// <summary>
        /// ともだち申請成功
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="data">Data.</param>
        void OnFriendRequestSuccess(string key, object data)
        {
            DialogController.Instance.Dismiss ();

            FriendItem _item = data as FriendItem;
            // _item is dereferenced here before the null check below, so a null data throws at
            // this line.
            string _playerName = _item.Data.playerName;

            // 検索リストより、削除
            if (_item != null)
            {
                GameObject.DestroyImmediate(_item.gameObject);
            }
            ComUtil.SetBlur(true);
            OkDialog.ShowDialog (DialogParent, _playerName + "さんにともだち申請しました", ()=>{
				ComUtil.SetBlur(false);
			});
		}        

        /// <summary>
        /// ｴﾗｰ
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="webc">Webc.</param>
        void OnError(string key, WebConnect webc)
        {
            DialogError.Show(string.Empty, string.Empty,false);
        }
    }
}
