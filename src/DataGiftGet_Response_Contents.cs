/// <summary>
/// A single content item, made of only a type and a count.
/// </summary>
public class DataGiftGet_Response_Contents
{
	public int type;
	public int count;
}
