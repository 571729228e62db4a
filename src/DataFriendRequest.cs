using System.Collections.Generic;

/// <summary>
/// フレンドリクエスト一覧
/// </summary>
public class DataFriendRequest : DataCommon
{
	/// <summary>
	/// レスポンス
	/// </summary>
	public List<DataFriendRequest_Response> response;
}

/// <summary>
/// フレンド申請
/// </summary>
public class DataFriendRequest_Response
{
    /// <summary>
    /// ID of the request entry itself, separate from user_id.
    /// </summary>
    public int id;
    /// <summary>
    /// ユーザーのアプリID
    /// </summary>
    public string app_id;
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
    /// ユーザーのサーバーID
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
}
