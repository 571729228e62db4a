/*
 * Pairs DataCommon's members with a response that is a list of DataGift_Response entries.
 */
using System.Collections.Generic;

public class DataGift : DataCommon
{
	public List<DataGift_Response> response;
}
