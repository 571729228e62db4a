/// <summary>
/// Rank, unread gift count, current and maximum stamina, and two recovery time values, all as ints.
/// </summary>
public class DataHome_Response
{
	public int rank;
	public int gift_unread;
	public int stamina;
	public int stamina_max;
	public int recovery_time;
	public int recovery_finish_time;
}
