/*
 * Runs the friends screen. After the tutorial ends it builds one row per friend from
 * DataManager.mDataFriend, shows the count against the server maximum, and shows a guide dialog
 * when there are none. Tapping a row opens a detail dialog whose send and remove actions post
 * requests keyed by friendId and carry the row, so the success handlers can disable its button or
 * destroy it. Send-all posts a bulk gift and then a friend-list fetch, and the fetch's success
 * rebuilds the rows with UpdateListItem. After each of these, send-all stays enabled only while
 * some row has sent == 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using static Api;
using DialogCreator;

namespace Friend
{
	/// <summary>
	/// ともだち一覧画面
	/// </summary>
	public class FriendList : MonoBehaviour {

		/// <summary>
		/// ダイアログの親Transform
		/// </summary>
		[SerializeField]
		Transform DialogParent;
		/// <summary>
		/// ともだちアイテムリスト
		/// </summary>
		[SerializeField]
		FriendItemList ItemList;
		/// <summary>
		/// ともだち数
		/// </summary>
		[SerializeField]
		Text FriendCount;
		/// <summary>
		/// ハッパー一括送信ボタン
		/// </summary>
		[SerializeField]
		Button BtnSendAll;

		private static UnityAction dialogButtonAction;
		private static System.Action dialogInfoButtonAction;
		private static System.Action dialogInfoEvent;
		
		void Awake()
		{
			ComUtil.SetSceneOnBackButton ("Friend");
			ItemList.onItemClick.AddListener (ShowDetailDialog);
            this.BtnSendAll.onClick.AddListener(SendAll);
        }
		IEnumerator Start () {
			// 「ともだち」一覧情報の取得
			List<FriendItemData> list = FriendItemData.Convert4FriendList (DataManager.mDataFriend);
			// Example: 12 friends with max_friends 50 show "12 / 50". This count comes from the
			// data, while OnExpelSuccess later counts the live rows.
			FriendCount.text = list.Count + " / " + DataManager.mDataFriend.response.max_friends;

			// The tutorial is started first, and row creation waits until it is no longer active.
			Tutorial.Play ();
			yield return new WaitWhile(() =>{
				return Tutorial.IsActive ();
			});
            // start処理内のinstantiateが機能しないため、1フレーム待つ
            yield return new WaitForEndOfFrame();
            
            // 「ともだち」が登録されている場合
            if (list.Count > 0) {
				list.ForEach (data => {
					ItemList.CreateListItem (data);
				});
			} else {
				// 「ともだち」が登録されていない場合は、案内のダイアログを表示
				StringBuilder sb = new StringBuilder ();
				sb.AppendLine ("ともだちが登録されていません");
				sb.AppendLine ("「ともだちを探す」から申請してみましょう");

				// Blur stays on behind the dialog until its OK callback turns it off; the other
				// dialogs on this screen pair it the same way.
				ComUtil.SetBlur(true);
				OkDialog.ShowDialog (DialogParent, sb.ToString (),
					()=> {
					ComUtil.SetBlur(false);
					}
				);
			}
            // ボタン制御
            FriendItem[] items = ItemList.transform.GetComponentsInChildren<FriendItem>();
            // Rows are read back from the hierarchy, so only active rows count. Example: 3 rows
            // with 3 sent disable send-all, and 2 sent leave it enabled; with no rows, 0 == 0 also
            // disables it.
            int sendCount = items.Where(item => 0 < item.Data.sent).Count();
            BtnSendAll.interactable = sendCount == items.Length ? false : true;
        }

		/// <summary>
		/// アイテムを選択した時にダイアログを表示する
		/// </summary>
		/// <param name="item">Item.</param>
		void ShowDetailDialog (FriendItem item) {
			ComUtil.SetBlur(true);
			// リストアイテムを選択した時に表示するダイアログの定義を更新
			FriendDetailDialogModel modelItem = new FriendDetailDialogModel();
			modelItem.Item = item;
			// 閉じるボタン
			modelItem.negativeClick.AddListener(()=>{
				ComUtil.SetBlur(false);
                DialogController.Instance.DismissAll ();
			});
			// ハッパー送信のボタン
			modelItem.send.AddListener(Send);
			// ともだち解除のボタン
			modelItem.expel.AddListener(Expel);
			// 表示
			DialogController.Instance.ShowModal<FriendDetailDialogModel> (DialogType.TopPanel, DialogParent, modelItem);
		}		
        /// <summary>
        /// 一括ハッパー送信
        /// </summary>
        void SendAll()
        {
            // The tap sound plays even when TapTimer blocks the action.
            SoundManager.PlaySE(SE.UI_TAP);

            if (TapTimer.CanTap)
            {
                List<WebConnect> requests = new List<WebConnect>();
                {
                    // 一括ハッパー送信
                    var r = WebConnect.Create(API.FRIEND_GIFT_SEND_ALL, WebConnect.Type.POST);
                    r.AddParam("data", 0);
                    r.success.AddListener(OnSendAllSuccess);
                    r.error.AddListener(OnError);
                    requests.Add(r);
                }
                // ともだち一覧情報の取得
                {
                    // Queued after the send-all request in the same MultiRequest call. Its
                    // success, not the send-all one, refreshes the rows, so the sent flags shown
                    // come from the fetched list.
                    var r = WebConnect.Create(API.FRIEND_LIST, WebConnect.Type.GET);
                    r.success.AddListener(OnFriendSuccess);
                    requests.Add(r);
                }
                WebConnect.MultiRequest(requests);
            }
        }
		/// <summary>
        /// 一括ハッパー送信成功
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="data">Data.</param>
		void OnSendAllSuccess(string key, object data) {
			// ハッパー送信成功ダイアログ
			ComUtil.SetBlur(true);
			StringBuilder sb = new StringBuilder ();
            sb.AppendLine ("ともだちにハッパーを送りました");
            sb.AppendLine ("<color=#009944>ボーナスハッパーゲット！</color>");
            OkDialog.ShowDialog (DialogParent, sb.ToString (), 
				()=>{
					ComUtil.SetBlur(false);
				});
		}
        /// <summary>
        /// 「ともだち」リストの取得成功
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="data">Data.</param>
        void OnFriendSuccess(string key, object data)
        {
			StartCoroutine (FriendUpdate ());
		}
		// 「ともだち」リストの更新
		IEnumerator FriendUpdate() {
			// Waits to the end of the frame before reading DataManager.mDataFriend and touching
			// rows, as Start does before it creates them.
			yield return new WaitForEndOfFrame ();
			List<FriendItemData> list = FriendItemData.Convert4FriendList (DataManager.mDataFriend);
			// リストを更新
			ItemList.UpdateListItem(list);

			// ボタン制御
			FriendItem[] items = ItemList.transform.GetComponentsInChildren<FriendItem>();
			int sendCount = items.Where(item => 0 < item.Data.sent).Count();
			this.BtnSendAll.interactable = sendCount == items.Length ? false : true;
		}
		/// <summary>
		/// ハッパー送信のボタン押下後
		/// </summary>
		/// <param name="item">Item.</param>
		void Send (FriendItem item) {
			// ハッパー送信APIを実行
			var webc = WebConnect.Create(API.FRIEND_GIFT_SEND, WebConnect.Type.POST);
			// The row is attached to the request; OnSendSuccess casts its data argument back to
			// FriendItem to find it.
			webc.Data = item;
            webc.success.AddListener(OnSendSuccess);
            webc.error.AddListener(OnError);
            webc.RequestOption(item.Data.friendId, "{}");
        }
        /// <summary>
        /// ハッパー送信成功
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="data">Data.</param>
        void OnSendSuccess(string key, object data) {
            DialogController.Instance.DismissAll ();
			// ハッパー送信成功ダイアログ
			ComUtil.SetBlur(true);
			StringBuilder sb = new StringBuilder ();
            sb.AppendLine ("ともだちにハッパーを送りました");
            sb.AppendLine ("<color=#009944>ボーナスハッパーゲット！</color>");
            OkDialog.ShowDialog (DialogParent, sb.ToString (), 
				()=>{
					// 送信済みのためボタンを無効にする
					FriendItem _item = data as FriendItem;
					if (_item != null) {
						_item.BtnDisable ();
					}
					
					// ボタン制御
					FriendItem[] items = ItemList.transform.GetComponentsInChildren<FriendItem>();
					int sendCount = items.Where(obj => 0 < obj.Data.sent).Count();
					this.BtnSendAll.interactable = sendCount == items.Length ? false : true;
					ComUtil.SetBlur(false);
				});
        }
        /// <summary>
        /// ともだち解除のボタン押下後
        /// </summary>
        /// <param name="item">Item.</param>
        void Expel (FriendItem item) {
			// ともだち解除APIを実行
			var webc = WebConnect.Create(API.FRIEND_DELETE, WebConnect.Type.POST);
			// As in Send, the row travels with the request so OnExpelSuccess can remove it.
			webc.Data = item;
            webc.success.AddListener(OnExpelSuccess);
            webc.error.AddListener(OnError);
            webc.RequestOption(item.Data.friendId, "{}");
        }
        /// <summary>
        /// ともだち解除成功
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="data">Data.</param>
        void OnExpelSuccess(string key, object data) {
            DialogController.Instance.DismissAll ();
            ComUtil.SetBlur(true);

            // ともだちリストより、削除
            FriendItem _item = data as FriendItem;
            if (_item != null)
            {
                // DestroyImmediate takes the row out now, so the count on the next line already
                // leaves it out.
                GameObject.DestroyImmediate(_item.gameObject);
            }
            FriendCount.text = ItemList.transform.GetComponentsInChildren<FriendItem>().Length + " / " + DataManager.mDataFriend.response.max_friends;

            OkDialog.ShowDialog (DialogParent, "解除しました", ()=>{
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
            // The gift and delete requests both report errors here with the same generic error
            // dialog.
            DialogError.Show(string.Empty, string.Empty,false);
        }
    }
}
