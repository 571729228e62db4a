using System.Collections.Generic;

/// <summary>
/// ユーザー情報
/// </summary>
public class DataUser : DataCommon
{
	public DataUser_Response response;
}

/// <summary>
/// ユーザー情報の中身
/// </summary>
public class DataUser_Response
{
	public int rank;
	public int star;
	public int exp;
	public float current_level_exp;
	public int next_exp;
	public int user_change_id;
	public string comment;
	/// <summary>
	/// "toll" (有償) と "free" (無償) のジェム数
	/// </summary>
	public Dictionary<string, int> gem;
	public int total_ralrilio_point;
	public int hp;
	public int attack;
	public int defense;
	public int recovery;
	public string status_rank_hp;
	public string status_rank_attack;
	public string status_rank_defense;
	public string status_rank_recovery;
}
