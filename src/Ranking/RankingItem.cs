/*
 * Draws one ranking row from a RankingItemData and builds that data. UpdateUI copies the player's
 * rank, name, score and icon into the row's UI, and shows the Mine marker only for the viewer's
 * own row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ranking
{
	/// <summary>
	/// ランキングの1行.
	/// </summary>
	public class RankingItem : InfiniteItem<RankingItemData>
	{
		[SerializeField] private Text Rank;
		[SerializeField] private Text Name;
		[SerializeField] private Text Score;
		[SerializeField] private Image Icon;
		[SerializeField] private GameObject Mine;

		protected override void UpdateUI()
		{
			Rank.text = Data.Player.rank + "位";
			Name.text = Data.Player.name;
			// The "#,0" format adds group separators with no decimals, e.g. 1234567 becomes
			// "1,234,567".
			Score.text = Data.Player.score.ToString("#,0");
			// The icon is looked up by the player's change_id and loaded at 110 by 110.
			Icon.sprite = DLImage.GetSprite(HenshinMaster.GetIconPath(Data.Player.change_id), 110, 110);
			Mine.SetActive(Data.IsMine);
		}
	}

	public class RankingItemData : InfiniteItemData
	{
		public DataRankingList_Response_Ranking_Player Player { get; private set; }
		public bool IsMine { get; private set; }

		public static RankingItemData Create(DataRankingList_Response_Ranking_Player player, bool mine)
		{
			// CreateInstance requires a ScriptableObject type, so instances are made through
			// Create, which fills both properties.
			var data = ScriptableObject.CreateInstance<RankingItemData>();
			data.Player = player;
			data.IsMine = mine;
			return data;
		}
	}
}
