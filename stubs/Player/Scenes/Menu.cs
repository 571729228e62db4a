// Stand-in for the Unity scenes' contents: the scene-table entries for the Menu screen, its sub-screens and the tutorial prefab.
using Menu;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Player
{
	static partial class SceneTable
	{
		/// <summary>
		/// Menu: one button per sub-screen scene and per dialog (the DialogController in MenuDialogEnum
		/// order), and share and review.
		/// </summary>
		static void Menu()
		{
			SystemObjects();
			NavigationAndStatus();
			var menu = Add<global::Menu.Menu>();
			foreach (var scene in new[] { "MenuOption", "MenuRalrilioPointHistory", "MenuStory", "MenuTutorial" })
				Add<Button>("Menu/Btn" + scene.Substring(4)).onClick.AddListener(() => menu.OnScene(scene));
			foreach (var dialog in new[] { MenuDialogEnum.INFO, MenuDialogEnum.TERM, MenuDialogEnum.COMMERCIAL, MenuDialogEnum.EDIT_NAME, MenuDialogEnum.GEM_INFO, MenuDialogEnum.RALRILIO_SETTING })
				Add<Button>("Menu/Btn" + dialog).onClick.AddListener(() => menu.OnDialog((int)dialog));
			Add<Button>("Menu/BtnShareDialog").onClick.AddListener(menu.OnShare);
			Add<Button>("Menu/BtnReviewDialog").onClick.AddListener(menu.OnReview);
			Dialogs(typeof(InfoDialog), typeof(InfoDetailDialog), typeof(TermDialog), typeof(CommercialDialog),
				typeof(EditNameDialog), typeof(GemInfoDialog), typeof(RalrilioSettingDialog), typeof(RalrilioIdReleaseDialog));
		}

		static void MenuOption()
		{
			SystemObjects();
			NavigationAndStatus();
			Add<MenuOption>();
		}

		/// <summary>The back button sits in the title bar; the row template's TextPt holds the points' format.</summary>
		static void MenuRalrilioPointHistory()
		{
			SystemObjects();
			NavigationAndStatus();
			Obj("PanelBackWithTitle/ButtonBack");
			var row = Resources.Load<GameObject>("Player/Prefabs/PointRow");
			row.transform.Find("TextPt").GetComponent<Text>().text = "{0}pt";
			Add<MenuRalrilioPointHistory>().content = row;
		}

		static void MenuStory()
		{
			SystemObjects();
			NavigationAndStatus();
			Add<MenuStory>();
		}

		static void MenuTutorial()
		{
			SystemObjects();
			NavigationAndStatus();
			Add<MenuTutorial>();
		}
	}

	static partial class PrefabTable
	{
		/// <summary>The tutorial overlay (tagged Tutorial): one overlay per TutorialType after NONE, the puzzle one with its five pages.</summary>
		static readonly bool tutorial = Register("Common/Tutorial", asset =>
		{
			var go = (GameObject)asset;
			go.tag = "Tutorial";
			var overlays = go.GetComponent<Tutorial>().tutorials;
			var common = Resources.Load<GameObject>("Player/Prefabs/TutorialCommon");
			common.GetComponent<TutorialCommon>();
			var puzzle = Resources.Load<GameObject>("Player/Prefabs/TutorialPuzzle");
			puzzle.GetComponent<TutorialPuzzle>();
			var pages = puzzle.transform.Find("Board/ScrollView").GetComponent<HorizontalScrollSnap>().GetComponent<ScrollRect>().content;
			for (int i = 1; i <= 5; i++) pages.Find("Page" + i);
			for (int i = 0; i < overlays.Length; i++) overlays[i] = i + 1 == (int)Tutorial.TutorialType.TUTORIAL_PUZZLE ? puzzle : common;
		});
	}
}
