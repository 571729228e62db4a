/// <summary>
/// スライドで出入りする UI のアニメーターのパラメータ名
/// </summary>
public static class SlideUi
{
	public const string IS_APPEARING = "IsAppearing";
}
