/// <summary>
/// Response wrapper whose payload carries a happer count and a name.
/// </summary>
public class DataFriendGiftGet : DataCommon
{
	/// <summary>
	/// レスポンス
	/// </summary>
	public DataFriendGiftGet_Response response;


}

public class DataFriendGiftGet_Response{
	public int happer;
	public string name;
}
