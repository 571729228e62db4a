/// <summary>
/// 装備変更の結果。共通の項目だけを読む
/// </summary>
public class DataUserChangeUser : DataCommon
{
}
