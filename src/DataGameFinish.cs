using System.Collections.Generic;

/// <summary>
/// ゲームのフィニッシュを管理するクラス
/// </summary>
public class DataGameFinish : DataCommon
{
	/// <summary>
	/// レスポンス
	/// </summary>
	public DataGamefinish_Response response;
}

/// <summary>
/// クエストのフィニッシュする時のデータ
/// </summary>
public class DataGamefinish_Response
{
	/// <summary>
	/// スタミナ
	/// </summary>
	public int stamina;
	/// <summary>
	/// スタミナ最大値
	/// </summary>
	public int stamina_max;
	/// <summary>
	/// スタミナ全回復する時刻
	/// </summary>
	public int recovery_finish_time;
	/// <summary>
	/// スタミナ回復に必要な時間
	/// </summary>
	public int recovery_time;
	/// <summary>
	/// スコアの名前
	/// </summary>
	public string score_name;
	/// <summary>
	/// 獲得経験地
	/// </summary>
	public int exp;
	/// <summary>
	/// 獲得トレーニング本数
	/// </summary>
	public int happer;
	/// <summary>
	/// ユーザーランク
	/// </summary>
	public int rank;
	/// <summary>
	/// バトルの報酬
	/// </summary>
	public List<DataGamefinish_Response_Reward> battle_rewards;
	/// <summary>
	/// 初回クリア報酬
	/// </summary>
	public List<DataGamefinish_Response_Reward> first_clear_rewards;
	/// <summary>
	/// スコア 変化量に対しての最終ステータス HP/AT/DE/RE
	/// </summary>
	public Dictionary<string, int> new_status;
	/// <summary>
	/// ランキング情報
	/// </summary>
	public Dictionary<string,object> ranking;
}

/// <summary>
/// 報酬の内容
/// </summary>
public class DataGamefinish_Response_Reward{
	/// <summary>
	/// 報酬の種類
	/// </summary>
	public int type;
	/// <summary>
	/// 報酬の個数
	/// </summary>
	public int count;
	/// <summary>
	/// 変身した時のID
	/// </summary>
	public int change_id;
	/// <summary>
	/// ユーザー変身ID
	/// </summary>
	public int user_change_id;
    /// <summary>
    /// 変身スキル レベル率
    /// </summary>
    public string change_skill_lv;
    /// <summary>
    /// トレーニング数
    /// </summary>
    public int happer;
}
