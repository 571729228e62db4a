/*
 * Pairs DataCommon's members with a list of DataLotnormal10_Response results, so several results
 * come back together.
 */
using System.Collections.Generic;

public class DataLotNormal10 : DataCommon
{
	public List<DataLotnormal10_Response> response;
}
