using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Player
{
	static partial class SceneTable
	{
		/// <summary>The paged list (its slide sits on its scroll view; pages laid out side by side, one viewport wide) and the scrolled list.</summary>
		static void Change()
		{
			var pager = Add<global::Change.ChangePager>();
			Field(pager, "Slide", Add<HorizontalSlide>("ChangePager/Scroll"));
			var content = (RectTransform)Obj("ChangePager/Scroll").GetComponent<ScrollRect>().content;
			content.pivot = new Vector2(0, 1);
			content.gameObject.AddComponent<HorizontalLayoutGroup>();
			content.gameObject.AddComponent<ContentSizeFitter>();
			Add<global::Change.ChangeScroll>();
			Add<DialogError>();
		}

		static void ChangeTraining()
		{
			Add<global::Change.ChangeTraining>().Selected = Resources.Load<global::Change.SelectedChangeData>("Change/SelectedChangeData");
			Add<InputField>("InputField").textComponent = Add<Text>("InputField/TextHapperNum");
			Add<DialogRequest>();
			Add<DialogError>();
		}

		static void Field(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		}
	}
}
