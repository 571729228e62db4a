/*
 * Pairs DataCommon's members with a response that is a list of DataInfo_Response entries.
 */
using System.Collections.Generic;

public class DataInfo : DataCommon
{
	public List<DataInfo_Response> response;
}
