/// <summary>
/// Pairs DataCommon's members with one response holding rank, unread gift count and stamina values.
/// </summary>
public class DataHome : DataCommon
{
	public DataHome_Response response;
}
