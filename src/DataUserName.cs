/// <summary>
/// 名前変更の結果
/// </summary>
public class DataUserName : DataCommon
{
	public DataUserName_Response response;
}

public class DataUserName_Response
{
	/// <summary>
	/// The name as returned by the server after the change.
	/// </summary>
	public string name;
}
