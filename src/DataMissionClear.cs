/// <summary>
/// ミッション達成の結果。共通の項目だけを読む
/// </summary>
public class DataMissionClear : DataCommon
{
}
