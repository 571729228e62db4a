// Stand-in for the Unity scenes' contents: the scene-table entries for the Friend screens.
using System.Reflection;
using Friend;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	static partial class SceneTable
	{
		/// <summary>The hub: its four buttons call Friend.OnClick with their order.</summary>
		static void Friend()
		{
			Bars();
			var hub = Add<global::Friend.Friend>();
			string[] buttons = { "BtnFriendList", "BtnFriendSearch", "BtnFriendApprove", "BtnFriendComment" };
			for (int i = 0; i < buttons.Length; i++)
			{
				int type = i;
				Add<Button>("Friend/" + buttons[i]).onClick.AddListener(() => hub.OnClick(type));
			}
		}

		static void FriendList()
		{
			Bars();
			Add<global::Friend.FriendList>();
			Row("FriendList");
			Titles(Dialogs(typeof(FriendDetailDialog), typeof(FriendExpelDialog)));
		}

		static void FriendSearch()
		{
			Bars();
			Add<global::Friend.FriendSearch>();
			Row("FriendSearch");
			Titles(Dialogs(typeof(FriendRequestDialog)));
		}

		static void FriendApprove()
		{
			Bars();
			Add<global::Friend.FriendApprove>();
			Row("FriendApprove");
			Titles(Dialogs(typeof(FriendApproveDialog)));
		}

		static void FriendComment()
		{
			Bars();
			var screen = Add<global::Friend.FriendComment>();
			Add<Button>("FriendComment/BtnSend").onClick.AddListener(screen.OnClick);
		}

		/// <summary>Each Friend screen has the system panels and the navigation and status bars, before its own back button target is set.</summary>
		static void Bars()
		{
			SystemObjects();
			NavigationAndStatus();
		}

		/// <summary>The list's row template and the format texts it holds.</summary>
		static void Row(string screen)
		{
			var row = Add<FriendItem>(screen + "/ItemList/Item");
			var item = row.transform;
			item.Find("PlayerName").GetComponent<Text>().text = "{0}";
			item.Find("PlayerLv").GetComponent<Text>().text = "Lv.{0}";
			item.Find("Comment").GetComponent<Text>().text = "{0}";
			Sprites(row, "Frames");
			Sprites(row, "BtnImages");
		}

		/// <summary>The dialogs' titles hold the player's name as their format; the FriendStatus of the others holds its texts' formats and its frames.</summary>
		static void Titles(DialogCreator.DialogController dialogs)
		{
			foreach (var d in dialogs.Dialogs)
			{
				if (d.name == "FriendExpelDialog")
				{
					d.transform.Find("PlayerName").GetComponent<Text>().text = "{0}";
					continue;
				}
				d.transform.Find("Title").GetComponent<Text>().text = "{0}";
				var status = d.transform.Find("Status");
				foreach (var (text, format) in new[] { ("PlayerName", "{0}"), ("PlayerLv", "Lv.{0}"), ("StarCount", "{0}"), ("ChangeCount", "{0}") })
					status.Find(text).GetComponent<Text>().text = format;
				Sprites(status.GetComponent<FriendStatus>(), "Frames");
			}
		}

		/// <summary>Fills a serialized sprite array with blank sprites named after the field, as the art would.</summary>
		static void Sprites(Component component, string field)
		{
			var sprites = (Sprite[])component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(component);
			for (int i = 0; i < sprites.Length; i++) sprites[i] = new Sprite { name = field + i };
		}
	}
}
