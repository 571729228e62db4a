/*
 * Display model for one gift row, built by two ConvertTo overloads from a system-gift or a
 * friend-gift response. Each overload copies an instance of a resource asset, fills the fields,
 * and decides isVisible, which Present uses to filter the list.
 */
using UnityEngine;

namespace Home
{
	public class PresentItemData : InfiniteItemData
	{
		public int id;
		public PresentType presentType;
		public ItemType itemType;
		public string title;
		public string time;
		public bool isCampaign;
		public bool isReceived;

		public enum PresentType
		{
			SYSTEM = 0,
			FRIEND = 1,
			RALRILIO = 2
		}

		public enum ItemType
		{
			HAPPER = 1,
			GEM = 2,
			HENSHIN = 3,
			PP = 4,
			EXTRA = 5,
			NONE = 6
		}

		public static PresentItemData ConvertTo (DataGift_Response data)
		{
			// A copy of the loaded asset is made for each gift, so entries never share state.
			var present = Instantiate (Resources.Load ("Home/PresentItemData")) as PresentItemData;
			present.id = data.id;
			present.presentType = PresentType.SYSTEM;
			present.itemType = (ItemType)data.type;
			present.title = data.title;
			present.time = data.elapsed_time;
			// Only item type NONE (6) counts as a campaign.
			present.isCampaign = present.itemType == ItemType.NONE ? true : false;
			present.isReceived = data.is_received > 0;

			// Received non-campaign gifts are hidden; for example, type 3 with is_received 1 is
			// hidden, while type 6 with is_received 1 stays visible.
			if (!present.isCampaign && present.isReceived) {
				present.isVisible = false;
			} else {
				present.isVisible = true;
			}
				
			return present;
		}

		public static PresentItemData ConvertTo(DataFriendGift_Response data)
		{
			var present = Instantiate (Resources.Load ("Home/PresentItemData")) as PresentItemData;
			present.id = data.id;
			present.presentType = PresentType.FRIEND;
			// Friend gifts are always happer, never a campaign, never received, and always
			// visible.
			present.itemType = ItemType.HAPPER;
			present.title = data.message;
			present.time = data.elapsed_time;
			present.isCampaign = false;
			present.isReceived = false;
			present.isVisible = true;

			return present;
		}
	}
}
