/*
 * Covers the menu scene and the screens and dialogs it opens: options, point history, notices, the
 * terms and gem dialogs, name editing, ID registration, tutorials, the review reminder and
 * sharing. Each test loads a scene and answers chosen requests through Respond. It then checks the
 * shown texts, the saved PlayerPrefs, and the paths and bodies that were sent. Shipped reads a
 * default response so that a test can restore or inspect it, and OpenFirstNotice is the shared way
 * into a notice detail. The constructor marks the menu tutorial as seen, so only the tutorial test
 * meets its overlay.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Api;

namespace Game.Tests
{
	public class MenuTests : GameTest
	{
		/// <summary>
		/// A notice detail answer whose link_flag 1 and url give the detail a link button, which
		/// the notices test presses.
		/// </summary>
		const string Info = "{\"status\":\"success\",\"response\":{\"title\":\"T\",\"message\":\"M\",\"image_path\":\"\",\"start_at\":\"\",\"link_flag\":1,\"url\":\"http://127.0.0.1/info\"}}";

		public MenuTests()
		{
			DataManager.Init();
			PlayerPrefs.SetInt("TUTORIAL_MENU", 1);
		}

		static string Shipped(API api) { return File.ReadAllText(Path.Combine(Server.GameServer.DefaultResponses, GetApiName(api) + ".json")); }
		/// <summary>
		/// Only active objects count, and they are matched by full name, such as the "(Clone)"
		/// names of instantiated prefabs.
		/// </summary>
		static GameObject[] Rows(string name) { return Host.ActiveObjects().Where(g => g.name == name).ToArray(); }
		static string RowText(GameObject row, string child) { return row.transform.Find(child).GetComponent<Text>().text; }
		static string OkText() { return UnityEngine.Object.FindObjectOfType<OkDialog>().transform.Find("Msg").GetComponent<Text>().text; }
		static void Click(GameObject go) { go.GetComponent<Button>().onClick.Invoke(); Host.Seconds(0.5f); }
		/// <summary>Opens Menu's notice list and its first notice, whose detail the server answers with this body; returns the list's two rows.</summary>
		static GameObject[] OpenFirstNotice(string detail)
		{
			Respond(API.INFOM_GET_DETAIL, detail);
			Load("Menu");
			Tap("BtnINFO");
			Assert.True(Until(() => Rows("ListItem(Clone)").Length == 2));
			var rows = Rows("ListItem(Clone)");
			Click(rows[0]);
			Assert.True(Until(() => Active("InfoDetailDialog(Clone)") != null));
			return rows;
		}

		[Fact]
		public void OptionsSaveTheVolumesAndSendThePushSettingWithoutRecording()
		{
			Load("MenuOption");
			Assert.Null(Active("SliderLobi"));
			Assert.NotNull(Active("SliderLobiDisable"));
			Player.Commands.Slide("SliderBgm", 0.4f);
			Player.Commands.Slide("SliderSe", 0.6f);
			// The volume sliders save to PlayerPrefs at once, with no confirmation.
			Assert.Equal((0.4f, 0.6f), (PlayerPrefs.GetFloat("bgm"), PlayerPrefs.GetFloat("se")));

			// Only the push slider reaches the server: it sends notify_flag=0 and stores
			// push_enable. Reading with a default of 1 makes a missing value fail.
			Player.Commands.Slide("SliderPush", 0f);
			Assert.True(Until(() => Active("BtnOk") != null));
			Assert.Equal("notify_flag=0", Requests.Single(r => r.Path == "/option_set/").Body);
			Assert.Equal(0f, PlayerPrefs.GetFloat("push_enable", 1f));
			Assert.Equal("プッシュ通知の設定を変更しました", OkText());
			Tap("ButtonBack");
			Assert.True(Until(() => Scene == "Menu"));
		}

		[Fact]
		public void PointHistoryShowsARowPerMonthOrSaysThereIsNoneAndBackReturnsToMenu()
		{
			Load("MenuRalrilioPointHistory");
			Assert.True(Until(() => Rows("PointRow(Clone)").Length == 2));
			Assert.Equal(new[] { "2026/01 500pt", "2025/12 1000pt" }, Rows("PointRow(Clone)").Select(r => RowText(r, "TextYM") + " " + RowText(r, "TextPt")));
			Tap("ButtonBack");
			Assert.True(Until(() => Scene == "Menu"));

			Respond(API.RALRILIO_LOG, "{\"status\":\"success\",\"response\":[]}");
			Load("MenuRalrilioPointHistory");
			Assert.True(Until(() => Active("BtnOk") != null));
			Assert.Equal("ポイント履歴がありません", OkText());
			Assert.Empty(Rows("PointRow(Clone)"));
		}

		[Fact]
		public void NoticesListOpensADetailThatRaisesTheLatestIdAndOpensItsLinkThenBothClose()
		{
			var rows = OpenFirstNotice(Info);
			Assert.Equal(new[] { "イベント開催のお知らせ", "メンテナンスのお知らせ" }, rows.Select(r => RowText(r, "Title")));
			Assert.Equal("/infom_get_detail/2/", Requests.Last().Path);
			Assert.Equal(("T", "M"), (TextOf("InfoTitle"), TextOf("Description")));
			// Opening notice 2 raises the stored latest id to 2.
			Assert.Equal(2, PlayerPrefs.GetInt("LATEST_INFO_ID"));
			Tap("Button");
			Assert.Equal("OpenURL http://127.0.0.1/info", Application.requests.Last());
			Tap("BtnClose");
			Click(rows[1]);
			Assert.True(Until(() => Active("InfoDetailDialog(Clone)") != null));
			// Opening the other notice leaves the id at 2, so the stored id is not lowered.
			Assert.Equal(2, PlayerPrefs.GetInt("LATEST_INFO_ID"));

			Tap("BtnClose");
			Tap("BtnClose");
			Assert.Null(Active("InfoDialog(Clone)"));
			Assert.Null(Active("InfoDetailDialog(Clone)"));
		}

		[Fact]
		public void AFailedNoticeDetailShowsAnEmptyOneThatStillCloses()
		{
			OpenFirstNotice("{\"status\":\"error\"}");
			Assert.Equal(0, PlayerPrefs.GetInt("LATEST_INFO_ID"));
			Tap("BtnClose");
			Tap("BtnClose");
			Assert.Null(Active("InfoDialog(Clone)"));
		}

		[Fact]
		public void ANoticeTapTooSoonAfterClosingADetailIsIgnoredAndTheListStillCloses()
		{
			var rows = OpenFirstNotice(Info);
			// A row click right after the close is expected to be ignored, while a later close
			// still shuts the list.
			Assert.Null(Player.Commands.Tap("BtnClose"));
			Click(rows[1]);
			Assert.Null(Active("InfoDetailDialog(Clone)"));
			Tap("BtnClose");
			Assert.Null(Active("InfoDialog(Clone)"));
		}

		[Fact]
		public void MenuDialogsShowTermsGemsEditTheNameAndRegisterAndReleaseThePontaId()
		{
			// The login response carries the bought and free gem counts, 30 and 20, that the gem
			// dialog shows.
			DataManager.LoadJsonToData(API.LOGIN, Shipped(API.LOGIN));
			Load("Menu");
			foreach (var (button, dialog) in new[] { ("BtnTERM", "TermDialog(Clone)"), ("BtnCOMMERCIAL", "CommercialDialog(Clone)") })
			{
				Tap(button);
				Assert.NotNull(Active(dialog));
				Tap("BtnClose");
				Assert.Null(Active(dialog));
			}
			Tap("BtnGEM_INFO");
			Assert.True(Until(() => Active("GemInfoDialog(Clone)") != null));
			Assert.Equal(("30個", "20個"), (TextOf("TextBuy"), TextOf("TextFree")));
			Tap("BtnOk");
			Assert.Null(Active("GemInfoDialog(Clone)"));

			Respond(API.USER_NAME, "{\"status\":\"success\",\"response\":{\"name\":\"ぽんた\"}}");
			Tap("BtnEDIT_NAME");
			Type("NameInput", "ぽんた");
			Tap("BtnOk");
			Assert.True(Until(() => Active("EditNameDialog(Clone)") == null));
			// The name is sent URL-escaped, then saved to PlayerPrefs and shown on the menu.
			Assert.Equal("name=" + Uri.EscapeDataString("ぽんた"), Requests.Single(r => r.Path == "/user_name/").Body);
			Assert.Equal("ぽんた", PlayerPrefs.GetString("NAME"));
			Assert.Equal("ぽんた", TextOf("TextName"));

			// The default search response holds the ID in encrypted form; the release request must
			// later send it decrypted.
			string id = LitJson.JsonMapper.ToObject(Shipped(API.RALRILIO_ID_SEARCH))["response"]["ralrilio_id"].ToString();
			// An empty ID brings up the register view without the cancel view.
			Respond(API.RALRILIO_ID_SEARCH, "{\"status\":\"success\",\"response\":{\"ralrilio_id\":\"\"}}");
			Tap("BtnRALRILIO_SETTING");
			Assert.True(Until(() => Active("Regist") != null));
			Assert.Equal(("みならい", "1,500"), (TextOf("TextClass"), TextOf("TextPoint")));
			Assert.Null(Active("Cancel"));
			Respond(API.RALRILIO_ID_SEARCH, Shipped(API.RALRILIO_ID_SEARCH));
			Type("InputPotaID", "1234567890123456");
			Tap("BtnRegist");
			Assert.True(Until(() => Active("Cancel") != null));
			Assert.Equal("ralrilio_id=1234567890123456", Requests.Single(r => r.Path == "/ralrilio_id_set/").Body);
			// The 16 digits are shown in four groups of four, each group after a space.
			Assert.Equal(" 1234 5678 9012 3456", TextOf("TextId"));

			Tap("BtnCancel");
			Tap("BtnRelease");
			Assert.True(Until(() => Requests.Any(r => r.Path == "/ralrilio_id_release/")));
			Assert.Equal("ralrilio_id=" + DESUtil.Decrypt(id), Requests.Single(r => r.Path == "/ralrilio_id_release/").Body);
		}

		[Fact]
		public void AnUnseenTutorialShowsItsTextAndATapAfterItMarksItSeenThePuzzleOnePagesThroughFive()
		{
			// 0 marks the menu tutorial as unseen, so it plays when Menu loads.
			PlayerPrefs.SetInt("TUTORIAL_MENU", 0);
			Load("Menu");
			Assert.True(Tutorial.IsActive());
			Assert.True(Until(() => Active("ScreenOverlay").GetComponent<Button>().interactable));
			Assert.StartsWith("Ponta会員IDの設定をはじめ", TextOf("Text"));
			Tap("ScreenOverlay");
			Assert.True(Until(() => !Tutorial.IsActive()));
			Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL_MENU"));

			var build = SceneManager.buildScene;
			SceneManager.buildScene = name => { };
			Load("Puzzle");
			SceneManager.buildScene = build;
			Tutorial.Play();
			Assert.True(Until(() => Active("Title") != null));
			// Four right-to-left drags page from the first of five pages to the last; OK stays
			// disabled on each earlier page.
			for (int page = 0; page < 4; page++)
			{
				Assert.False(Active("BtnOK").GetComponent<Button>().interactable);
				Player.Commands.Drag("ScrollView", new Vector2(600, 500), new Vector2(100, 500));
				Host.Frame();
			}
			Assert.Equal("クリアするとごほうびがもらえる！", TextOf("Title"));
			Tap("BtnOK");
			Assert.True(Until(() => !Tutorial.IsActive()));
			Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL_PUZZLE"));
		}

		[Fact]
		public void TheThirdBattleAsksForAReviewOnceAndShareOpensEachServiceWithTheText()
		{
			var canvas = new GameObject("Canvas").transform;
			int done = 0;
			// A stored count of 3 finished battles is what brings up the review reminder.
			PlayerPrefs.SetInt("FIRSTBATTLEFINISH", 3);
			ReviewReminderDialog.ShowDialog(canvas, () => done++);
			Host.Frames(2);
			Tap("BtnReview");
			Tap("BtnOpinion");
			Assert.Equal(new[] { "OpenURL market://details?id=com.example.puzzle", "OpenURL mailto:support@example.com" }, Application.requests);
			Tap("BtnClose");
			// Closing runs the callback once and removes the dialog from the canvas.
			Assert.Equal((1, 0), (done, canvas.childCount));
			ReviewReminderDialog.ShowDialog(canvas, () => done++);
			// A second call adds no dialog and runs the callback at once, so the reminder asks
			// only once.
			Assert.Equal((2, 0), (done, canvas.childCount));

			// The app id set here must appear in the share message.
			DataManager.mDataCore.appid = "123456789";
			Load("Menu");
			Tap("BtnShareDialog");
			Tap("BtnTwitter");
			Tap("BtnLine");
			Tap("BtnMail");
			string text = Uri.EscapeDataString(Active("Msg").GetComponent<InputField>().text);
			Assert.Contains("123456789", Uri.UnescapeDataString(text));
			// Skip(2) passes over the two review requests; each service then gets its own prefix
			// followed by the escaped message.
			Assert.Equal(new[] { "http://twitter.com/intent/tweet?text=", "http://line.naver.jp/R/msg/text/?", "mailto:?body=" }.Select(u => "OpenURL " + u + text), Application.requests.Skip(2));
		}
	}
}
