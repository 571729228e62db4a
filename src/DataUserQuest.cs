using System.Collections.Generic;

/// <summary>
/// ユーザーのクエスト状況 (チャプターID → ステージID → 状況)
/// </summary>
public class DataUserQuest : DataCommon
{
	public List<Dictionary<string, Dictionary<string, DataUserQuest_Response>>> response;
}

/// <summary>
/// ステージの状況
/// </summary>
public class DataUserQuest_Response
{
	public int is_new;
	/// <summary>
	/// 取った評価。1文字が星1つ
	/// </summary>
	public string score_name;
}
