namespace PuzzleGame
{
	/**
	 * 評価演出のデータ
	*/
	public class ResultRankUpData : CommonResultData<ResultRankUpData>
	{
		public string rank;             // 評価ランク
		public string rankBefore;       // 変動する前の評価ランク

		public int score;               // 獲得スコア
		/// <summary>
		/// Added on top of score along with speedScore.
		/// </summary>
		public int changeScore;         // 交換ボーナススコアの加算
		public int speedScore;          // ターンボーナススコアの加算
		public int totalScore;          // 獲得後の総合スコア
		public int hiScore;             // 獲得前の最高スコア
		public int allScore;            // 獲得後の相対スコア

		public int changeMaxCount;      // 最大連続交換数
		/// <summary>
		/// Rank values are strings, not numbers.
		/// </summary>
		public string changeMaxBonus;   // 交換数ボーナスランク
		public string turnBonus;        // ターンボーナスランク
	}
}
