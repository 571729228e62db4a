using System.Collections.Generic;

/// <summary>
/// フレンドリスト取得
/// </summary>
public class DataFriendGift : DataCommon
{
	/// <summary>
	/// レスポンス
	/// </summary>
	public List<DataFriendGift_Response> response;
}

/// <summary>
/// One gift entry sent by a friend.
/// </summary>
public class DataFriendGift_Response
{
	/// <summary>
	/// ユーザーid
	/// </summary>
	public int id;
	/// <summary>
	/// メッセージ
	/// </summary>
	public string message;
	/// <summary>
	/// 経過した時間
	/// </summary>
	public string elapsed_time;
}
