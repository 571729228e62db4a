namespace PuzzleGame
{
	// ブロックの色です
	public enum BlockColor
	{
		// 存在していない
		NONE   = -1,
		
		// 固定ブロック
		RED    = 0,
		BLUE   = 1,
		GREEN  = 2,
		YELLOW = 3,
		PURPLE = 4,
		PINK   = 5,
		// これ未満が色として持てる値 (それ以上は状態として持つ)
		NUM    = 7,
		// これ未満が攻撃できる色
		ATK    = 6,
		
		// 通れないブロック
		JAMMER  = 6,
		
		// 状態異常ブロック
		POISON = 7,
		/// <summary>
		/// POISON and FREEZ share names with BlockStatus members but have values 7 and 8, not 1 and
		/// 2.
		/// </summary>
		FREEZ  = 8,
		NUN    = 9,
	}
}
