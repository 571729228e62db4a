/// <summary>
/// One normal 10 lot result; it has the same four fields as the other three lot result types.
/// </summary>
public class DataLotnormal10_Response
{
	public int change_id;
	public int user_change_id;
	public string skill_lv;
	public int happer;
}
