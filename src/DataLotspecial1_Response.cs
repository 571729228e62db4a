/// <summary>
/// One special single lot result: change_id, user_change_id, skill level as text and a happer
/// value.
/// </summary>
public class DataLotspecial1_Response
{
	public int change_id;
	public int user_change_id;
	public string skill_lv;
	public int happer;
}
