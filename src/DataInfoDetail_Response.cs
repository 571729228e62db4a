/// <summary>
/// Information detail: title, message, image path, start time as text, a link flag and a url.
/// </summary>
public class DataInfoDetail_Response
{
	public string title;
	public string message;
	public string image_path;
	public string start_at;
	public int link_flag;
	public string url;
}
