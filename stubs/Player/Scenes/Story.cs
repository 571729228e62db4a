// Stand-in for the Unity scenes' contents: the scene-table entries for the opening story.
namespace Player
{
	static partial class SceneTable
	{
		static void Story() { Add<global::Story>(); }
	}
}
