// Stand-in for the Unity scenes' contents: the scene-table entries for the Title screen.
using UnityEngine.UI;

namespace Player
{
	static partial class SceneTable
	{
		static void Title()
		{
			SystemObjects();
			Add<global::Title.Title>("Title");
			Add<global::Title.Agree>("Agree");
			Add<global::Title.CacheClear>("CanvasBaseFront/CacheClear");
			Add<global::Title.AgreeDialogYes>("CanvasBaseFront/PanelYes");
			Add<global::Title.AgreeDialogNo>("CanvasBaseFront/PanelNo");
			// The name panel's field shows what is typed in TextName, which its OK button reads.
			Add<InputField>("CanvasBaseFront/PanelYes/Panel/InputField").textComponent = Add<Text>("CanvasBaseFront/PanelYes/Panel/InputField/TextName");
		}
	}
}
