/// <summary>
/// Has the same four fields as DataInfo_Response but is a separate type used inside the login
/// response.
/// </summary>
public class DataLogin_Response_Information
{
	public int id;
	public string title;
	public int category_id;
	public string start_at;
}
