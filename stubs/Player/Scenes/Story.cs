namespace Player
{
	static partial class SceneTable
	{
		static void Story() { Add<global::Story>(); }
	}
}
