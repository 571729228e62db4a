/// <summary>
/// Pairs DataCommon's members with one DataLotspecial1_Response result; note the lowercase s in the
/// response type name.
/// </summary>
public class DataLotSpecial1 : DataCommon
{
	public DataLotspecial1_Response response;
}
