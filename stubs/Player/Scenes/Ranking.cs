// Stand-in for the Unity scenes' contents: the scene-table entries for the Ranking screen.
using System.Reflection;
using Ranking;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	static partial class SceneTable
	{
		/// <summary>
		/// Ranking: the three lists (all, class, friends) are the snap's pages, with their tabs (TabAll,
		/// TabClass, TabFriend) and their rows inside their ScrollRect; dialogs open on CanvasBaseFront,
		/// the information detail at DialogType.CloseIcon (1).
		/// </summary>
		static void Ranking()
		{
			var front = Obj("CanvasBaseFront").transform;
			var ranking = Add<global::Ranking.Ranking>();
			Link(ranking, "DialogParent", front);
			var lists = (RankingList[])typeof(global::Ranking.Ranking).GetField("RankingList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ranking);
			string[] pages = { "RankingAll", "RankingClass", "RankingFriend" };
			for (int i = 0; i < pages.Length; i++)
			{
				var list = Add<RankingAll>("Ranking/Snap/Viewport/Content/" + pages[i]);
				Link(list, "DialogParent", front);
				var scroll = list.transform.Find("Scroll");
				((RectTransform)scroll).sizeDelta = new Vector2(640, 800);
				var rows = list.transform.Find("ScrollCtrl");
				rows.SetParent(scroll.Find("Viewport"), false);
				scroll.GetComponent<ScrollRect>().content = (RectTransform)rows;
				var template = rows.Find("ItemBase").gameObject;
				template.SetActive(false);
				template.AddComponent<RankingItem>();
				lists[i] = list;
				int tab = i;
				Add<Button>("Ranking/Tab" + pages[i].Substring(7)).onClick.AddListener(() => ranking.OnTabClick(tab));
			}
			Dialogs(null, typeof(Menu.InfoDetailDialog));
		}
	}
}
