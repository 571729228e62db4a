namespace PuzzleGame
{
	/**
	 * レベルアップ演出のデータ
	*/
	public class ResultLvUpData : CommonResultData<ResultLvUpData>
	{
		public string userName;     // レベルの上がったキャラの名前 

		/// <summary>
		/// Each stat has a Before and an After field, so the screen can show both the old and the
		/// new value.
		/// </summary>
		public int lvBefore;        // レベルアップ前のレベル
		public int hpBefore;        // レベルアップ前のHP
		public int atkBefore;       // レベルアップ前の攻撃力
		public int defBefore;       // レベルアップ前の守備力
		public int healBefore;      // レベルアップ前の回復力
		public int staminaBefore;   // レベルアップ前のスタミナ

		public int lvAfter;         // レベルアップ後のレベル
		public int hpAfter;         // レベルアップ後のHP
		public int atkAfter;        // レベルアップ後の攻撃力
		public int defAfter;        // レベルアップ後の守備力
		public int healAfter;       // レベルアップ後の回復力
		public int staminaAfter;    // レベルアップ後のスタミナ
	}
}
