/// <summary>
/// One information list entry: id, title, category id and start time kept as text.
/// </summary>
public class DataInfo_Response
{
	public int id;
	public string title;
	public int category_id;
	public string start_at;
}
