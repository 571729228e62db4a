/*
 * Turns the server's friend-list, recommendation, pending-request and search responses into
 * FriendItemData objects. FriendItem rows display them, and FriendList and FriendSearch use them
 * to build their requests. Each converter clones the "Friend/FriendItemData" resource with
 * Instantiate, so setting fields changes only the copy and leaves the loaded asset as it was, then
 * copies the response fields across. The three list converters return an empty list, not null,
 * when the data or its response is null; the search converter returns one item or null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DialogCreator;

namespace Friend
{
	public class FriendItemData : ScriptableObject {

		/// <summary>
		/// アイテムテータプロパティ
		/// </summary>
		public FriendItemType	itemType;
		/// <summary>
		/// Set by the recommendation, request and search converters and sent by FriendSearch when
		/// applying; the friend-list converter leaves it unset.
		/// </summary>
		public string	appID;
		/// <summary>
		/// Set by the friend-list and request converters; FriendList passes it with the gift-send
		/// and delete requests.
		/// </summary>
		public int 	friendId;
		public int userId;
		public string	playerName;
		public int	playerLv;
		public int	henshinId;
		public int	starCount;
		public int	henshinCount;
		public string equipHenshinLv;
		public string equipHenshinSkillLv;
		public string	comment;
		public string	lastLoginDate;
		/// <summary>
		/// Only the friend-list converter fills this. A value above 0 keeps the row's button
		/// disabled and counts the friend as done when FriendList decides whether send-all stays
		/// enabled; BtnDisable sets it to 1.
		/// </summary>
		public int	sent;

		/// <summary>
		/// ともだちリストのデータをアイテムに変換
		/// </summary>
		/// <returns>The in friend list item.</returns>
		/// <param name="data">Data.</param>
		public static List<FriendItemData> Convert4FriendList (DataFriend data) {
			List<FriendItemData> list = new List<FriendItemData>();

			// Each link of the chain is checked, so a missing response or friends list gives an
			// empty list instead of an exception.
			if (data != null && data.response != null && data.response.friends != null) {

                data.response.friends.ForEach (res => {
					// Resources.Load hands back the same asset on every call, so without
					// Instantiate every item would be that one object and the last friend's fields
					// would overwrite all the others.
					FriendItemData item = GameObject.Instantiate(Resources.Load ("Friend/FriendItemData") as FriendItemData);
					item.itemType = FriendItemType.FRIEND_LIST;
					item.friendId = res.id;
					item.userId = res.user_id;
					item.playerName = res.name;
					item.playerLv = res.level;
					item.henshinId = res.change_id;
					item.starCount = res.star;
					item.henshinCount = res.chenge_count;
					item.equipHenshinLv = res.change_lv;
                    item.equipHenshinSkillLv = res.change_skill_lv;
					item.comment = res.comment;
					item.lastLoginDate = res.login_time;
					item.sent = res.sent;
					list.Add(item);
				});
			}

			return list;
		}
		/// <summary>
		/// おすすめのリストのデータをアイテムに変換
		/// </summary>
		/// <returns>The in friend reccomend item.</returns>
		/// <param name="data">Data.</param>
		public static List<FriendItemData> Convert4ReccomendList (DataFriendReccomend data) {
			List<FriendItemData> list = new List<FriendItemData>();
			if (data != null && data.response != null) {
				data.response.ForEach(res => {
					FriendItemData item = GameObject.Instantiate(Resources.Load ("Friend/FriendItemData") as FriendItemData);
					// The item type picks the row's button sprite in FriendItem, so
					// recommendations show the same button as the request list.
					item.itemType = FriendItemType.FRIEND_APPROVE_LIST;
					item.appID = res.app_id;
					item.userId = res.user_id;
					item.playerName = res.name;
					item.playerLv = res.level;
					item.henshinId = res.change_id;
					item.starCount = res.star;
					item.henshinCount = res.chenge_count;
					item.equipHenshinLv = res.change_lv;
                    item.equipHenshinSkillLv = res.change_skill_lv;
					item.comment = res.comment;
					item.lastLoginDate = res.login_time;
					list.Add(item);

				});
			}
			return list;
		}
		/// <summary>
		/// 申請中リストのデータをアイテムに変換
		/// </summary>
		/// <returns>The in friend request item.</returns>
		/// <param name="data">Data.</param>
		public static List<FriendItemData> Convert4RequestList (DataFriendRequest data) {
			List<FriendItemData> list = new List<FriendItemData>();
			if (data != null && data.response != null ) {
				data.response.ForEach (res => {
					FriendItemData item = GameObject.Instantiate(Resources.Load ("Friend/FriendItemData") as FriendItemData);
					item.itemType = FriendItemType.FRIEND_APPROVE_LIST;
					item.friendId = res.id;
					item.appID = res.app_id;
					item.userId = res.user_id;
					item.playerName = res.name;
					item.playerLv = res.level;
					item.henshinId = res.change_id;
					item.starCount = res.star;
					item.henshinCount = res.chenge_count;
					item.equipHenshinLv = res.change_lv;
                    item.equipHenshinSkillLv = res.change_skill_lv;
					item.comment = res.comment;
					item.lastLoginDate = res.login_time;
					list.Add(item);
				});
			}
			return list;
		}
		/// <summary>
		/// 検索リストのデータをアイテムに変換
		/// </summary>
		/// <returns>The in friend search item.</returns>
		/// <param name="data">Data.</param>
		public static FriendItemData Convert4Search (DataFriendSearch data) {
			// The list only wraps one item; a null data or response leaves it empty and gives null.
			List<FriendItemData> list = new List<FriendItemData>();
			if (data != null && data.response != null) {
				DataFriendSearch_Response res = data.response;
				
				FriendItemData item = GameObject.Instantiate (Resources.Load ("Friend/FriendItemData") as FriendItemData);
				item.itemType = FriendItemType.FRIEND_SEARCH_LIST;
				item.appID = res.app_id;
				item.userId = res.user_id;
				item.playerName = res.name;
				item.playerLv = res.level;
				item.henshinId = res.change_id;
				item.starCount = res.star;
				item.henshinCount = res.chenge_count;
				item.equipHenshinLv = res.change_lv;
                item.equipHenshinSkillLv = res.change_skill_lv;
				item.comment = res.comment;
				item.lastLoginDate = res.login_time;
				list.Add (item);
			}
			// FirstOrDefault turns the zero-or-one element list into the item or null;
			// FriendSearch shows no dialog when it gets null.
			return list.FirstOrDefault ();
		}
	}
}
