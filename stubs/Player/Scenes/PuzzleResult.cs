// Stand-in for the Unity scenes' contents: the scene-table entry for the battle result (PuzzleResult).
using PuzzleGame;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	static partial class SceneTable
	{
		/// <summary>
		/// The result: Result with its ResultProgress (rank, exp and level-up panels, the rewards) on the
		/// result asset the battle filled, the drop template whose long press opens the scene's detail
		/// screen, the gacha effect for new characters, the count texts that hold their format, and the
		/// dialogs (0 happer, 1 gem, 2 point, 3 happer for a skill at its limit).
		/// </summary>
		static void PuzzleResult()
		{
			var result = Add<Result>();
			Link(result, "PuzzleData", Resources.Load<PuzzleResultData>("Puzzle/Data/PuzzleResultData"));
			var root = result.transform;
			foreach (var text in new[] { "RankingUp/ChangeCount", "RankingUp/ChangeScoreRate", "RankingUp/TurnCount", "RankingUp/SpeedScoreRate" })
				root.Find(text).GetComponent<Text>().text = "{0}";
			var expUp = root.Find("ExpUp").GetComponent<ResultExpUp>();
			Link(expUp, "GachaEffect", GachaEffectPrefab());
			Link(expUp.transform.Find("BaseItem").GetComponent<PuzzleResultDropHenshin>(), "Detail", Add<ChangeDetailScreen>());

			var dialogs = Dialogs(typeof(RewardHapperDialog), typeof(RewardGemDialog), typeof(RewardPPDialog), typeof(RewardSkillHapperDialog));
			foreach (var i in new[] { 0, 1, 3 }) dialogs.Dialogs[i].transform.Find("Count").GetComponent<Text>().text = "{0}";
		}
	}
}
