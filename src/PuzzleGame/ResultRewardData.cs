/*
 * Reward lists for the result screen, split into a first-clear group and a battle group, each with
 * three reward kinds.
 */
using System.Collections.Generic;

namespace PuzzleGame
{
	/**
	 * 報酬演出のデータ
	*/
	public class ResultRewardData : CommonResultData<ResultRewardData> {

		public List<DataGamefinish_Response_Reward> firstHapperList;      // 初回 ハッピー
		public List<DataGamefinish_Response_Reward> firstGemList;         // 初回 コイン
		public List<DataGamefinish_Response_Reward> firstPPList;          // 初回 エナジー

		public List<DataGamefinish_Response_Reward> battleHapperList;     // 主力 ハッピー
		public List<DataGamefinish_Response_Reward> battleGemList;        // 主力 コイン
		public List<DataGamefinish_Response_Reward> battlePPList;         // 主力 エナジー

		public bool IsNone {
			get {
				// True only when all six lists are null or empty; for example, a single entry in
				// battleGemList alone makes it false.
				return (
					(firstHapperList == null || firstHapperList.Count == 0) &&
					(firstGemList == null || firstGemList.Count == 0) &&
					(firstPPList == null || firstPPList.Count == 0) &&
					(battleHapperList == null || battleHapperList.Count == 0) &&
					(battleGemList == null || battleGemList.Count == 0) &&
					(battlePPList == null || battlePPList.Count == 0)
				);
			}
		}
	}
}
