// Stand-in for the Unity scenes' contents: the scene-table entries for the Change screens (Change, ChangeTraining).
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Player
{
	static partial class SceneTable
	{
		/// <summary>
		/// Change: the paged list, its slide on its scroll view (turned by the list's page buttons and
		/// showing the page in its TxtPage) with the pages laid side by side, each one viewport wide;
		/// and the scrolled list.
		/// </summary>
		static void Change()
		{
			SystemObjects();
			NavigationAndStatus();
			var pager = Add<global::Change.ChangePager>();
			var slide = Add<HorizontalSlide>("ChangePager/Scroll");
			Link(pager, "Slide", slide);
			Link(slide, "Next", Obj("ChangePager/BtnNext").GetComponent<Button>());
			Link(slide, "Prev", Obj("ChangePager/BtnPrev").GetComponent<Button>());
			Link(slide, "Page", Obj("ChangePager/TxtPage").GetComponent<Text>());
			var content = (RectTransform)Obj("ChangePager/Scroll").GetComponent<ScrollRect>().content;
			content.pivot = new Vector2(0, 1);
			content.gameObject.AddComponent<HorizontalLayoutGroup>();
			content.gameObject.AddComponent<ContentSizeFitter>();
			Add<global::Change.ChangeScroll>();
		}

		/// <summary>
		/// ChangeTraining: the choice the list left in SelectedChangeData; the happer field (showing
		/// what is typed in TextHapperNum) and the training buttons on PanelSet, the OK button on PanelUp.
		/// </summary>
		static void ChangeTraining()
		{
			SystemObjects();
			Add<InputField>("PanelSet/InputField").textComponent = Add<Text>("PanelSet/InputField/TextHapperNum");
			Obj("PanelSet/ButtonTraining");
			Obj("PanelSet/ButtonNextLevel");
			Obj("PanelUp/ButtonOk");
			// Last, so that its Awake hides PanelUp after the panels are switched on.
			Add<global::Change.ChangeTraining>().Selected = Resources.Load<global::Change.SelectedChangeData>("Change/SelectedChangeData");
		}
	}
}
