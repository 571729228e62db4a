/// <summary>
/// Response of the change training request.
/// </summary>
public class DataChangeTraining: DataCommon
{
	/// <summary>
	/// レスポンス
	/// </summary>
	public DataChangeTraining_Response response;
}


/// <summary>
/// Progress counts for the change level being trained.
/// </summary>
public class DataChangeTraining_Response
{
	/// <summary>
	/// へんしん レベル
	/// </summary>
	public string change_lv;
	/// <summary>
	/// ユーザへんしん レベル
	/// </summary>
	public int change_lv_id;
	/// <summary>
	/// 次レベルトレーニングに必要本数
	/// </summary>
	public int next_level_happer;
	/// <summary>
	/// 現在レベルトレーニング済み本数
	/// </summary>
	public int current_level_happer;
}
