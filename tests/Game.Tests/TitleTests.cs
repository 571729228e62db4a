/*
 * Covers the title screen's flows against faked server replies: boot, start and login, the batched
 * data requests and master downloads, registering a new user, issuing and using a takeover code,
 * clearing the cache, and update or maintenance notices. Each flow is checked through the requests
 * recorded in Paths and Requests, the text shown on screen, PlayerPrefs and DataManager's static
 * data. Replies are replaced per API through Respond before the scene loads. Screen builds only
 * the shared system, navigation and status bar scenes, so the bars can be checked without a full
 * scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class TitleTests : GameTest
	{
		/// <summary>
		/// Status and version fields that every faked success reply shares; both versions are
		/// equal, which the first case of the version test shows needs no update.
		/// </summary>
		const string Common = "\"status\":\"success\",\"android_version\":\"1.0.0\",\"android_support_version\":\"1.0.0\"";

		/// <summary>A scene of this name holding only the system panels, navigation and status bar (the Player's Common helpers).</summary>
		static void Screen(string scene)
		{
			// The builder is restored after loading so the swap cannot leak into later loads;
			// while it is swapped, any scene name builds only the two shared scenes.
			var build = SceneManager.buildScene;
			SceneManager.buildScene = name => { build("SystemObjects"); build("NavigationAndStatus"); };
			Load(scene);
			SceneManager.buildScene = build;
		}

		[Fact]
		public void BootShowsTheIdAndVersionPlaysChimeAndAsksForTheBanner()
		{
			PlayerPrefs.SetString("APPID", "123456789");
			Load("Title");
			// The nine-digit ID is shown in groups of three separated by spaces.
			Assert.Equal("ID: 123 456 789", TextOf("TextId"));
			Assert.Equal("Version " + Api.DEF_APP_VERSION, TextOf("TextVersion"));
			var bgm = SoundManager.Instance.GetComponents<AudioSource>()[0];
			Assert.True(bgm.isPlaying);
			Assert.Equal("CHIME", bgm.clip.name);
			Assert.True(NoahManager.Instance.BannerShown);
		}

		[Fact]
		public void StartLogsInLoadsTheBatchDownloadsNewMastersThenGoesOnToStoryOrHome()
		{
			PlayerPrefs.SetString("APPID", "123456789");
			Load("Title");
			Tap("ButtonStart");
			Assert.True(Until(() => Active("DialogNewDownload") != null));
			// Only login is required to come first; these requests may arrive in any order after
			// it.
			var batch = new[] { "/home/", "/user_get/", "/change_have_list/", "/gift_get_list/", "/shop_get_items/", "/friend_request/", "/mission/" };
			Assert.Equal("/login/", Paths.First());
			Assert.All(batch, p => Assert.Contains(p, Paths));
			Assert.Equal(5, DataManager.mDataHome.response.rank);
			Assert.NotNull(DataManager.mDataMission);

			Tap("ButtonClose");
			Assert.True(Until(() => Scene == "Story"));
			var images = DataManager.mDataChange.response.Select(c => c.illust_path).Concat(DataManager.mDataEnemy.response.Select(e => e.path));
			// Images are saved under DataPath by file name alone, so "change/a.png" is stored as
			// "a.png".
			Assert.All(images, p => Assert.True(File.Exists(Path.Combine(DataPath, Path.GetFileName(p))), p));
			Assert.Equal("1", PlayerPrefs.GetString("VER_QUEST"));

			// The masters are now current: the next start goes straight on and closes the banner.
			PlayerPrefs.SetInt("STORY", 1);
			Load("Title");
			Tap("ButtonStart");
			Assert.True(Until(() => Scene == "Home"));
			Assert.False(NoahManager.Instance.BannerShown);
		}

		[Fact]
		public void AStartWithNoSceneNameAndCurrentMastersClosesTheDialogOnTitle()
		{
			// All three master versions are set to "1", so there is nothing new to download and
			// LoadTitle, called with no scene name, leaves the game on Title.
			foreach (var key in new[] { "VER_CHANGE", "VER_ENEMY", "VER_QUEST" }) PlayerPrefs.SetString(key, "1");
			Load("Title");
			DialogRequest.instance.LoadTitle();
			Assert.True(Until(() => Active("DialogRequest") == null));
			Assert.Contains("/mission/", Paths);
			Assert.Equal("Title", Scene);
		}

		[Fact]
		public void ALoginErrorShowsTheServersMessage()
		{
			Respond(Api.API.LOGIN, "{\"status\":\"error\",\"response\":{\"title\":\"ログインできません\",\"message\":\"しばらくお待ちください\"}}");
			Load("Title");
			Tap("ButtonStart");
			Assert.True(Until(() => Active("DialogError") != null));
			Assert.Equal("ログインできません", TextOf("TextTitle"));
			Assert.Equal("しばらくお待ちください", TextOf("TextError"));
			// After a login error no batch request is sent; login is the only path recorded.
			Assert.Equal(new[] { "/login/" }, Paths);
		}

		[Fact]
		public void NewUserSendsTheNameAndDeviceSavesTheIdAndReloadsTitle()
		{
			Load("Title");
			Tap("ButtonNo");
			Assert.NotNull(Active("PanelNo"));
			Tap("ButtonClose");
			Tap("ButtonTerm");
			Assert.NotNull(Object.FindObjectOfType<TermDialog>());

			Tap("ButtonYes");
			var ok = Active("ButtonOk").GetComponent<Button>();
			// OK stays disabled until a name has been typed.
			Assert.False(ok.interactable);
			Type("InputField", "ponta");
			Assert.True(ok.interactable);
			Tap("ButtonOk");
			Assert.True(Until(() => Scene == "Title" && TextOf("TextId") == "ID: 123 456 789"));
			var body = LitJson.JsonMapper.ToObject(Requests.Single(r => r.Path == "/user_new/").Body);
			Assert.Equal("ponta", (string)body["name"]);
			Assert.Equal(PlayerPrefs.GetString("UUID"), (string)body["device_id"]);
			Assert.Equal(SystemInfo.deviceModel, (string)body["device_name"]);
			Assert.Equal("android", (string)body["os_type"]);
			Assert.Equal("123456789", PlayerPrefs.GetString("APPID"));
			// NAME is checked against a fixed value, not the typed "ponta".
			Assert.Equal("プレイヤー", PlayerPrefs.GetString("NAME"));
		}

		[Fact]
		public void IssuedTakeoverCodeIsShownAndKeptEncrypted()
		{
			Respond(Api.API.USER_CODE, "{" + Common + ",\"response\":{\"code\":\"XYZ98765\",\"expire\":\"2030/05/06 07:08:09\"}}");
			Load("Title");
			Tap("ButtonData");
			Assert.True(Until(() => Active("Code") != null));
			Assert.Equal("XYZ98765", TextOf("Code"));
			Assert.Equal("2030/05/06 07:08:09", TextOf("Limit"));
			var saved = PlayerPrefs.GetString("VER_TAKE_OVER");
			// The code is stored encrypted with AESUtil: it is absent from the saved string but
			// present once that string is decrypted.
			Assert.DoesNotContain("XYZ98765", saved);
			Assert.Contains("XYZ98765", AESUtil.Decrypt(saved));
			Tap("BtnOk");
			Assert.True(Until(() => Active("Code") == null));

			// A device whose locale has another calendar still reads the saved code's expiry.
			InCulture("ar-SA", () =>
			{
				// With the core data cleared, the expiry checked after loading must come from what
				// was saved.
				DataManager.mDataCore = null;
				Load("Title");
				Assert.Equal(new System.DateTime(2030, 5, 6, 7, 8, 9), DataManager.mDataCore.data_takeover_time);
			});
		}

		[Fact]
		public void EnteredTakeoverCodeBringsTheAccountsIdAndName()
		{
			Respond(Api.API.USER_CODE_USE, "{" + Common + ",\"response\":{\"app_id\":\"987654321\",\"name\":\"ひきつぎ\"}}");
			Load("Title");
			Tap("ButtonTakeover");
			Type("CodeInput", "XYZ98765");
			Tap("BtnOk");
			Assert.True(Until(() => Scene == "Title" && Active("CodeInput") == null && TextOf("TextId") == "ID: 987 654 321"));
			// The code is sent as a form body with a single field, code.
			Assert.Equal("code=XYZ98765", Requests.Single(r => r.Path == "/user_code_use/").Body);
			Assert.Equal("ひきつぎ", PlayerPrefs.GetString("NAME"));
		}

		[Fact]
		public void CacheClearFetchesTheMastersAndTheirImagesAgain()
		{
			Load("Title");
			Tap("ButtonCache");
			Tap("ButtonOk");
			Assert.True(Until(() => Active("DialogNewDownload") != null));
			// Clearing the cache requests exactly the three master lists; they are sorted so their
			// order does not matter.
			Assert.Equal(new[] { "/change_get_list/", "/enemy_get_list/", "/quest_get_list/" }, Paths.OrderBy(p => p));
			Tap("ButtonClose");
			var images = DataManager.mDataChange.response.SelectMany(c => new[] { c.illust_path, c.thumbnail_path })
				.Concat(DataManager.mDataEnemy.response.Select(e => e.path))
				.Concat(DataManager.mDataQuest.response.SelectMany(q => q.quests).Select(q => q.background_path)).Distinct().ToList();
			Assert.True(Until(() => Active("DialogDownloading") == null));
			// Each image is fetched at its master path with a leading slash.
			Assert.Equal(images.Select(p => "/" + p).OrderBy(p => p), Paths.Where(p => p.EndsWith(".png")).OrderBy(p => p));
			Assert.Equal("Title", Scene);
		}

		[Fact]
		public void ImagesSharedBetweenCharactersAreDownloadedOnce()
		{
			// t.png is the thumbnail of characters 1 and 2 and the illustration of 3, and a.png
			// appears twice, yet each file should be requested once.
			Respond(Api.API.CHANGE_GET_LIST, "{" + Common + ",\"change_version\":\"1\",\"response\":[{\"id\":1,\"illust_path\":\"change/a.png\",\"thumbnail_path\":\"change/t.png\"},"
				+ "{\"id\":2,\"illust_path\":\"change/b.png\",\"thumbnail_path\":\"change/t.png\"},{\"id\":3,\"illust_path\":\"change/t.png\",\"thumbnail_path\":\"change/a.png\"}]}");
			Load("Title");
			Tap("ButtonCache");
			Tap("ButtonOk");
			Assert.True(Until(() => Active("DialogNewDownload") != null));
			Tap("ButtonClose");
			Assert.True(Until(() => Active("DialogDownloading") == null));
			Assert.Single(Paths, "/change/t.png");
			Assert.True(File.Exists(Path.Combine(DataPath, "b.png")));
		}

		[Fact]
		public void ScreensOpenTheUpdateDialogOrTheMaintenanceNotice()
		{
			DataManager.Init();
			// A "closed" status opens the maintenance dialog with the reply's title and message.
			DataManager.LoadJsonToData(Api.API.USER_NEW, "{\"status\":\"closed\",\"response\":{\"title\":\"メンテナンス中\",\"message\":\"12時に終わります\"}}");
			Screen("Home");
			Assert.Equal("メンテナンス中", TextOf("TextTitle"));
			Assert.Equal("12時に終わります", TextOf("TextMaint"));

			// A server version of 1.0.1 against a supported 1.0.0 brings up the update dialog
			// instead of the maintenance notice, and its button opens a market URL.
			DataManager.LoadJsonToData(Api.API.USER_NEW, "{\"status\":\"success\",\"android_version\":\"1.0.1\",\"android_support_version\":\"1.0.0\"}");
			Screen("Home");
			Assert.Null(Active("DialogMaint"));
			Tap("ButtonUpdate");
			Assert.Contains(Application.requests, r => r.StartsWith("OpenURL market://"));
		}

		[Fact]
		public void AnUpdateIsNeededOnlyWhenTheServerIsNewerOrTheDeviceBelowTheSupportedVersion()
		{
			DataManager.Init();
			// Each triple holds the server version, the supported version and the expected check
			// flag written as text.
			foreach (var v in new[] { new[] { "1.0.0", "1.0.0", "False" }, new[] { "0.9.9", "0.9.0", "False" }, new[] { "1.0.1", "1.0.0", "True" }, new[] { "1.0.0", "1.1.0", "True" } })
			{
				var core = new DataCore();
				core.UpdateVersionCheck(new DataCommon { android_version = v[0], android_support_version = v[1] });
				Assert.Equal(v[2], core.version_app_check.ToString());
			}
		}

		[Fact]
		public void BarsShowTheCoreDataBadgesAndLoadTheOtherScreens()
		{
			DataManager.Init();
			var core = DataManager.mDataCore;
			core.name = "ぽんた"; core.gem = 1234567; core.happer = 123456789; core.rank = 7;
			core.stamina = 4; core.stamina_max = 10; core.recovery_time = 300;
			// Recovery ends 950 s from now at 300 s a point: 950 = 3×300 + 50, so four points are
			// pending, stamina shows 10 − 4 = 6, and the timer reads about 00:50. The regex gives
			// the timer slack from 00:40 to 00:59.
			core.recovery_finish_time = (int)UnixTime.ToUnixTime(System.DateTime.Now) + 950;
			DataManager.mDataChange = new DataChange { response = new List<DataChange_Response> { new DataChange_Response { id = 3 } } };
			DataManager.mDataUserChange = new DataUserChange { response = new List<DataUserchange_Response> { new DataUserchange_Response { change_id = 3 } } };
			// Change 3 is owned but not yet marked as seen, and one friend request is pending, so
			// both alerts show.
			DataManager.mDataFriendRequest = new DataFriendRequest { response = new List<DataFriendRequest_Response> { new DataFriendRequest_Response() } };
			Screen("Menu");
			Assert.Equal("ぽんた", TextOf("TextName"));
			Assert.Equal("1,234,567", TextOf("TextGem"));
			// A count of 123,456,789 is shown capped at 99,999,999.
			Assert.Equal("99,999,999", TextOf("TextHapper"));
			// The rank is padded, giving two spaces after "Lv.".
			Assert.Equal("Lv.  7", TextOf("TextLv"));
			Assert.Equal("6/10", TextOf("TextStamina"));
			Assert.Matches("^00:[45][0-9]$", TextOf("TextStaminaTime"));
			Assert.NotNull(Active("ImageChangeAlert"));
			Assert.NotNull(Active("ImageFriendAlert"));

			// Setting the key "3" marks change 3 as seen, so UpdateAlertChange hides its alert;
			// the friend alert goes once the requests are cleared and a frame has run.
			PlayerPrefs.SetInt("3", 1);
			Navigation.UpdateAlertChange();
			DataManager.mDataFriendRequest.response.Clear();
			Host.Frame();
			Assert.Null(Active("ImageChangeAlert"));
			Assert.Null(Active("ImageFriendAlert"));

			var bar = Active("Navigation");
			Tap("ButtonMenu");
			// The implicit bool of a Unity object checks that the navigation bar still exists
			// after Menu is tapped.
			Assert.True(bar);
			Tap("ButtonShop");
			Assert.Equal("Shop", Scene);
		}
	}
}
