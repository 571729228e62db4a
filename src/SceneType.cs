/// <summary>
/// シーン名
/// </summary>
public static class SceneType
{
	public const string Menu = "Menu";
	public const string PuzzleResult = "PuzzleResult";
}
