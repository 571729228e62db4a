using System;
using System.IO;
using System.Linq;
using Home;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Api;

namespace Game.Tests
{
	public class HomeTests : GameTest
	{
		/// <summary>
		/// Spliced as "{" + Head + ", \"response\": ...}", so the fields sit beside response in the
		/// envelope.
		/// </summary>
		const string Head = "\"status\": \"success\", \"happer\": 1200, \"gem\": 50, \"gift\": 2, \"friend_gift\": 1, \"change_version\": \"1\", \"enemy_version\": \"1\", \"quest_version\": \"1\"";

		/// <summary>As the Title leaves it: the login batch loaded, the class icon and change images saved, logged in today, the Home tutorial seen.</summary>
		void SignIn()
		{
			PlayerPrefs.SetString("NAME", "ぽん");
			PlayerPrefs.SetInt("TUTORIAL_HOME", 1);
			DataManager.Init();
			// Today's date as an eight-digit yyyyMMdd number; the new-day test sets yesterday's
			// instead.
			DataManager.mDataCore.login_time = long.Parse(DateTime.Now.ToString("yyyyMMdd"));
			// The seven login-batch requests are sent together, and the wait ends when the last
			// one succeeds.
			var apis = new[] { API.LOGIN, API.HOME, API.USER_GET, API.CHANGE_GET_LIST, API.CHANGE_HAVE_LIST, API.QUEST_GET_LIST, API.MISSION };
			var webs = apis.Select(a => WebConnect.Create(a, WebConnect.Type.GET)).ToList();
			bool done = false;
			webs.Last().success.AddListener((k, d) => done = true);
			WebConnect.MultiRequest(webs);
			Assert.True(Until(() => done));
			// One-byte placeholders, so Home finds these images already saved.
			foreach (var f in new[] { "ralrilio_class_path.png", "thumb_1.png", "illust_1.png" })
				File.WriteAllBytes(Path.Combine(Application.persistentDataPath, f), new byte[1]);
		}

		/// <summary>
		/// Exact-name match among active objects; clones of ItemBase are the list rows.
		/// </summary>
		static GameObject[] Rows(string name = "ItemBase(Clone)") { return Host.ActiveObjects().Where(g => g.name == name).ToArray(); }
		static string[] Texts(string child, string row = "ItemBase(Clone)") { return Rows(row).Select(r => r.transform.Find(child).GetComponent<Text>().text).ToArray(); }
		static void TapRow(int i, string button) { Rows()[i].transform.Find(button).GetComponent<Button>().onClick.Invoke(); Host.Seconds(0.5f); }
		/// <summary>
		/// Reads the message of the first OkDialog found.
		/// </summary>
		static string OkText() { return GameObject.FindObjectOfType<OkDialog>().transform.Find("Msg").GetComponent<Text>().text; }
		static bool IsNew(string button) { return GameObject.Find(button).transform.Find("New").GetComponent<Image>().enabled; }

		[Fact]
		public void StartShowsTodaysNoticesOnceThenEachLoginBonusInTurn()
		{
			// One notice and four gifts of types 1, 2, 4 and 3, each shown in turn by one close.
			Respond(API.LOGIN, "{" + Head + ", \"response\": {\"ralrilio_class\": 2, \"information\": [{\"id\": 2, \"title\": \"おしらせ\", \"category_id\": 2, \"start_at\": \"2026/01/09\"}], "
				+ "\"gifts\": [{\"type\": 1, \"count\": 1234}, {\"type\": 2, \"count\": 5}, {\"type\": 4, \"count\": 37}, {\"type\": 3, \"change_id\": 1}]}}");
			SignIn();
			// Forces the notice dialog to open at start.
			Resources.Load<HomeInformation>("Home/HomeInformation").open = true;
			// With the Home tutorial pending, notices wait until the overlay is tapped.
			PlayerPrefs.SetInt("TUTORIAL_HOME", 0);
			Load("Home");
			Assert.True(Until(() => Active("ScreenOverlay").GetComponent<Button>().interactable));
			Assert.Null(Active("InfoDialog(Clone)"));
			Tap("ScreenOverlay");
			Host.Seconds(1f);
			Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL_HOME"));
			Assert.Equal(new[] { "おしらせ" }, Texts("Title", "ListItem(Clone)"));
			Assert.Null(Active("HomeLoginBonus"));
			// info_date records today, which keeps the notices to once a day.
			Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd"), PlayerPrefs.GetString("info_date"));

			Tap("BtnClose");
			Assert.Null(Active("InfoDialog(Clone)"));
			// The count 1234 is shown with a group separator as "1,234".
			Assert.Contains("ハッパー 1,234枚", TextOf("TextPointGet"));
			Tap("ButtonClose");
			Assert.Contains("ほうせき 5個", TextOf("TextPointGet"));
			Assert.Null(Active("ImageHapper"));
			Tap("ButtonClose");
			// The type 4 gift shows these two images.
			Assert.NotNull(Active("Image10"));
			Assert.NotNull(Active("ImagePt"));
			Tap("ButtonClose");
			Assert.NotNull(Active("ImageChange"));
			// The type 3 change gift has no point text.
			Assert.Null(Active("TextPointGet"));
			Tap("ButtonClose");
			Assert.Null(Active("HomeLoginBonus"));
			// After the last bonus is closed, the gifts are cleared.
			Assert.Null(DataManager.mDataLogin.response.gifts);
		}

		[Fact]
		public void StartOnANewDayGoesBackToTitleAndASavedPuzzleAsksToRestart()
		{
			SignIn();
			// A login date of yesterday brings up DialogNewDate instead of the bonuses.
			DataManager.mDataCore.login_time = long.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
			// ppdsco names a save file inside persistentDataPath, which makes the restart dialog
			// appear.
			PlayerPrefs.SetString("ppdsco", "save");
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "save"), new byte[1]);
			Load("Home");
			Host.Seconds(1f);
			Assert.NotNull(Active("DialogNewDate"));
			Assert.NotNull(GameObject.FindObjectOfType<PuzzleRestartDialog>());
			Assert.Null(Active("HomeLoginBonus"));
			// Closing the new-day dialog returns to Title.
			Tap("ButtonClose");
			Assert.Equal("Title", Scene);
		}

		[Fact]
		public void DecliningTheSavedPuzzleDeletesItAndTheStartUpGoesOn()
		{
			Respond(API.LOGIN, "{" + Head + ", \"response\": {\"ralrilio_class\": 2, \"gifts\": [{\"type\": 1, \"count\": 1234}]}}");
			SignIn();
			PlayerPrefs.SetString("ppdsco", "save");
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "save"), new byte[1]);
			Load("Home");
			Host.Seconds(1f);
			Assert.Null(Active("HomeLoginBonus"));
			// Declining deletes the saved progression, and the login bonuses then follow.
			Tap("BtnNo");
			Host.Seconds(1f);
			Assert.False(Resources.Load<PuzzleGame.ProgressionPuzzleData>("Puzzle/Data/ProgressionPuzzleData").Exist());
			Assert.Contains("ハッパー 1,234枚", TextOf("TextPointGet"));
		}

		[Fact]
		public void BadgesCountUnreadGiftsAndClearedMissionsAndHideAtZero()
		{
			SignIn();
			Load("Home");
			// Counts from the shipped responses.
			Assert.Equal("3", TextOf("AllGiftCount"));
			Assert.Equal("1", TextOf("MissionCount"));

			// Each badge source is set to zero, and one frame lets the badges update and hide.
			DataManager.mDataCore.friend_gift = 0;
			DataManager.mDataHome.response.gift_unread = 0;
			DataManager.mDataMission.response.cleared.Clear();
			Host.Frame();
			Assert.Null(Active("PresentBadge"));
			Assert.Null(Active("MissionBadge"));
			Assert.NotNull(Active("BtnMission"));
		}

		[Fact]
		public void NoticeListOpensADetailWithItsLinkAndShowsEmptyOnError()
		{
			SignIn();
			// link_flag 1 gives the detail a link button to this URL.
			Respond(API.INFOM_GET_DETAIL, "{" + Head + ", \"response\": {\"title\": \"メンテナンス\", \"message\": \"m\", \"image_path\": \"\", \"link_flag\": 1, \"url\": \"http://127.0.0.1/info\"}}");
			Load("Home");
			Tap("BtnInfo");
			Host.Seconds(0.5f);
			Assert.Equal(new[] { "イベント開催のお知らせ", "メンテナンスのお知らせ" }, Texts("Title", "ListItem(Clone)"));

			Tap("ListItem(Clone)");
			// The first row is notice 1.
			Assert.Contains("/infom_get_detail/1/", Paths);
			Assert.Equal("メンテナンス", TextOf("InfoTitle"));
			Tap("Button");
			// The harness clears Application.requests, which records OpenURL calls, before each
			// test.
			Assert.Contains("OpenURL http://127.0.0.1/info", Application.requests);

			// An empty list body opens a second dialog with no items, while the first stays open.
			Respond(API.INFOM_GET_LIST, "");
			Tap("BtnInfo");
			Host.Seconds(0.5f);
			var lists = Rows("InfoDialog(Clone)");
			Assert.Equal(2, lists.Length);
			Assert.Empty(lists[1].GetComponentsInChildren<Menu.InfoDialogItem>());
			Tap("BtnClose");
			// After the close, one InfoDialog remains and the camera blur is off.
			Assert.Single(Rows("InfoDialog(Clone)"));
			Assert.False(Camera.main.GetComponent<Blur>().enabled);
		}

		[Fact]
		public void BannerOpensItsNoticeDetail()
		{
			SignIn();
			Load("Home");
			Tap("Bunner");
			// The banner (object name as it stands) opens notice 165 from the shipped data.
			Assert.Contains("/infom_get_detail/165/", Paths);
			Assert.Equal("イベント開催のお知らせ", TextOf("InfoTitle"));
		}

		[Fact]
		public void QuestChooserMarksNewGroupsAndOpensEventWithTheChosenTab()
		{
			SignIn();
			Load("Home");
			Assert.Null(Active("PanelQc"));
			Tap("ButtonEvent");
			// Opening the chooser fetches the user's progress again.
			Assert.Equal("/user_quest/", Paths.Last());
			Assert.True(IsNew("ButtonQcEvent"));
			Assert.False(IsNew("ButtonQcRanking"));
			Tap("ButtonQcClose");
			Assert.Null(Active("PanelQc"));

			Tap("ButtonEvent");
			Tap("ButtonQcRanking");
			// The ranking tab stores 3 under event_param, the same value Event tests pass to
			// Enter, and loads Event.
			Assert.Equal(3, PlayerPrefs.GetInt("event_param"));
			Assert.Equal("Event", Scene);
		}

		[Fact]
		public void RalrilioInfoShowsThePlayerAndReleasesAndRegistersTheId()
		{
			SignIn();
			Load("Home");
			Tap("ButtonRalrilio");
			Host.Seconds(0.5f);
			foreach (var p in new[] { "/home/", "/user_get/", "/change_have_list/", "/ralrilio_id_search/" }) Assert.Contains(p, Paths);
			Assert.Equal("ぽん", TextOf("TxtName"));
			// Level 5 is shown padded with spaces after "Lv.".
			Assert.Equal("Lv.  5", TextOf("TxtLv"));
			Assert.Equal("1,500", TextOf("TxtRalrilioPoint"));
			Assert.Equal("みならい", TextOf("TxtRalrilioClass"));
			Assert.Equal("ほのお", TextOf("TxtChangeName"));
			Assert.Equal("1.2", TextOf("TxtAtk"));
			Assert.Equal("b", Active("ImgRankAtk").GetComponent<Image>().sprite.name);
			// Compared to three decimal places.
			Assert.Equal(0.2f, Active("ImgExpGauge").GetComponent<Image>().fillAmount, 3);
			var id = DESUtil.Decrypt("A2BSDcTNQHXJndeskLiBIBc6WiAZQqa3");
			// The value DESUtil.Decrypt returns for the shipped string is shown in four-character
			// groups, each preceded by a space.
			Assert.Equal(" " + id.Substring(0, 4) + " " + id.Substring(4, 4) + " " + id.Substring(8, 4) + " " + id.Substring(12), TextOf("TxtRalrilioId"));
			Tap("BtnHelp");
			Assert.NotNull(Active("ImgHelp"));
			Tap("ImgHelp");
			Assert.Null(Active("ImgHelp"));

			// Cancel, then release; the OK dialog then swaps the cancel panel for the register
			// panel.
			Tap("BtnCancel");
			Tap("BtnRelease");
			Assert.Equal("Ponta会員IDを解除しました", OkText());
			Tap("BtnOk");
			Assert.NotNull(Active("RegistPanel"));
			Assert.Null(Active("CancelPanel"));

			Type("InputRalrilioId", "1234567890123456");
			Tap("BtnRegist");
			// The typed 16-digit id is sent in the set request body.
			var set = Requests.Single(r => r.Path == "/ralrilio_id_set/");
			Assert.Contains("ralrilio_id=1234567890123456", set.Body);
			Assert.Equal("Ponta会員IDを登録しました", OkText());
			Tap("BtnOk");
			Assert.NotNull(Active("CancelPanel"));
			Assert.True(Active("BtnCancel").GetComponent<Button>().interactable);
		}

		[Fact]
		public void RalrilioIdErrorShowsTheServerMessageAndUnlocksTheForm()
		{
			SignIn();
			// An empty id opens the panel in register mode.
			Respond(API.RALRILIO_ID_SEARCH, "{" + Head + ", \"response\": {\"ralrilio_id\": \"\"}}");
			Respond(API.RALRILIO_ID_SET, "{\"status\": \"error\", \"response\": {\"title\": \"登録エラー\", \"message\": \"このIDは使えません\"}}");
			Load("Home");
			Tap("ButtonRalrilio");
			Host.Seconds(0.5f);
			Assert.Null(Active("CancelPanel"));
			Type("InputRalrilioId", "1");
			Tap("BtnRegist");
			// The server's error message is shown and the register button stays locked until the
			// dialog closes.
			Assert.False(Active("BtnRegist").GetComponent<Button>().interactable);
			Assert.Equal("このIDは使えません", TextOf("TextError"));
			Tap("ButtonClose");
			Assert.True(Active("BtnRegist").GetComponent<Button>().interactable);
		}

		[Fact]
		public void MissionsClaimOneClaimAllAndFollowALink()
		{
			// One mission in progress with a deadline and URL, and two cleared missions.
			Respond(API.MISSION, "{" + Head + ", \"response\": {\"progress\": [{\"id\": 1, \"detail\": \"クエストを3回クリア\", \"reward\": \"ほうせき1個\", \"clear_count\": 3, \"count\": 1, \"url\": \"http://127.0.0.1/m\", \"end_at\": \"2030/12/31\"}], "
				+ "\"cleared\": [{\"id\": 2, \"detail\": \"ログインする\", \"reward\": \"ハッパー100枚\", \"clear_count\": 1}, {\"id\": 3, \"detail\": \"ともだちを1人つくる\", \"reward\": \"ハッパー50枚\", \"clear_count\": 1}]}}");
			SignIn();
			Load("Home");
			Tap("BtnMission");
			Host.Seconds(0.5f);
			Assert.Equal("HomeWork", Scene);
			// Cleared missions come first; only the mission with an end_at shows a deadline.
			Assert.Equal(new[] { "ログインする", "ともだちを1人つくる", "クエストを3回クリア" }, Texts("Title"));
			Assert.Equal(new[] { "1/1", "1/1", "1/3" }, Texts("Counter"));
			Assert.Equal(new[] { "", "", "期限:2030/12/31" }, Texts("LimitTime"));

			TapRow(0, "BtnReceive");
			var reward = Requests.Single(r => r.Path == "/mission_reward/2/");
			// Claiming one sends a JSON body of type once.
			Assert.Equal("{\"type\" : \"once\"}", reward.Body);
			Assert.Equal("ハッパー100枚を受け取りました", OkText());
			Tap("BtnOk");
			Assert.Equal(new[] { "ともだちを1人つくる", "クエストを3回クリア" }, Texts("Title"));

			Tap("BtnRecieveAll");
			// Claiming all (button name as it stands) sends a form body of type=all.
			Assert.Equal("type=all", Requests.Single(r => r.Path == "/mission_reward_all/").Body);
			Assert.Equal("まとめて受け取りました", OkText());
			Tap("BtnOk");
			Assert.Equal(new[] { "クエストを3回クリア" }, Texts("Title"));

			TapRow(0, "BtnReceive");
			// The detail writes the deadline with a full-width colon, unlike the list row.
			Assert.Contains("期限：2030/12/31", TextOf("TxtDesc"));
			Tap("BtnLink");
			// The link button marks the mission cleared, shows its reward and opens its URL,
			// leaving no rows.
			Assert.Contains("/mission_clear/1/", Paths);
			Assert.Equal("ほうせき1個を受け取りました", OkText());
			Assert.Contains("OpenURL http://127.0.0.1/m", Application.requests);
			Assert.Empty(Rows());
		}

		[Fact]
		public void PresentsClaimOneReloadAndClaimAllKeepsCampaignRows()
		{
			// Two gifts; the friend's happer row comes from the shipped friend-gift data.
			Respond(API.GIFT_GET_LIST, "{" + Head + ", \"response\": [{\"id\": 1, \"title\": \"ログインボーナス\", \"type\": 1, \"is_received\": 0, \"elapsed_time\": \"1時間前\"}, {\"id\": 5, \"title\": \"キャンペーン\", \"type\": 6, \"is_received\": 0, \"elapsed_time\": \"2日前\"}]}");
			SignIn();
			Load("HomePresent");
			Host.Seconds(0.5f);
			Assert.Equal(new[] { "ログインボーナス", "キャンペーン", "ともだちAさんからハッパー" }, Texts("Msg"));

			TapRow(0, "BtnReceive");
			Assert.Contains("/gift_check/1/", Paths);
			Assert.Equal("ハッパー100枚を受け取りました", OkText());
			// Written before OK, so the reload drops the received login bonus while the received
			// campaign (type 6) stays.
			Respond(API.GIFT_GET_LIST, "{" + Head + ", \"response\": [{\"id\": 1, \"title\": \"ログインボーナス\", \"type\": 1, \"is_received\": 1}, {\"id\": 5, \"title\": \"キャンペーン\", \"type\": 6, \"is_received\": 1}]}");
			Tap("BtnOk");
			Host.Seconds(0.5f);
			Assert.Equal(new[] { "キャンペーン", "ともだちAさんからハッパー" }, Texts("Msg"));

			TapRow(1, "BtnReceive");
			Assert.Contains("/friend_gift_get/1/", Paths);
			// \r is removed so the check holds with either line ending.
			Assert.Equal("ともだちAさんからハッパー\n10枚を受取りました", OkText().Replace("\r", ""));
			Tap("BtnOk");

			TapRow(0, "BtnReceive");
			// The campaign row, claimed once already, shows its reward in TxtMsg.
			Assert.Equal("ハッパー100枚を受け取りました", TextOf("TxtMsg"));
			Tap("ButtonClose");

			Tap("ButtonAll");
			Assert.Equal("まとめて受け取りました", OkText());
			Tap("BtnOk");
			Host.Seconds(0.5f);
			// Claiming all clears the friend gift but keeps the campaign row.
			Assert.Equal(new[] { "キャンペーン" }, Texts("Msg"));
		}
	}
}
