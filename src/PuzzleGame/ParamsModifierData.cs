using UnityEngine;

namespace PuzzleGame
{
	/// <summary>
	/// バフ＆デバフ効果のデータの基底
	/// </summary>
	[System.Serializable]
	public class ParamsModifierData
	{
		/// <summary>
		/// 効果を付与したターンのみ時限が進まないため
		/// </summary>
		public bool isNew;

		/// <summary>
		/// 最大ターン
		/// </summary>
		public int turnMax;

		/// <summary>
		/// ターン数
		/// </summary>
		public int turn;

		/// <summary>
		/// HPの修正値
		/// </summary>
		public int hp;

		/// <summary>
		/// Attackの修正値
		/// </summary>
		public int atk;

		/// <summary>
		/// Defenceの修正値
		/// </summary>
		public int def;

		/// <summary>
		/// 回復制限の修正値
		/// </summary>
		public int heal;

        /// <summary>
        /// 被ダメージ軽減の修正値
        /// </summary>
        public int damageCutRate;

        /// <summary>
		/// 被ダメージ軽減の修正値
		/// </summary>
        public int damageCut;

        /// <summary>
		/// ブロックの威力修正値
		/// </summary>
        public int blockPower;

		/// <summary>
		/// 対象にするブロックの指定
		/// </summary>
		public int targetBlock = -1;	//-1はすべて対象 1以上の値は色ID
	}
}
