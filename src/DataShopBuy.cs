/// <summary>
/// 購入の結果。共通の項目だけを読む
/// </summary>
public class DataShopBuy : DataCommon
{
}
