/*
 * Deserialization shape of the owned-henshin list: one entry per owned copy, with its level,
 * skill, growth progress and stats, and its rates and ranks as strings.
 */
using System.Collections.Generic;

/// <summary>
/// 所持している変身
/// </summary>
public class DataUserChange : DataCommon
{
	public List<DataUserchange_Response> response;
}

/// <summary>
/// 所持している変身1体
/// </summary>
public class DataUserchange_Response
{
	/// <summary>
	/// ユーザー変身ID
	/// </summary>
	public int id;
	/// <summary>
	/// 変身マスタのID
	/// </summary>
	public int change_id;
	public int change_lv_id;
	public string change_lv;
	public string change_skill_lv;
	public int skill_turn;
	public float current_level_happer;
	public int next_lv_happer;
	public int hp;
	public int attack;
	public int defense;
	public int recovery;
	/// <summary>
	/// Rates arrive as strings, unlike the integer stats above, so any numeric use must parse them.
	/// </summary>
	public string rate_hp;
	public string rate_attack;
	public string rate_defense;
	public string rate_recovery;
	public string status_rank_hp;
	public string status_rank_attack;
	public string status_rank_defense;
	public string status_rank_recovery;
}
