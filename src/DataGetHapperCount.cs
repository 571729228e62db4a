/// <summary>
/// Pairs DataCommon's members with its own nested response, which also carries a single happer
/// count.
/// </summary>
public class DataGetHapperCount : DataCommon
{
	public DataGetHapperCount.DataGetHapperCount_Response response;

	public class DataGetHapperCount_Response
	{
		public int happer;
	}
}
