namespace PuzzleGame
{
	// 繋がり判定用状態定数です
	public enum ConnectCheckStatus
	{
		// 存在していない
		NONE        = -1,
		
		// 未チェック
		UNCHECKED   = 0,
		/// <summary>
		/// Implicit values: CONNECTED is 1 and NUM is 2, following UNCHECKED at 0.
		/// </summary>
		CONNECTED,
		NUM,
	}
}
