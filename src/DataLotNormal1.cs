/// <summary>
/// Pairs DataCommon's members with one result; its response type's name spells Lotnormal with a
/// lowercase n.
/// </summary>
public class DataLotNormal1 : DataCommon
{
	public DataLotnormal1_Response response;
}
