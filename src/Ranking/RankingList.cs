/*
 * Base for ranking screens that build a list from one ranking response. SetUp stores the response
 * and then starts the subclass's Create coroutine, so Data is set before Create runs.
 */
using System.Collections;
using UnityEngine;

namespace Ranking
{
	/// <summary>
	/// ランキング一覧の基底. SetUpで受け取った1つ分のランキングから一覧を作る.
	/// </summary>
	public abstract class RankingList : MonoBehaviour
	{
		protected DataRankingList_Response_Ranking Data { get; private set; }

		/// <summary>お知らせがあるか</summary>
		protected bool ExistInfo
		{
			get { return Data.information != null; }
		}

		public void SetUp(DataRankingList_Response_Ranking data)
		{
			Data = data;
			StartCoroutine(Create());
		}

		protected abstract IEnumerator Create();

		/// <summary>自分の順位か</summary>
		protected bool IsMyRank(DataRankingList_Response_Ranking data, DataRankingList_Response_Ranking_Player player)
		{
			// If the response has no own entry, no row counts as mine.
			return data.mine != null && player.user_id == data.mine.user_id;
		}

		/// <summary>一覧にない自分の行. まだ順位がなければnull.</summary>
		protected DataRankingList_Response_Ranking_Player CreateSelf()
		{
			// Returns the response's own entry, which may be null.
			return Data.mine;
		}
	}
}
