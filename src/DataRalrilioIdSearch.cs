/// <summary>
/// 登録している会員ID
/// </summary>
public class DataRalrilioIdSearch : DataCommon
{
	public DataRalrilioIdSearch_Response response;
}

public class DataRalrilioIdSearch_Response
{
	/// <summary>
	/// DESで暗号化したID。未登録なら空
	/// </summary>
	public string ralrilio_id;
}
