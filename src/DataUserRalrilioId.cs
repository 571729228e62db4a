/// <summary>
/// 会員IDの登録・解除の結果。共通の項目だけを読む
/// </summary>
public class DataUserRalrilioId : DataCommon
{
}
