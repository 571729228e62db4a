using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mission list response: in-progress and cleared missions, besides the common status and counter
/// fields.
/// </summary>
public class DataMission : DataCommon {
	public DataMission_Response response;

	public class DataMission_Response
	{
		public List<DataMission_Response_Rogress> progress;  //進行中
		public List<DataMission_Response_Clear> cleared;  //達成済み
	}

	/// <summary>
	/// Progress is count toward clear_count; end_at is kept as the server's string.
	/// </summary>
	public class DataMission_Response_Rogress
	{
		public int id;
		public string detail;
		public string reward;
		public int clear_count;
		public int count;
		public string url;
		public string end_at;
	}

	public class DataMission_Response_Clear
	{
		public int id;
		public string detail;
		public string reward;
		public int clear_count;
	}
}
