using System.Collections.Generic;
using LitJson;

/// <summary>
/// 敵のデータ
/// </summary>
public class DataEnemy : DataCommon
{
	/// <summary>
	/// レスポンス
	/// </summary>
	public List<DataEnemy_Response> response;
}

/// <summary>
/// 敵のマスタ
/// </summary>
public class DataEnemy_Response
{
	/// <summary>
	/// ID
	/// </summary>
	public int id;
	/// <summary>
	/// 画像のパス
	/// </summary>
	public string path;
	/// <summary>
	/// 敵の名称
	/// </summary>
	public string name;
	/// <summary>
	/// 属性ID（レアリティ）
	/// </summary>
	public int element_id;
	/// <summary>
	/// 属性名
	/// </summary>
	public string element_name;
	/// <summary>
	/// HP
	/// </summary>
	public int hp;
	/// <summary>
	/// 攻撃値
	/// </summary>
	public int attack;
	/// <summary>
	/// 防御値
	/// </summary>
	public int defense;
	/// <summary>
	/// スキル
	/// </summary>
	public List<DataEnemy_Response_Skills> skills;
}

/// <summary>
/// 敵マスタのレスポンス内のスキル
/// </summary>
public class DataEnemy_Response_Skills
{
	/// <summary>
	/// スキルの名称
	/// </summary>
	public string name;
	/// <summary>
	/// スキルの効果ID
	/// </summary>
	public int effect_id;
	/// <summary>
	/// スキルのグループID
	/// </summary>
	public int group_id;
	/// <summary>
	/// スキル説明文
	/// </summary>
	public string description;
	/// <summary>
	/// 継続ダメージ/割合
	/// </summary>
	public string continuous_damage;
	/// <summary>
	/// 毒ダメージ/割合
	/// </summary>
	public string poison_damage;
	/// <summary>
	/// 回復量/割合
	/// </summary>
	public string recovery_value;
	/// <summary>
	/// 変身個数変更個数
	/// </summary>
	public int modify_count;
	/// <summary>
	/// シャッフルフラグ
	/// </summary>
	public int shuffle_flag;
	/// <summary>
	/// 封印フラグ
	/// </summary>
	public int seal_flag;
	/// <summary>
	/// 攻撃アップ/割合
	/// </summary>
	public string attack_up;
	/// <summary>
	/// 防御アップ/割合
	/// </summary>
	public string defense_up;
	/// <summary>
	/// 攻撃ダウン/割合
	/// </summary>
	public string attack_down;
	/// <summary>
	/// 防御ダウン/割合
	/// </summary>
	public string defense_down;
	/// <summary>
	/// 回復ダウン/割合
	/// </summary>
	public string recovery_down;
	/// <summary>
	/// 効果継続ターン
	/// </summary>
	public int keep_turn;
	/// <summary>
	/// スキル発動回数
	/// </summary>
	public int turn_count;
	/// <summary>
	/// ターン間隔
	/// </summary>
	public int turn_every;
	/// <summary>
	/// 残りのHP
	/// </summary>
	public string remaining_hp;
	/// <summary>
	/// 効果対象コマ数
	/// </summary>
	public int base_coma;
	/// <summary>
	/// コマ変更数
	/// </summary>
	public int modify_coma;
	/// <summary>
	/// コマ変更値
	/// </summary>
	public string coma_value;
	/// <summary>
	/// 継続ダメージ割合
	/// </summary>
	/// <value>The continuous damage rate.</value>
	public string continuous_damage_rate;
}
