using System.Collections.Generic;

/// <summary>
/// ショップの商品一覧
/// </summary>
public class DataShop : DataCommon
{
	public List<DataShop_Response> response;
}

/// <summary>
/// 商品
/// </summary>
public class DataShop_Response
{
	public int id;
	public string product_id;
	public string name;
	public int number;
	public int extra;
	public int price;
	/// <summary>
	/// 無ければ null
	/// </summary>
	public DataShop_Response_Bonus bonus;
}

public class DataShop_Response_Bonus
{
	public string shop_text;
	public string message;
}
