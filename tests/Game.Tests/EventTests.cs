using System;
using System.Linq;
using Event;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Game.Tests
{
	public class EventTests : GameTest
	{
		/// <summary>
		/// Formats the current time plus a fractional number of days as "yyyy/MM/dd HH:mm". A
		/// negative value gives a past time, so Date(-1) is this time yesterday; the format drops
		/// seconds.
		/// </summary>
		static string Date(double days) { return DateTime.Now.AddDays(days).ToString("yyyy/MM/dd HH:mm"); }
		static string Chapter(int id, int type, double start, string end, string bonus, string stages)
		{
			// start goes through Date, but end is inserted as literal text, so an empty end gives
			// an empty end_at_text. bonus and stages are spliced raw into JSON arrays, so callers
			// pass comma-joined objects or "".
			return "{\"id\":" + id + ",\"name\":\"c" + id + "\",\"quest_group_type\":" + type + ",\"start_at_text\":\"" + Date(start)
				+ "\",\"end_at_text\":\"" + end + "\",\"bonus_time\":[" + bonus + "],\"quests\":[" + stages + "]}";
		}
		/// <summary>
		/// Every stage costs 5 stamina. The half-stamina assertions expect 3 to be shown for this
		/// 5, and the no-bonus case expects the plain 5.
		/// </summary>
		static string Stage(int id) { return "{\"id\":" + id + ",\"name\":\"s" + id + "\",\"use_stamina\":5}"; }
		/// <summary>
		/// Wraps the items in the success envelope, with response as a JSON array.
		/// </summary>
		static string List(params string[] items) { return "{\"status\":\"success\",\"response\":[" + string.Join(",", items) + "]}"; }

		/// <summary>Normal chapters 1 (cleared, 3 days left) and 4 (today's half-stamina topic, new); 5 not started, 6 not the user's, 2 special.</summary>
		static void NormalChapters()
		{
			// Seven type-3 bonus entries, one for each day from 1 to 7, described "bonus1" to
			// "bonus7". The chapter-list test picks the one matching today's weekday.
			string bonus = string.Join(",", Enumerable.Range(1, 7).Select(d => "{\"type\":3,\"day\":" + d + ",\"description\":\"bonus" + d + "\"}"));
			// Chapter 5 starts one day from now, so it has not started. Chapter 6 gets no entry in
			// the user progress below. Chapter 2 has group type 2. Chapter 1 ends 3.05 days ahead:
			// the extra 0.05 day is 72 minutes, which keeps it above three whole days while the
			// test runs.
			Respond(Api.API.QUEST_GET_LIST, List(
				Chapter(1, 1, -1, Date(3.05), "", Stage(1001)),
				Chapter(4, 1, -1, "2030/12/31 23:59", bonus, Stage(4001) + "," + Stage(4002) + "," + Stage(4003)),
				Chapter(5, 1, 1, "", "", ""), Chapter(6, 1, -1, "", "", ""), Chapter(2, 2, -1, "", "", "")));
			// Progress is keyed by chapter id, then stage id. 1001 is scored SSS. In chapter 4,
			// stage 4002 is new and unscored and 4001 has SS. Stage 4003 has no progress entry.
			Respond(Api.API.USER_QUEST, List("{\"1\":{\"1001\":{\"is_new\":0,\"score_name\":\"SSS\"}}}",
				"{\"4\":{\"4002\":{\"is_new\":1,\"score_name\":\"\"},\"4001\":{\"is_new\":0,\"score_name\":\"SS\"}}}",
				"{\"5\":{}}", "{\"2\":{}}"));
		}

		/// <summary>Loads the data Title and Home leave, then enters Event as Home's quest chooser does.</summary>
		static void Enter(int kind)
		{
			// Clears the game data before the batch, so only these responses and the test's own
			// Respond overrides are loaded.
			DataManager.Init();
			bool done = false;
			// The five requests are sent together through MultiRequest.
			var webs = new[] { Api.API.QUEST_GET_LIST, Api.API.USER_QUEST, Api.API.USER_GET, Api.API.CHANGE_GET_LIST, Api.API.CHANGE_HAVE_LIST }
				.Select(api => WebConnect.Create(api, WebConnect.Type.GET)).ToList();
			// The wait ends when the last request's success listener fires.
			webs.Last().success.AddListener((key, data) => done = true);
			WebConnect.MultiRequest(webs);
			Assert.True(Until(() => done));
			// The tab number read by the Event scene: 1 gives the normal chapters here and 3 the
			// ranking tab.
			PlayerPrefs.SetInt(Quest.EVENT_PARAM, kind);
			Load("Event");
			Host.Seconds(1f);
		}

		static T[] Rows<T>() where T : Component
		{
			// Sorted by descending local y, so index 0 is the top row on screen.
			return UnityEngine.Object.FindObjectsOfType<T>().OrderByDescending(r => r.transform.localPosition.y).ToArray();
		}
		static string Text(Component row, string name) { return row.transform.Find(name).GetComponent<Text>().text; }
		/// <summary>
		/// Reports Image.enabled, not whether the object is active, so hidden marks still resolve.
		/// </summary>
		static bool Shown(Component row, string name) { return row.transform.Find(name).GetComponent<Image>().enabled; }
		/// <summary>
		/// Invokes the row's Content button directly, then gives the scene a second to open the
		/// stages.
		/// </summary>
		static void Click(Component row) { row.transform.Find("Content").GetComponent<Button>().onClick.Invoke(); Host.Seconds(1f); }

		[Fact]
		public void ChapterListShowsTheStartedChaptersOfTheKindNewestFirstWithTopicMarksAndTimeLeft()
		{
			NormalChapters();
			Enter(1);
			var rows = Rows<ChapterItem>();
			// Only c4 and c1 pass the filters (started, present in the user data, type 1), with c4
			// above c1.
			Assert.Equal(new[] { "c4", "c1" }, rows.Select(r => Text(r, "Title")));
			// DayOfWeek counts Sunday as 0, so it is mapped to 7 to match bonus days 1–7; a
			// Wednesday (3) expects "bonus3".
			int today = DateTime.Now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)DateTime.Now.DayOfWeek;
			Assert.Equal("bonus" + today, Text(rows[0], "Topic"));
			// A chapter with today's topic counts down to midnight. At 21:30, left is 2h30m,
			// giving "あと2時間"; in the last hour it falls back to minutes.
			var left = DateTime.Today.AddDays(1) - DateTime.Now;
			Assert.Equal(left.Hours > 0 ? "あと" + left.Hours + "時間" : "あと" + left.Minutes + "分", Text(rows[0], "Day"));
			// Chapter 1's end at 3.05 days shows as three whole days.
			Assert.Equal("あと3日", Text(rows[1], "Day"));
			// Chapter 4 holds the new stage 4002, and chapter 1 has every stage scored, which
			// shows the Clear mark.
			Assert.Equal(new[] { true, false }, rows.Select(r => Shown(r, "New")));
			Assert.Equal(new[] { false, true }, rows.Select(r => Shown(r, "Clear")));

			// Reloading with the ranking tab and the same normal data gives no rows, only the
			// tallying message over the dark back panel.
			PlayerPrefs.SetInt(Quest.EVENT_PARAM, 3);
			Load("Event");
			Host.Seconds(1f);
			Assert.Empty(Rows<ChapterItem>());
			Assert.StartsWith("ランキング結果集計中です", TextOf("Msg"));
			Assert.NotNull(Active("PanelBackBlack"));
		}

		[Fact]
		public void AChapterOpensItsStagesWithStarsAndHalvedStaminaAndTheSnapMovesToThem()
		{
			NormalChapters();
			Enter(1);
			// Opens the top chapter, c4.
			Click(Rows<ChapterItem>()[0]);
			var rows = Rows<StageItem>();
			// Stage 4003 has no progress entry and is not listed; 4002 sits above 4001.
			Assert.Equal(new[] { "s4002", "s4001" }, rows.Select(r => Text(r, "Title")));
			// Today's half-stamina topic shows 3 for the 5-stamina stage, wrapped in a colour tag.
			Assert.Equal("スタミナ <color=\"#ffcc22\">3</color>", Text(rows[0], "Stamina"));
			// Score SS on 4001 lights two of the three stars.
			Assert.Equal(new[] { "StarOn", "StarOn", "StarOff" }, new[] { "Star1", "Star2", "Star3" }.Select(s => rows[1].transform.Find(s).GetComponent<Image>().sprite.name));
			Assert.Equal(new[] { true, false }, rows.Select(r => Shown(r, "New")));
			Assert.Equal(new[] { false, true }, rows.Select(r => Shown(r, "Clear")));
			// The snap has moved from the chapter screen to screen 1, where the stages are.
			Assert.Equal(1, UnityEngine.Object.FindObjectOfType<HorizontalScrollSnap>().CurrentScreen());
		}

		[Fact]
		public void ARowReusedForAChapterWithoutBonusOpensItsStagesAtFullStamina()
		{
			// Every day's bonus reads "half", so chapter 12 has its topic on whatever weekday the
			// test runs.
			string bonus = string.Join(",", Enumerable.Range(1, 7).Select(d => "{\"type\":3,\"day\":" + d + ",\"description\":\"half\"}"));
			var ids = Enumerable.Range(1, 12);
			// Twelve chapters, with only c12 carrying a bonus, which is enough for the infinite
			// scroll to recycle row objects.
			Respond(Api.API.QUEST_GET_LIST, List(ids.Select(i => Chapter(i, 1, -1, "", i == 12 ? bonus : "", Stage(1000 + i))).ToArray()));
			Respond(Api.API.USER_QUEST, List(ids.Select(i => "{\"" + i + "\":{\"" + (1000 + i) + "\":{\"is_new\":0,\"score_name\":\"\"}}}").ToArray()));
			Enter(1);
			var row = Rows<ChapterItem>()[0];
			Assert.Equal("c12", Text(row, "Title"));
			// Scrolls the list a row at a time until the half-stamina chapter's row is reused further down.
			var content = (RectTransform)row.transform.parent;
			// Stops as soon as the same row object shows another chapter, after at most 12 steps.
			for (int i = 0; i < 12 && Text(row, "Title") == "c12"; i++)
			{
				// ItemScale is one row's step, so each pass moves the content by one row.
				content.anchoredPosition += new Vector2(0, content.GetComponent<ScrollRectInfiniteSupport>().ItemScale);
				Host.Frame();
			}
			Click(row);
			// The recycled row must use its new chapter's data: the full 5 with no colour tag.
			Assert.Equal("スタミナ 5", Text(Rows<StageItem>()[0], "Stamina"));
		}

		/// <summary>Normal mode, chapter 1, its last stage 1001; the favourite dialog then holds change 2 and the current change 1.</summary>
		void OpenFavorites()
		{
			// favorite_key holds a list of change ids; "[2]" puts change 2 into Favorite1.
			PlayerPrefs.SetString("favorite_key", "[2]");
			Enter(1);
			// The first tap opens the top chapter and the second opens its stage, which brings up
			// the favourite dialog.
			Tap("Content");
			Tap("Content");
			Assert.Equal(2, Active("Favorite1").GetComponent<FavoriteItem>().Data.changeID);
			Assert.Equal(1, Active("UserChange").GetComponent<FavoriteItem>().Data.changeID);
		}

		[Fact]
		public void ChoosingACharacterStartsTheStageFillsPuzzlePreDataAndLoadsPuzzle()
		{
			OpenFavorites();
			Tap("Favorite1");
			Assert.True(Until(() => Scene == "Puzzle"));
			var pre = Resources.Load<PuzzlePreData>("Puzzle/Data/PuzzlePreData");
			// The stage id goes to game_start as a form body.
			Assert.Equal("quest_id=1001", Requests.Single(r => r.Path == "/game_start/").Body);
			// The expected values come from the shipped game_start and quest responses.
			Assert.Equal((1001, "はじまりの森", "森の入口", false, false), (pre.questId, pre.questTitle, pre.questSubTitle, pre.isEvent, pre.isRanking));
			Assert.Equal(new[] { 20, 20, 20, 15, 15, 10 }, pre.init);
			Assert.Equal(new[] { 20, 20, 20, 15, 15, 10 }, pre.drop);
			Assert.Equal(("quest/bg_1001.png", 12, 101), (pre.bgPath, pre.ralrilioID, pre.enemies.Single()));
			Assert.Equal((true, 1), (pre.isDrop, pre.dropType));
			// The stamina values reported by the shipped game_start response are copied into the
			// core data.
			Assert.Equal((13, 20), (DataManager.mDataCore.stamina, DataManager.mDataCore.stamina_max));
		}

		[Theory]
		[InlineData("1,1", 0)]
		[InlineData("1,3,4", 2)]
		public void TheDropKindFollowsTheRewardTypesHapperOnlyOrAnyPoints(string types, int dropType)
		{
			// "1,1" (only type 1 rewards) expects drop type 0, and "1,3,4" expects 2.
			string rewards = string.Join(",", types.Split(',').Select(t => "{\"type\":" + t + "}"));
			Respond(Api.API.GAME_START, "{\"status\":\"success\",\"response\":{\"stamina\":1,\"battles\":[{\"rewards\":[" + rewards + "]}]}}");
			OpenFavorites();
			Tap("UserChange");
			Assert.True(Until(() => Scene == "Puzzle"));
			var pre = Resources.Load<PuzzlePreData>("Puzzle/Data/PuzzlePreData");
			// UserChange is change 1, and ralrilioID differs from the 12 seen when Favorite1
			// (change 2) is chosen.
			Assert.Equal((true, dropType, 11), (pre.isDrop, pre.dropType, pre.ralrilioID));
		}

		/// <summary>
		/// A title of E009 is what brings up the stamina-recovery dialog; gem sets the count it
		/// shows.
		/// </summary>
		static string StaminaError(int gem) { return "{\"status\":\"error\",\"gem\":" + gem + ",\"response\":{\"title\":\"E009\",\"message\":\"\"}}"; }

		[Fact]
		public void WithoutStaminaGemsRecoverItAndWithoutGemsTheGemShopOpens()
		{
			Respond(Api.API.GAME_START, StaminaError(50));
			OpenFavorites();
			Tap("UserChange");
			// With 50 gems the recovery dialog offers BtnHeal and shows the count.
			Assert.True(Until(() => Active("BtnHeal") != null));
			Assert.Equal("50", TextOf("HaveCount"));
			Tap("BtnHeal");
			Assert.True(Until(() => Active("Msg") != null));
			Assert.Equal("ほうせきをつかって\nスタミナを回復しました\n", TextOf("Msg"));
			// Healing refills stamina to the maximum of 20.
			Assert.Equal(20, DataManager.mDataCore.stamina);
			Tap("BtnOk");
			Assert.Null(Active("BtnHeal"));

			// The second round has no gems, so healing asks to go to the shop instead.
			Respond(Api.API.GAME_START, StaminaError(0));
			Tap("Content");
			Tap("UserChange");
			Assert.True(Until(() => Active("BtnHeal") != null));
			Tap("BtnHeal");
			Tap("BtnYes");
			Assert.True(Until(() => Paths.Contains("/shop_get_items/")));
			Assert.Null(Active("BtnYes"));
			// One game_start per stage tap. Healing does not start the stage itself.
			Assert.Equal(2, Paths.Count(p => p == "/game_start/"));
		}

		[Fact]
		public void AnotherStartErrorShowsTheErrorPanelAndTheStageCanBeTappedAgain()
		{
			// Any title other than E009 gives the general error dialog and no heal button.
			Respond(Api.API.GAME_START, StaminaError(50).Replace("E009", "ERROR"));
			OpenFavorites();
			Tap("UserChange");
			Assert.True(Until(() => Active("DialogError") != null));
			Assert.Null(Active("BtnHeal"));
			Tap("Content");
			Tap("UserChange");
			// The stage stays tappable after the error, so a second start request goes out.
			Assert.True(Until(() => Paths.Count(p => p == "/game_start/") == 2));
		}

		[Fact]
		public void TheRankingButtonRequestsTheRankingAndLoadsRanking()
		{
			Enter(3);
			// The shipped data for tab 3 has the single ranking chapter.
			Assert.Equal(new[] { "ランキングバトル" }, Rows<ChapterItem>().Select(r => Text(r, "Title")));
			Tap("BtnRanking");
			Assert.True(Until(() => Scene == "Ranking"));
			Assert.Contains("/ranking/", Paths);
		}

		[Fact]
		public void EventAndChangePlayTheirTutorialOnTheFirstVisitOnly()
		{
			Enter(1);
			foreach (var (scene, flag) in new[] { ("Event", "TUTORIAL_QUEST"), ("Change", "TUTORIAL_HENSHIN_LIST") })
			{
				// Enter has already loaded Event, so only Change needs loading.
				if (Scene != scene) Load(scene);
				// Waits until the overlay accepts taps.
				Assert.True(Until(() => Active("ScreenOverlay")?.GetComponent<Button>().interactable == true));
				Tap("ScreenOverlay");
				Assert.True(Until(() => !Tutorial.IsActive()));
				Assert.Equal(1, PlayerPrefs.GetInt(flag));
				// Reloading after the flag is stored must not start the tutorial again.
				Load(scene);
				Host.Seconds(1f);
				Assert.Null(Active("ScreenOverlay"));
			}
		}
	}
}
