/// <summary>
/// Pairs DataCommon's members with a nested response carrying current and maximum stamina plus two
/// recovery time values.
/// </summary>
public class DataGemRecovery : DataCommon
{
	public DataGemRecovery.DataGemRecovery_Response response;

	public class DataGemRecovery_Response
	{
		public int stamina_max;
		public int stamina;
		public int recovery_finish_time;
		public int recovery_time;
	}
}
