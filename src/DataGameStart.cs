using System.Collections.Generic;

/// <summary>
/// クエストの開始
/// </summary>
public class DataGameStart : DataCommon
{
	/// <summary>
	/// レスポンス
	/// </summary>
	public DataGamestart_Response response;
}

/// <summary>
/// クエストのスタートのレスポンス内容
/// </summary>
public class DataGamestart_Response
{
	/// <summary>
	/// クエストID
	/// </summary>
	public int quest_id;
	/// <summary>
	/// スタミナ
	/// </summary>
	public int stamina;
	/// <summary>
	/// スタミナ最大値 タイマーを0にしたときの最大値
	/// </summary>
	public int stamina_max;
	/// <summary>
	/// スタミナ回復に必要な時間
	/// </summary>
	public int recovery_time;
	/// <summary>
	/// スタミナ全回復する時刻 スタミナが最大値に足りない場合は0
	/// </summary>
	public int recovery_finish_time;
	/// <summary>
	/// バトルの数
	/// </summary>
	public List<DataGamestart_Response_Battles> battles;
}
