/*
 * Pairs DataCommon's members with a response that is a list of DataLot_Response entries.
 */
using System.Collections.Generic;

public class DataLot : DataCommon
{
	public List<DataLot_Response> response;
}
