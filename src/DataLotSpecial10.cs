/*
 * Pairs DataCommon's members with a list of DataLotspecial10_Response results, so several results
 * come back together.
 */
using System.Collections.Generic;

public class DataLotSpecial10 : DataCommon
{
	public List<DataLotspecial10_Response> response;
}
