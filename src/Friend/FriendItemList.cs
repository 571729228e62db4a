/*
 * Keeps friend rows under Content in step with a data list. It clones the hidden template Item,
 * gives each clone its FriendItemData and relays the clone's click through onItemClick.
 * UpdateListItem reuses the existing rows in order before it creates or destroys any.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Friend
{
	public class FriendItemList : UIBehaviour {

		/// <summary>
		/// リストのコンテンツTransform
		/// </summary>
		[SerializeField]
		Transform Content;
		/// <summary>
		/// リストの親アイテムTransform
		/// </summary>
		[SerializeField]
		Transform Item;

		/// <summary>
		/// アイテムを選択した時のイベント
		/// </summary>
		public OnItemClick onItemClick = new OnItemClick ();

		protected override void Awake()
		{
			// 非アクティブにする
			Item.gameObject.SetActive (false);
		}
		/// <summary>
		/// リストアイテムを作成
		/// </summary>
		/// <param name="data">Data.</param>
		public void CreateListItem (FriendItemData data) {
			Transform item = Instantiate (Item);
			var f = item.GetComponent<FriendItem> ();
			f.Data = data;
			// The list's event fires with the clicked row, so a screen listens once here rather
			// than on each row.
			f.onClick.AddListener(onItemClick.Invoke);
			AddListItem (item);
		}

		/// <summary>
		/// アイテムを追加
		/// </summary>
		/// <param name="child">Child.</param>
		void AddListItem (Transform child) {
			child.SetParent (Content, false);
			// Clones copy the inactive state that Awake gave the template, so each must be
			// switched on here.
			child.gameObject.SetActive (true);
		}
		/// <summary>
		/// リストをアップデート
		/// </summary>
		/// <param name="list">List.</param>
		public void UpdateListItem (List<FriendItemData> list) {
			FriendItem[] items = null;
			items = this.Content.GetComponentsInChildren<FriendItem> ();
			Queue<FriendItem> qitems = null;
			if (items.Length > 0) {
				qitems = new Queue<FriendItem>(items);
			} else {
				qitems = new Queue<FriendItem>();
			}

			// リストをアップデート
            list.ForEach (data => {
                if (qitems.Count > 0) {
                    var f = qitems.Dequeue();                    
                    // UpdateData clears Inited, so the reused row redraws on its next Update.
                    // Example: 5 rows and 3 items reuse 3 and destroy 2; 7 items reuse 5 and
                    // create 2.
                    FriendItem.UpdateData (f, data);
                }
                // アイテムがなくなった場合は、追加を行う
                else {
                    CreateListItem (data);
                }

			});
            // 行数が少なくなった場合は残りを破棄する
            while (qitems.Count > 0) {
                var f = qitems.Dequeue();
                // DestroyImmediate removes the row at once, so a caller that counts rows in the
                // same frame, such as FriendList.FriendUpdate, no longer sees it.
                GameObject.DestroyImmediate(f.gameObject);
            }
		}

		[System.Serializable]
		public class OnItemClick : UnityEvent<FriendItem> {}
	}
}
