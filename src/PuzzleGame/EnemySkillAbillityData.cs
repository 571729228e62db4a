using UnityEngine;

namespace PuzzleGame
{
	/// <summary>
	/// 敵スキル効果データ
	/// </summary>
	[System.Serializable]
	public class EnemySkillAbillityData
	{
		/// <summary>
		/// 連続攻撃の回数割合
		/// </summary>
		public int wAtkRate;

		/// <summary>
		/// 毒攻撃
		/// </summary>
		public int poison;

		/// <summary>
		/// 回復
		/// </summary>
		public int healRate;

		/// <summary>
		/// ブロックの変化数
		/// </summary>
		public int modifyCount;

		/// <summary>
		/// シャッフル
		/// </summary>
		public bool shaffle;

		/// <summary>
		/// スキルの封印
		/// </summary>
		public bool isSeal;

		/// <summary>
		/// バフ効果の内容
		/// </summary>
		public BuffStatusData buff;

		/// <summary>
		/// デバフ効果の内容
		/// </summary>
		public DeBuffStatusData debuff;

		/// <summary>
		/// 効果ターン
		/// </summary>
		public int turn;

        /// <summary>
		/// ブロック変化プラス効果
		/// </summary>
        public int baseComa;
        /// <summary>
		/// ブロック変化プラス効果
		/// </summary>
        public int modifyComa;
        /// <summary>
		/// ブロック変化プラス効果
		/// </summary>
        public int comaValueRate;

        /// <summary>
		/// ターン毎継続ダメージ割合
		/// </summary>
        public int damageRate;
	}
}
