// Stand-in for the Unity scenes' contents: the scene-table entries for the Event screen.
using System.Linq;
using System.Reflection;
using Event;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Player
{
	static partial class SceneTable
	{
		/// <summary>
		/// Quest with its chapter and stage lists as the two pages of the snap, one EventParam and the
		/// dialog parent CanvasBaseFront shared by all three; row templates held switched off.
		/// </summary>
		static void Event()
		{
			object Get(object o, string f) { return o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }
			void Set(object o, string f, object v) { o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, v); }

			SystemObjects();
			var front = Obj("CanvasBaseFront").transform;
			Add<Shop.ShopGemBuy>("CanvasBaseFront/ShopGemBuy");
			Dialogs(typeof(StaminaAlertDialog), typeof(StaminaAlertGemBuyDialog))
				.Dialogs[0].transform.Find("HaveCount").GetComponent<Text>().text = "{0}";

			var quest = Add<Quest>();
			Set(quest, "PuzzleData", Resources.Load<PuzzlePreData>("Puzzle/Data/PuzzlePreData"));
			Set(quest, "DialogParent", front);
			var pages = ((HorizontalScrollSnap)Get(quest, "Snap")).GetComponent<ScrollRect>().content;
			foreach (var field in new[] { "Chapter", "Stage" })
			{
				var list = (Component)Get(quest, field);
				list.transform.SetParent(pages, false);
				list.gameObject.AddComponent<ScrollRect>();
				((RectTransform)list.transform).sizeDelta = new Vector2(640, 800);
				Set(list, "DialogParent", front);
			}
			Set(Get(quest, "Chapter"), "Param", Get(quest, "Param"));

			Hidden("Quest/Snap/Viewport/Content/Chapter/ChapterCtrl/ItemBase").AddComponent<ChapterItem>();
			var stage = Hidden("Quest/Snap/Viewport/Content/Stage/StageCtrl/ItemBase").AddComponent<StageItem>();
			Set(stage, "StarSprites", new[] { new Sprite { name = "StarOff" }, new Sprite { name = "StarOn" } });
			Set(stage, "Stars", new[] { "Star1", "Star2", "Star3" }.Select(s => stage.transform.Find(s).GetComponent<Image>()).ToArray());
		}
	}

	static partial class PrefabTable
	{
		/// <summary>The favourite dialog holds five favourite slots (ChangeScroll's FAVORITE_MAX).</summary>
		static readonly bool favorite = Register("Event/FavoriteDialog", asset =>
		{
			var dialog = ((GameObject)asset).GetComponent<FavoriteDialog>();
			typeof(FavoriteDialog).GetField("FavoriteChanges", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog,
				new[] { 1, 2, 3, 4, 5 }.Select(i => dialog.transform.Find("Favorite" + i)).ToArray());
		});
	}
}
