/// <summary>
/// ユーザー登録・引き継ぎの結果
/// </summary>
public class DataUserNew : DataCommon
{
	public DataUserNew_Response response;
}

public class DataUserNew_Response
{
	/// <summary>
	/// Both values are read from this single response object.
	/// </summary>
	public string app_id;
	public string name;
}
