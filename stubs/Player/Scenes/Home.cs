// Stand-in for the Unity scenes' contents: the scene-table entries for the Home screens (Home, HomeWork, HomePresent).
using System.Reflection;
using Home;
using Menu;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	static partial class SceneTable
	{
		/// <summary>
		/// Home: the badges hold their counts, the quest chooser PanelQc its buttons with the New marks
		/// off, the ralrilio panel its register and release forms; notices are dialogs 0 and 1.
		/// </summary>
		static void Home()
		{
			SystemObjects();
			NavigationAndStatus();
			var home = Add<global::Home.Home>();
			home.HomeInfo = Resources.Load<HomeInformation>("Home/HomeInformation");
			Into("Home/AllGiftCount", "Home/PresentBadge");
			Into("Home/MissionCount", "Home/BtnMission/MissionBadge");
			foreach (var b in new[] { "ButtonQcEvent", "ButtonQcNormal", "ButtonQcRanking" }) Add<Image>("CanvasBase/PanelQc/" + b + "/New").enabled = false;
			Obj("CanvasBase/PanelQc/ButtonQcClose");
			Add<HomeLoginBonus>("CanvasBaseFront/HomeLoginBonus");
			const string info = "CanvasBaseFront/HomeRalrilioInfo/";
			Add<HomeRalrilioInfo>(info.TrimEnd('/'));
			Hidden(info + "ImgHelp");
			foreach (var c in new[] { "InputRalrilioId", "BtnRegist" }) Into(info + c, info + "RegistPanel");
			foreach (var c in new[] { "TxtRalrilioId", "BtnCancel" }) Into(info + c, info + "CancelPanel");
			Dialogs(typeof(InfoDialog), typeof(InfoDetailDialog));
		}

		/// <summary>HomeWork: its dialogs open on CanvasBaseFront; the list view holds nine rows.</summary>
		static void HomeWork()
		{
			SystemObjects();
			NavigationAndStatus();
			Link(Add<global::Home.HomeWork>(), "DialogParent", Obj("CanvasBaseFront").transform);
			((RectTransform)Obj("HomeWork/ScrollController").transform).sizeDelta = new Vector2(640, 800);
		}

		/// <summary>HomePresent: the row template knows the screen and CanvasBaseFront; the list view holds nine rows.</summary>
		static void HomePresent()
		{
			SystemObjects();
			NavigationAndStatus();
			var present = Add<Present>();
			((RectTransform)Obj("Present/ScrollController").transform).sizeDelta = new Vector2(640, 800);
			var row = Hidden("Present/ScrollController/ItemBase").AddComponent<PresentItem>();
			Link(row, "Present", present);
			Link(row, "DialogParent", Obj("CanvasBaseFront").transform);
			Add<PresentDialogRalrilio>("CanvasBaseFront/PresentDialogRalrilio");
		}

		/// <summary>Moves the object at path under the object at parent (made when missing).</summary>
		static void Into(string path, string parent)
		{
			Obj(path).transform.SetParent(Obj(parent).transform, false);
		}

		/// <summary>Points a serialized field at a scene object, dropping the blank child made for it.</summary>
		static void Link(Component c, string field, Object value)
		{
			var f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			var blank = f.GetValue(c) as Component;
			if (blank != null && blank.transform.parent == c.transform) Object.DestroyImmediate(blank.gameObject);
			f.SetValue(c, value);
		}
	}
}
