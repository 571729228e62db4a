namespace PuzzleGame {
	// ブロック状態
	public enum BlockStatus {
		/// <summary>
		/// NORMAL is 0, so a fresh status field reads as normal.
		/// </summary>
		NORMAL     = 0, // 正常
		POISON,         // 毒状態
		FREEZ,          // 氷結状態
		SEALED = POISON, // これ以上は消去演出を待たない
	}
}
