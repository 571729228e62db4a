using System.Collections.Generic;

/// <summary>
/// クエストマスタ
/// </summary>
public class DataQuest : DataCommon
{
	public List<DataQuest_Response> response;
}

/// <summary>
/// チャプター
/// </summary>
public class DataQuest_Response
{
	public int id;
	public string name;
	/// <summary>
	/// QuestType の値
	/// </summary>
	public int quest_group_type;
	public string start_at_text;
	public string end_at_text;
	public List<DataQuest_Response_Bonus_time> bonus_time;
	public List<DataQuest_Response_Quests> quests;
}

/// <summary>
/// ボーナスの時間帯
/// </summary>
public class DataQuest_Response_Bonus_time
{
	public int type;
	public int day;
	public string description;
}

/// <summary>
/// ステージ
/// </summary>
public class DataQuest_Response_Quests
{
	public int id;
	public string name;
	public int use_stamina;
	public string background_path;
	/// <summary>
	/// 初期配置と落ちてくるブロックの割合
	/// </summary>
	public DataQuest_Response_Quests_Blocks placement;
	public DataQuest_Response_Quests_Blocks drop;
	public List<DataQuest_Response_Quests_Battles> battles;
}

/// <summary>
/// 属性ごとのブロックの数
/// </summary>
public class DataQuest_Response_Quests_Blocks
{
	public int fire;
	public int water;
	public int tree;
	public int light;
	public int dark;
	public int recovery;
}

/// <summary>
/// バトルの敵
/// </summary>
public class DataQuest_Response_Quests_Battles
{
	public int enemy_id;
}
