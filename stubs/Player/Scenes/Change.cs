using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Player
{
	static partial class SceneTable
	{
		/// <summary>
		/// Change: the paged list, its slide on its scroll view with the pages laid side by side (each
		/// one viewport wide), and the scrolled list.
		/// </summary>
		static void Change()
		{
			SystemObjects();
			NavigationAndStatus();
			Link(Add<global::Change.ChangePager>(), "Slide", Add<HorizontalSlide>("ChangePager/Scroll"));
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
