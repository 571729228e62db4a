/// <summary>
/// Pairs DataCommon's members with one DataGiftAll_Response, which holds the list of content
/// entries.
/// </summary>
public class DataGiftAll : DataCommon
{
	public DataGiftAll_Response response;
}
