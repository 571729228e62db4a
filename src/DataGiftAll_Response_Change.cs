/// <summary>
/// One content entry: type, count, change_id, user_change_id, and the skill level kept as text.
/// </summary>
public class DataGiftAll_Response_Change
{
	public int type;
	public int count;
	public int change_id;
	public int user_change_id;
	public string change_skill_lv;
}
