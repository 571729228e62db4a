/*
 * Opens the ranking scene on a canned response and reads back what it builds. Open writes the all,
 * class and friend rankings into DataManager before it loads the scene. The helpers then find
 * rows, texts, scroll positions and buttons under the active list. Rows is sorted by height on
 * screen, so each list reads from the top down.
 */
using System.IO;
using System.Linq;
using Ranking;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Game.Tests
{
	public class RankingTests : GameTest
	{
		/// <summary>The change masters are loaded, as Title leaves them.</summary>
		public RankingTests()
		{
			DataManager.Init();
			foreach (var api in new[] { Api.API.CHANGE_GET_LIST, Api.API.CHANGE_HAVE_LIST })
				DataManager.LoadJsonToData(api, File.ReadAllText(Path.Combine(Server.GameServer.DefaultResponses, Api.GetApiName(api).Trim('/') + ".json")));
		}

		/// <summary>
		/// The score is built as text: 1000 minus the rank, then three zeros, so rank 2 gives
		/// 998000, which is shown as "998,000".
		/// </summary>
		static string Player(int rank, int id) { return "{\"rank\":" + rank + ",\"user_id\":" + id + ",\"name\":\"p" + id + "\",\"score\":" + (1000 - rank) + "000,\"change_id\":1}"; }
		static string Group(string info, string mine, params string[] players)
		{
			return "{\"information\":" + info + ",\"mine\":" + mine + ",\"ranking\":[" + string.Join(",", players) + "]}";
		}
		/// <summary>The player (user 7) is 2nd of all, 5th of the class (absent from its list) and not yet ranked among friends.</summary>
		static void Open(int remaind = 93784, string info = "null", string classInfo = "null")
		{
			// The default remaind of 93784 seconds is 1 day, 2 hours, 3 minutes and 4 seconds,
			// which is shown as "1日 02:03".
			DataManager.LoadJsonToData(Api.API.RANKING, "{\"status\":\"success\",\"response\":{\"remaind\":" + remaind
				+ ",\"all\":" + Group(info, Player(2, 7), Player(1, 1), Player(2, 7), Player(3, 3))
				+ ",\"ralrilio_class\":" + Group(classInfo, Player(5, 7), Player(1, 1))
				+ ",\"friend\":" + Group("null", "null", Player(1, 1)) + "}}");
			Load("Ranking");
			Host.Seconds(1f);
		}
		static RankingItem[] Rows(string list)
		{
			// Sorting by anchored y, highest first, gives the rows in screen order from the top.
			return Active(list).GetComponentsInChildren<RankingItem>().OrderByDescending(r => ((RectTransform)r.transform).anchoredPosition.y).ToArray();
		}
		static string Shown(RankingItem row, string text) { return row.transform.Find(text).GetComponent<Text>().text; }
		/// <summary>
		/// In a ScrollRect, 1 is the top of the content and 0 is the bottom.
		/// </summary>
		static float Position(string list) { return Active(list).transform.Find("Scroll").GetComponent<ScrollRect>().verticalNormalizedPosition; }
		static Button Confirm(string list) { return Active(list).transform.Find("BtnConfirm").GetComponent<Button>(); }

		[Fact]
		public void ListsShowTimeLeftAndPlayersAddingAndScrollingToTheOwnRowAndEndWhenEmpty()
		{
			Open();
			Assert.Equal("1日 02:03", TextOf("TextTime"));
			var all = Rows("RankingAll");
			Assert.Equal(new[] { "1位", "2位", "3位" }, all.Select(r => Shown(r, "Rank")));
			Assert.Equal(new[] { "p1", "p7", "p3" }, all.Select(r => Shown(r, "Name")));
			Assert.Equal("998,000", Shown(all[1], "Score"));
			Assert.Equal(new[] { false, true, false }, all.Select(r => r.transform.Find("Mine").gameObject.activeSelf));
			// The class list in the response holds only p1, so the own row is added after it and
			// carries its real rank of 5.
			Assert.Equal(new[] { "p1", "p7" }, Rows("RankingClass").Select(r => Shown(r, "Name")));
			Assert.Equal("5位", Shown(Rows("RankingClass")[1], "Rank"));
			Assert.Equal(new[] { "p1" }, Rows("RankingFriend").Select(r => Shown(r, "Name")));
			// The class list, whose own row comes last, ends scrolled to the bottom; the friend
			// list has no own row and stays at the top.
			Assert.Equal((1f, 0f, 1f), (Position("RankingAll"), Position("RankingClass"), Position("RankingFriend")));

			// With no time remaining, the timer is blank and the ended message shows in place of
			// any rows.
			Open(remaind: 0);
			Assert.Equal(("", "終了"), (TextOf("TextTime"), TextOf("TextUpTime")));
			Assert.Equal("次のランキングじゅぎょうが開催されるまでお待ち下さい", TextOf("Msg"));
			Assert.Empty(Rows("RankingAll"));
		}

		[Fact]
		public void TabsStepTheSnapToTheirPage()
		{
			Open();
			var snap = Object.FindObjectOfType<HorizontalScrollSnap>();
			Tap("TabFriend");
			Assert.Equal(2, snap.CurrentScreen());
			Tap("TabAll");
			Assert.Equal(0, snap.CurrentScreen());
		}

		[Fact]
		public void ConfirmOpensTheInformationDetailWhenTheGroupHasOne()
		{
			// Only the all group gets this information; the class group keeps null, so its confirm
			// button stays disabled.
			Open(info: "{\"title\":\"T\",\"message\":\"M\",\"image_path\":\"info/r.png\",\"link_flag\":1,\"url\":\"http://127.0.0.1/r\"}");
			Assert.False(Confirm("RankingClass").interactable);
			Confirm("RankingAll").onClick.Invoke();
			Assert.True(Until(() => Active("Description") != null));
			Assert.Equal(("T", "M"), (TextOf("InfoTitle"), TextOf("Description")));
			Assert.True(Until(() => Paths.Contains("/info/r.png")));
			Tap("Button");
			// Because link_flag is 1, the detail's button opens the url, which becomes the last
			// request recorded by Application.
			Assert.Equal("OpenURL http://127.0.0.1/r", Application.requests.Last());
			Tap("BtnClose");
			Assert.Null(Active("InfoDetailDialog(Clone)"));
		}

		[Fact]
		public void BackLoadsEvent()
		{
			Open();
			Tap("Back");
			Assert.True(Until(() => Scene == "Event"));
		}
	}
}
