/// <summary>
/// Pairs DataCommon's members with one DataInfoDetail_Response holding a single information item's
/// details.
/// </summary>
public class DataInfoDetail : DataCommon
{
	public DataInfoDetail_Response response;
}
