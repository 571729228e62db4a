using System.Collections.Generic;

/// <summary>
/// 変身を管理する
/// </summary>
public class DataChange : DataCommon
{
	/// <summary>
	/// レスポンス
	/// </summary>
	public List<DataChange_Response> response;
}

/// <summary>
/// 変身マスタ
/// </summary>
public class DataChange_Response
{
	/// <summary>
	/// ID
	/// </summary>
	public int id;
	/// <summary>
	/// バージョン
	/// </summary>
	public double version;
	/// <summary>
	/// 名称
	/// </summary>
	public string name;
	/// <summary>
	/// 属性ID
	/// </summary>
	public int element_id;
	/// <summary>
	/// レアリティ
	/// </summary>
	public int rarity;
	/// <summary>
	/// スキルグループID
	/// </summary>
	public string mix_skill_group_id;

	/// <summary>
	/// Nested skill object of this change entry.
	/// </summary>
	public DataChange_Response_Skill skill;
	/// <summary>
	/// イラストのパス
	/// </summary>
	public string illust_path;
	/// <summary>
	/// アイコンのパス
	/// </summary>
	public string thumbnail_path;
	/// <summary>
	/// Main and sub type values kept as strings from the response.
	/// </summary>
	public string main_type;
	public string sub_type;
	/// <summary>
	/// 体力補正値
	/// </summary>
	public double rate_hp;
	/// <summary>
	/// 攻撃補正値
	/// </summary>
	public double rate_attack;
	/// <summary>
	/// 防御補正値
	/// </summary>
	public double rate_defense;
	/// <summary>
	/// 回復補正値
	/// </summary>
	public double rate_recovery;
	/// <summary>
	/// Three advantage slots, each paired by number with the rate string below.
	/// </summary>
	public int advantage_1;
	public int advantage_2;
	public int advantage_3;
	/// <summary>
	/// Rates are kept as strings, like the other rate fields in the responses.
	/// </summary>
	public string rate_advantage_1;
	public string rate_advantage_2;
	public string rate_advantage_3;
	/// <summary>
	/// 番号
	/// </summary>
	public int no;
}

/// <summary>
/// 変身スキル
/// </summary>
public class DataChange_Response_Skill
{
	/// <summary>
	/// スキルID
	/// </summary>
	public int id;
	/// <summary>
	/// スキルグループID
	/// </summary>
	public int skill_group_id;
	/// <summary>
	/// スキル名称
	/// </summary>
	public string name;
	/// <summary>
	/// テキスト
	/// </summary>
	public string text;
	/// <summary>
	/// スキル継続ターン
	/// </summary>
	public string turn;
    /// <summary>
    /// Skill effect parameters; rate fields are strings and count fields are ints, as they come
    /// from the response.
    /// </summary>
    public int up_count;
    public int effect_id;
    public string damage_value_rate;
    public int damage_value_number;
    public string recovery_value_rate;
    public int recovery_value_number;
    public string over_time;
    public int keep_turn;
    public string updown_place_1;
    public string updown_value_rate_1;
    public string updown_place_2;
    public string updown_value_rate_2;
    public string updown_place_3;
    public string updown_value_rate_3;
    public int base_coma;
    public int modify_coma;
    public string coma_value_rate;
    public int coma_value_number;
}
