using System.Collections.Generic;

public class DataLogin_Response
{
	public string app_id;
	/// <summary>
	/// Only 2, 3 and 4 get their own title in GetRalrilioClass; every other value shares the
	/// default one.
	/// </summary>
	public int ralrilio_class;
	public string ralrilio_class_path;
	public string lot_banner_path;
    public string name;
	/// <summary>
	/// Same type, count and change_id shape as the battle rewards, but a separate class.
	/// </summary>
	public List<DataLogin_Response_Gifts> gifts;
	/// <summary>
	/// Same fields as DataInfo_Response, but a separate class.
	/// </summary>
	public List<DataLogin_Response_Information> information;
	public int stamina;
	public int stamina_max;
	public int recovery_time;
	public int recovery_finish_time;
}
