/*
 * Deserialization shape of the point history: a list of date strings, each with its point amount.
 */
using System.Collections.Generic;

/// <summary>
/// ポイント履歴
/// </summary>
public class DataUserPointLogApply : DataCommon
{
	public List<DataUserPointLogApply_Response> response;
}

public class DataUserPointLogApply_Response
{
	public string date;
	public int point;
}
