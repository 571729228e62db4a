/// <summary>
/// One gift item in the login response, given as a type, a count and change_id.
/// </summary>
public class DataLogin_Response_Gifts
{
	public int type;
	public int count;
	public int change_id;
}
