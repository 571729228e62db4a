/// <summary>
/// エラーの内容
/// </summary>
public class DataError : DataCommon
{
	/// <summary>
	/// レスポンス
	/// </summary>
	public DataError_Response response;
}

/// <summary>
/// エラーの内容
/// </summary>
public class DataError_Response
{
	/// <summary>
	/// タイトル
	/// </summary>
	public string title;
	/// <summary>
	/// エラーメッセージ
	/// </summary>
	public string message;
	/// <summary>
	/// システムエラー
	/// </summary>
	public string system_error;
	/// <summary>
	/// システム エラータイトル
	/// </summary>
	public string system_title;
	/// <summary>
	/// リクエスト
	/// </summary>
	public DataError_Response_Request request;
}

/// <summary>
/// リクエスト詳細
/// </summary>
public class DataError_Response_Request
{
	/// <summary>
	/// メソッド名
	/// </summary>
	public string method_name;
	/// <summary>
	/// パス
	/// </summary>
	public string path;
}
