using System.Collections.Generic;

/// <summary>
/// フレンドリスト取得
/// </summary>
public class DataFriend : DataCommon
{
	/// <summary>
	/// レスポンス
	/// </summary>
	public DataFriend_Response response;
}

/// <summary>
///フレンドリスト取得のレスポンス
/// </summary>
public class DataFriend_Response
{
	/// <summary>
	/// 最大保存可能人数
	/// </summary>
	public int max_friends;
	/// <summary>
	/// フレンドリスト
	/// </summary>
	public List<DataFriend_Response_Friend> friends;
}

/// <summary>
/// One friend entry in the list response.
/// </summary>
public class DataFriend_Response_Friend
{
	/// <summary>
	/// フレンドのユーザーid
	/// </summary>
	public int id;
	/// <summary>
	/// フレンドの名前
	/// </summary>
	public string name;
	/// <summary>
	/// レベル
	/// </summary>
	public int level;
	/// <summary>
	/// へんしんid
	/// </summary>
	public int change_id;
	/// <summary>
	/// 前回ログイン時刻
	/// </summary>
	public string login_time;
	/// <summary>
	/// ひとこと
	/// </summary>
	public string comment;
	/// <summary>
	/// へんしんレアリティ
	/// </summary>
	public int star;
	/// <summary>
	/// へんしん累計回数
	/// </summary>
	public int chenge_count;
	/// <summary>
	/// （サーバー用）
	/// </summary>
	public int user_id;
    /// <summary>
    ///「スキルレベルパーセンテージ」
    /// </summary>
    public string change_skill_lv;
    /// <summary>
    ///「レベル表記」
    /// </summary>
    public string change_lv;
    /// <summary>
    /// 送信済かどうかのフラグ(ロング用)
    /// </summary>
    public int sent;
}
