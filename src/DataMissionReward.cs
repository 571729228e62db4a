/// <summary>
/// ミッション報酬受け取りの結果。共通の項目だけを読む
/// </summary>
public class DataMissionReward : DataCommon
{
}
