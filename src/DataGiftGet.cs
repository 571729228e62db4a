/// <summary>
/// Pairs DataCommon's members with one DataGiftGet_Response carrying id, message, dialog flag and
/// contents.
/// </summary>
public class DataGiftGet : DataCommon
{
	public DataGiftGet_Response response;
}
