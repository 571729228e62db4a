/// <summary>
/// One lot entry: lot type, banner path, a free value, description text and a use count.
/// </summary>
public class DataLot_Response
{
	public int lot_type;
	public string lot_banner_path;
	public int free;
	public string description;
	public int use_count;
}
