/// <summary>
/// Pairs DataCommon's members with a nested response that carries a single happer count.
/// </summary>
public class DataGemHapper : DataCommon
{
	public DataGemHapper.DataGemHapper_Response response;

	public class DataGemHapper_Response
	{
		public int happer;
	}
}
