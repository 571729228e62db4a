/*
 * Data for the result step that shows experience gained and henshin drops, with one DropItem per
 * dropped henshin. Its JSON and file-name helpers come from CommonResultData.
 */
using System.Collections.Generic;

namespace PuzzleGame
{
	/**
	 * ドロップした変身のデータ
	*/
	public class ResultExpUpData : CommonResultData<ResultExpUpData>
	{
		public string userName;             // 経験値が増えたキャラの名前

		public int lv;                      // キャラのレベル
		public int happer;                  // 経験値の入る割合
		public int exp;                     // 入った経験値の量

		public List<DropItem> dropList;     // ドロップした変身リスト
	}

	/**
	 * ドロップした変身。1枚分
	*/
	public class DropItem
	{
		public int henshinId;           // 変身のID
		public int userHenshinId;       // ユーザーの変身ID
		public string skillLv;          // 変身スキルレベル
		public bool isNew;              // 新規エニシかどうか
		public int happer;              // 経験値の入る割合

		/// <summary>
		/// The parameterless constructor lets LitJson's mapper create items while reading JSON.
		/// </summary>
		public DropItem(){}

		public DropItem(int henshinId, int userHenshinId, string skillLv, bool isNew, int happer)
		{
			this.henshinId = henshinId;
			this.userHenshinId = userHenshinId;
			this.skillLv = skillLv;
			this.isNew = isNew;
			this.happer = happer;
		}
	}
}
