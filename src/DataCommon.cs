/// <summary>
/// 他のクラスに共通の変数を管理する基底クラス
/// </summary>
public class DataCommon 
{
	/// <summary>
	/// Shared response fields. UpdateVersionCheck reads the Android app versions and the three
	/// master data versions from them.
	/// </summary>
	public string status;
	public string app_version;
	public string android_version;
	public string ios_version;
	public string android_support_version;
	public string ios_support_version;
	public string change_version;
	public string enemy_version;
	public string quest_version;
	public int happer;
	public int gem;
	public string date;
	public int gift;
	public int friend_gift;
}
