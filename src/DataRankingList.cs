/*
 * Deserialization shape of the ranking response: a countdown in seconds plus three boards
 * (overall, class and friend). Each board holds a banner, the listed players and the caller's own
 * entry.
 */
using System.Collections.Generic;

/// <summary>
/// ランキング
/// </summary>
public class DataRankingList : DataCommon
{
	public DataRankingList_Response response;
}

public class DataRankingList_Response
{
	/// <summary>
	/// 終了までの秒数
	/// </summary>
	public int remaind;
	/// <summary>
	/// All three boards share one type, so code that shows a board can treat them alike.
	/// </summary>
	public DataRankingList_Response_Ranking all;
	public DataRankingList_Response_Ranking ralrilio_class;
	public DataRankingList_Response_Ranking friend;
}

/// <summary>
/// ランキング1つ分 (全体・クラス・フレンド)
/// </summary>
public class DataRankingList_Response_Ranking
{
	public DataRankingList_Response_Ranking_Information information;
	public List<DataRankingList_Response_Ranking_Player> ranking;
	/// <summary>
	/// 自分の順位 (まだなければnull)
	/// </summary>
	public DataRankingList_Response_Ranking_Player mine;
}

public class DataRankingList_Response_Ranking_Information
{
	public string title;
	public string message;
	public string image_path;
	public int link_flag;
	public string url;
}

public class DataRankingList_Response_Ranking_Player
{
	public int rank;
	public int user_id;
	public string name;
	public int score;
	public int change_id;
}
