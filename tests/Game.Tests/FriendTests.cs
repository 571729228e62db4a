using System;
using System.Linq;
using Friend;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class FriendTests : GameTest
	{
		public FriendTests()
		{
			// Per-test game data and tutorial flags. The friend-list tutorial test clears one flag
			// again.
			DataManager.Init();
			foreach (var t in new[] { "TUTORIAL_FRIEND", "TUTORIAL_FRIEND_LIST", "TUTORIAL_FRIEND_SEARCH", "TUTORIAL_FRIEND_REGISTER" })
				PlayerPrefs.SetInt(t, 1);
		}

		static string Player(int id, string name, int sent = 0, string comment = "よろしく")
		{
			// sent is 1 for a friend already sent a gift: with every friend at 1, BtnSendAll is
			// disabled, and one friend at 0 enables it.
			return "{\"id\":" + id + ",\"name\":\"" + name + "\",\"level\":12,\"change_id\":2,\"comment\":\"" + comment + "\",\"sent\":" + sent + "}";
		}
		static void Friends(params string[] friends)
		{
			// max_friends 30 is the denominator in the "n / 30" count.
			Respond(Api.API.FRIEND_LIST, "{\"status\":\"success\",\"response\":{\"max_friends\":30,\"friends\":[" + string.Join(",", friends) + "]}}");
		}
		static void List(Api.API api, params string[] players)
		{
			Respond(api, "{\"status\":\"success\",\"response\":[" + string.Join(",", players) + "]}");
		}

		/// <summary>From the hub, the button that opens the scene; then the rows are built.</summary>
		static void Open(string button, string scene)
		{
			Load("Friend");
			Tap(button);
			Assert.True(Until(() => Scene == scene));
			Host.Seconds(1f);
		}
		/// <summary>
		/// FindObjectsOfType gives no on-screen ordering.
		/// </summary>
		static FriendItem[] Rows() { return UnityEngine.Object.FindObjectsOfType<FriendItem>(); }
		static string Shown(FriendItem row, string text) { return row.transform.Find(text).GetComponent<Text>().text; }
		static string[] Names() { return Rows().Select(r => Shown(r, "PlayerName")).ToArray(); }
		static void Click(string name)
		{
			// Matches on the row's data name, not its shown text; Single fails if no row or two
			// rows share the name.
			Rows().Single(r => r.Data.playerName == name).GetComponent<Button>().onClick.Invoke();
			Host.Seconds(0.5f);
		}
		static string Message()
		{
			// Waits up to the default 30 seconds for the message dialog.
			Assert.True(Until(() => Active("Msg") != null));
			return TextOf("Msg");
		}
		static bool Enabled(string button) { return Active(button).GetComponent<Button>().interactable; }

		[Fact]
		public void HubButtonsFetchTheirListAndOpenTheirScreen()
		{
			// An empty user comment for the comment screen reached by the last button.
			DataManager.mDataUser = new DataUser { response = new DataUser_Response { comment = "" } };
			Friends();
			List(Api.API.FRIEND_RECCOMEND_LIST);
			List(Api.API.FRIEND_REQUEST);
			// Each hub button with the single request it should make; the comment screen makes
			// none.
			foreach (var (button, path, scene) in new[] { ("BtnFriendList", "/friend_list/", "FriendList"),
				("BtnFriendSearch", "/friend_reccomend_list/", "FriendSearch"), ("BtnFriendApprove", "/friend_request/", "FriendApprove"),
				("BtnFriendComment", null, "FriendComment") })
			{
				int before = Requests.Count;
				Open(button, scene);
				// Counting from the snapshot taken before Open, exactly that path (or nothing)
				// must follow.
				Assert.Equal(path == null ? new string[0] : new[] { path }, Paths.Skip(before));
			}
		}

		[Fact]
		public void FriendListShowsCountAndRowsOrTheEmptyMessage()
		{
			// Only change 2 is known, so friend B's change 9 has no icon.
			DataManager.mDataChange = new DataChange { response = new System.Collections.Generic.List<DataChange_Response> { new DataChange_Response { id = 2, element_id = 1, thumbnail_path = "a/2.png" } } };
			// A's comment is 20 characters long.
			Friends(Player(1, "A", 1, "12345678901234567890"), "{\"id\":2,\"name\":\"B\",\"level\":3,\"change_id\":9,\"comment\":\"\",\"sent\":1}");
			Open("BtnFriendList", "FriendList");
			Assert.Equal("2 / 30", TextOf("FriendCount"));
			Assert.Equal(new[] { "A", "B" }, Names());
			Assert.Equal(new[] { "Lv.12", "Lv.3" }, Rows().Select(r => Shown(r, "PlayerLv")));
			// Cut to 14 characters plus "...".
			Assert.Equal("12345678901234...", Shown(Rows()[0], "Comment"));
			var icons = Rows().Select(r => r.transform.Find("Icon").GetComponent<Image>()).ToArray();
			Assert.NotNull(icons[0].sprite);
			// The unknown change leaves the icon transparent.
			Assert.Equal(Color.clear, icons[1].color);
			// Both friends have sent=1, so sending to all is off.
			Assert.False(Enabled("BtnSendAll"));

			Friends();
			Open("BtnFriendList", "FriendList");
			// An empty list shows 0 and the not-registered message.
			Assert.Equal("0 / 30", TextOf("FriendCount"));
			Assert.StartsWith("ともだちが登録されていません", Message());
		}

		[Fact]
		public void SendingFromTheDetailDisablesThatRow()
		{
			Friends(Player(1, "A"), Player(2, "B", 1));
			Open("BtnFriendList", "FriendList");
			// A (sent=0) can still be sent to.
			Assert.True(Enabled("BtnSendAll"));
			Click("A");
			Assert.Equal("A", TextOf("Title"));
			var status = UnityEngine.Object.FindObjectOfType<FriendStatus>().transform;
			Assert.Equal(new[] { "A", "Lv.12" }, new[] { "PlayerName", "PlayerLv" }.Select(t => status.Find(t).GetComponent<Text>().text));
			Tap("BtnSendHapper");
			Assert.StartsWith("ともだちにハッパーを送りました", Message());
			// The gift is sent to the friend's id in the path.
			Assert.Equal("/friend_gift_send/1/", Paths.Last());
			Tap("BtnOk");
			// After A is sent to, every friend has been sent, so the row button and send-all are
			// both disabled.
			Assert.False(Rows()[0].transform.Find("BtnCommon").GetComponent<Button>().interactable);
			Assert.False(Enabled("BtnSendAll"));
		}

		[Fact]
		public void SendAllThenRefreshesTheList()
		{
			Friends(Player(1, "A"));
			Open("BtnFriendList", "FriendList");
			// Written before the tap, so the refresh that follows send-all returns A as already
			// sent.
			Friends(Player(1, "A", 1));
			Tap("BtnSendAll");
			Assert.StartsWith("ともだちにハッパーを送りました", Message());
			// Skip(1) drops the friend_list request made by Open.
			Assert.Equal(new[] { "/friend_gift_send_all/", "/friend_list/" }, Paths.Skip(1));
			Host.Seconds(1f);
			Assert.False(Enabled("BtnSendAll"));
		}

		[Fact]
		public void RefreshedRowsShowTheirNewFriend()
		{
			DataManager.mDataChange = new DataChange { response = new System.Collections.Generic.List<DataChange_Response> { new DataChange_Response { id = 2, element_id = 1, thumbnail_path = "a/2.png" } } };
			// A's unknown change 9 makes its row icon transparent.
			Friends("{\"id\":1,\"name\":\"A\",\"level\":3,\"change_id\":9,\"comment\":\"\",\"sent\":1}", Player(2, "B"));
			Open("BtnFriendList", "FriendList");
			// Row 0 now shows C with change 2, so the icon and frame colours must be restored and
			// the button re-enabled.
			Friends(Player(3, "C"), Player(1, "A", 1), Player(2, "B", 1));
			Tap("BtnSendAll");
			Tap("BtnOk");
			Assert.Equal(new[] { "C", "A", "B" }, Names());
			var row = Rows()[0].transform;
			Assert.Equal(new[] { Color.white, Color.white }, new[] { "Icon", "Frame" }.Select(i => row.Find(i).GetComponent<Image>().color));
			Assert.True(row.Find("BtnCommon").GetComponent<Button>().interactable);
		}

		[Fact]
		public void SearchWithoutAResultGivesNoItem()
		{
			// Both a null result and an empty search object give no item.
			Assert.Null(FriendItemData.Convert4Search(null));
			Assert.Null(FriendItemData.Convert4Search(new DataFriendSearch()));
		}

		[Fact]
		public void ExpelAfterConfirmRemovesTheRow()
		{
			Friends(Player(1, "A"), Player(2, "B"));
			Open("BtnFriendList", "FriendList");
			Click("B");
			// The first BtnExpel opens the confirmation with the friend's name, and the second
			// confirms.
			Tap("BtnExpel");
			Assert.Equal("B", TextOf("PlayerName"));
			Tap("BtnExpel");
			Assert.Equal("解除しました", Message());
			Assert.Equal("/friend_delete/2/", Paths.Last());
			// Only B's row is removed, after the delete request for id 2.
			Assert.Equal(new[] { "A" }, Names());
		}

		[Fact]
		public void SearchScreenShowsRecommendedPlayersAndOwnAppIdInGroupsOfThree()
		{
			DataManager.mDataCore.appid = "123456789";
			List(Api.API.FRIEND_RECCOMEND_LIST, Player(4, "R"), Player(5, "S"));
			Open("BtnFriendSearch", "FriendSearch");
			Assert.Equal(new[] { "R", "S" }, Names());
			// The app id is split into groups of three, each preceded by a space.
			Assert.Equal(" 123 456 789", TextOf("TxtAppID"));
		}

		[Fact]
		public void SearchByAppIdOpensTheRequestDialogAndRequestSends()
		{
			List(Api.API.FRIEND_RECCOMEND_LIST);
			Open("BtnFriendSearch", "FriendSearch");
			Type("InputID", "987654321");
			Tap("BtnSearch");
			Assert.True(Until(() => Active("BtnRequest") != null));
			// The typed id goes into the search path, and the shipped search response supplies the
			// name.
			Assert.Equal("/friend_search/987654321/", Paths.Last());
			Assert.Equal("ともだちA", TextOf("Title"));
			Tap("BtnRequest");
			Assert.Equal("ともだちAさんにともだち申請しました", Message());
			// Applying reuses the searched id.
			Assert.Equal("/friend_apply/987654321/", Paths.Last());
		}

		[Fact]
		public void ApproveAndRejectShowTheirMessagesAndRefreshTheRequests()
		{
			List(Api.API.FRIEND_REQUEST, Player(3, "D"), Player(4, "E"));
			Open("BtnFriendApprove", "FriendApprove");
			Assert.Equal(new[] { "D", "E" }, Names());
			Click("D");
			Assert.Equal("D", TextOf("Title"));
			Tap("BtnApprove");
			// The approval message ends with the platform's newline.
			Assert.Equal("Dさんとともだちになりました" + Environment.NewLine, Message());
			Assert.Equal("/friend_accept/3/", Paths.Last());
			// Written before OK, so the request list fetched after the dialog closes holds only E.
			List(Api.API.FRIEND_REQUEST, Player(4, "E"));
			Tap("BtnOk");
			Assert.True(Until(() => Paths.Last() == "/friend_request/"));
			Assert.Equal(new[] { "E" }, Names());

			Click("E");
			Tap("BtnReject");
			Assert.Equal("おことわりしました", Message());
			Assert.Equal("/friend_dissmiss/4/", Paths.Last());
			// An empty list after the rejection leaves no rows.
			List(Api.API.FRIEND_REQUEST);
			Tap("BtnOk");
			Assert.True(Until(() => Paths.Last() == "/friend_request/"));
			Assert.Empty(Rows());
		}

		[Fact]
		public void CommentStartsFromTheUsersAndOkSendsIt()
		{
			DataManager.mDataUser = new DataUser { response = new DataUser_Response { comment = "よろしく" } };
			Open("BtnFriendComment", "FriendComment");
			Assert.Equal("よろしく", Active("Comment").GetComponent<InputField>().text);
			Type("Comment", "がんばる");
			Tap("BtnSend");
			Assert.Equal("変更しました", Message());
			// Exactly two requests: the comment change, then the user refetch.
			Assert.Equal(new[] { "/user_comment/", "/user_get/" }, Paths);
			// The comment is sent URL-encoded as a form field.
			Assert.Equal("comment=" + Uri.EscapeDataString("がんばる"), Requests[0].Body);
		}

		[Fact]
		public void FriendListPlaysAndMarksTheFriendListTutorial()
		{
			// Only the friend-list tutorial is reset, so this screen plays it.
			PlayerPrefs.SetInt("TUTORIAL_FRIEND_LIST", 0);
			Friends(Player(1, "A"));
			Open("BtnFriendList", "FriendList");
			// Rows are not built while the tutorial is running.
			Assert.Empty(Rows());
			Assert.True(Until(() => Active("ScreenOverlay").GetComponent<Button>().interactable));
			Tap("ScreenOverlay");
			Assert.True(Until(() => Rows().Length == 1));
			Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL_FRIEND_LIST"));
			// Another screen's tutorial flag is left unset.
			Assert.Equal(0, PlayerPrefs.GetInt("TUTORIAL_HENSHIN_LIST"));
		}
	}
}
