/*
 * Drives the character list, detail, sort, page jump, equip, favourite and training screens
 * through taps, then checks the texts, markers and requests that result. A test may first replace
 * a server answer with Respond, using JSON that Entries builds from the shipped answer file. It
 * then calls Open, which loads masters, owned copies and the user before the Change scene opens.
 * Open's three requests come first, so checks on what an action sent skip the first three recorded
 * paths.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Change;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ChangeTests : GameTest
	{
		/// <summary>The shipped answer of api with count copies of its first entry, each changed by set (1-based).</summary>
		static string Entries(Api.API api, int count, Action<JsonNode, int> set)
		{
			var root = JsonNode.Parse(File.ReadAllText(Path.Combine(Server.GameServer.DefaultResponses, Api.GetApiName(api).Trim('/') + ".json")));
			var list = new JsonArray();
			for (int i = 1; i <= count; i++)
			{
				var entry = root["response"][0].DeepClone();
				set(entry, i);
				list.Add(entry);
			}
			root["response"] = list;
			return root.ToJsonString();
		}
		/// <summary>Characters 1..count with number i and the given rarity, element and name.</summary>
		static string Masters(int count, Func<int, int> rarity = null, Func<int, int> element = null, Func<int, string> name = null)
		{
			return Entries(Api.API.CHANGE_GET_LIST, count, (c, i) =>
			{
				c["id"] = i; c["no"] = i; c["rarity"] = rarity == null ? 1 : rarity(i);
				c["element_id"] = element == null ? 0 : element(i); c["name"] = name == null ? "c" + i : name(i);
			});
		}
		/// <summary>Owned copies 11.. of the given characters.</summary>
		static string Owned(params int[] changeIds)
		{
			// Copy ids start at 11. For example, Owned(1, 2, 1) gives copy 11 of character 1, copy
			// 12 of character 2 and copy 13 of character 1 again.
			return Entries(Api.API.CHANGE_HAVE_LIST, changeIds.Length, (c, i) => { c["id"] = 10 + i; c["change_id"] = changeIds[i - 1]; });
		}

		/// <summary>Loads what Title leaves (master versions, masters, owned list, user), then opens the list as the navigation bar does (page 1).</summary>
		static void Open()
		{
			foreach (var version in new[] { "VER_CHANGE", "VER_ENEMY", "VER_QUEST" }) PlayerPrefs.SetString(version, "1");
			DataManager.Init();
			bool done = false;
			var webs = new[] { Api.API.CHANGE_GET_LIST, Api.API.CHANGE_HAVE_LIST, Api.API.USER_GET }
				.Select(api => WebConnect.Create(api, WebConnect.Type.GET)).ToList();
			// Only the USER_GET request, the last in the list, sets done, so the wait ends on its
			// success alone.
			webs.Last().success.AddListener((key, data) => done = true);
			WebConnect.MultiRequest(webs);
			Assert.True(Until(() => done));
			SelectedChangeData.Page = 1;
			Load("Change");
			Host.Seconds(2f);
		}

		/// <summary>
		/// Slots reads the ChangeItems under one page object, Page00 by default. Slot throws when
		/// no loaded item has the copy id, as First does when nothing matches.
		/// </summary>
		static ChangeItem[] Slots(string page = "Page00") { return Active(page).GetComponentsInChildren<ChangeItem>(); }
		static ChangeItem Slot(int userChangeId) { return UnityEngine.Object.FindObjectsOfType<ChangeItem>().First(i => i.Data.userChangeID == userChangeId); }
		static bool Marked(ChangeItem item, string marker) { return item.transform.Find(marker).GetComponent<Image>().enabled; }

		[Fact]
		public void ListHasASlotPerOwnedCopyAndPerMissingCharacterInEvenPagesWithMarkers()
		{
			// Forty-five characters with characters 1 and 2 owned leave 43 missing ones. With the
			// three owned copies that makes 46 slots, split 16, 15 and 15 with no fourth page, and
			// the total count reads 3 owned of 46.
			Respond(Api.API.CHANGE_GET_LIST, Masters(45));
			Respond(Api.API.CHANGE_HAVE_LIST, Owned(1, 2, 1));
			// Character 2 is stored as a favourite, and character 1 is marked seen through the
			// PlayerPrefs key that is its number.
			PlayerPrefs.SetString("favorite_key", "[2]");
			PlayerPrefs.SetInt("1", 1);
			Open();

			Assert.Equal(new[] { 16, 15, 15 }, new[] { "Page00", "Page01", "Page02" }.Select(p => Slots(p).Length));
			Assert.Null(Active("Page03"));
			// The copies of character 1 come first (11, then 13), then copy 12 of character 2,
			// then the first missing character, whose copy id is 0.
			Assert.Equal(new[] { 11, 13, 12, 0 }, Slots().Take(4).Select(s => s.Data.userChangeID));
			Assert.Equal("3/46", TextOf("ChangeTotalCount"));
			// Equipped 11 is marked though seen; its seen twin 13 is not; unseen 12 is new; the missing one has none.
			Assert.Equal(new[] { true, false, true, false }, Slots().Take(4).Select(s => Marked(s, "Status")));
			Assert.Equal(new[] { false, false, true, false }, Slots().Take(4).Select(s => Marked(s, "Favorite")));
			Assert.Equal("1", TextOf("TxtPage"));
		}

		[Fact]
		public void TappingAnOwnedSlotOpensItsDialogAMissingOneNothingAndALongPressTheDetail()
		{
			Open();
			Tap("Slot02");
			Assert.Null(Active("ChangeItemDialog(Clone)"));
			Tap("Slot01");
			Assert.NotNull(Active("ChangeItemDialog(Clone)"));
			Assert.Equal("みず", TextOf("ChangeName"));
			Assert.Equal("Lv.1", TextOf("ChangeLv"));
			Assert.Equal("10%", TextOf("SkillLv"));
			Assert.True(Active("BtnTraining").GetComponent<Button>().interactable);
			Tap("BtnClose");
			Assert.Null(Active("ChangeItemDialog(Clone)"));

			// A press that is never released opens, after half a second, the detail of copy 12,
			// which is character number 2.
			Slot(12).OnPointerDown(null);
			Host.Seconds(0.5f);
			Assert.Equal("No.2", TextOf("TextChangeNo"));
		}

		[Fact]
		public void DetailShowsTheChosenCharacterMarksItSeenAndClosesBackToTheList()
		{
			Open();
			Tap("Slot00");
			Tap("BtnDetail");
			Assert.Null(Active("ChangeItemDialog(Clone)"));
			Assert.Equal(new[] { "No.1", "ほのお", "こうげき", "Lv.1", "10%", "5ターン", "敵1体に攻撃力の1.5倍のダメージ", "(<color=green>×1.200</color>)" },
				new[] { "TextChangeNo", "TextChangeName", "TextChangeType", "TextChangeLv", "TextSkillLv", "TextTurn", "TextSkillDescript", "TextLabelAttack" }.Select(TextOf));
			Assert.Equal(new[] { "StarOn", "StarOn", "StarOn", "StarOff", "StarOff", "StarOff" },
				Enumerable.Range(1, 6).Select(i => Active("ImageStar" + i).GetComponent<Image>().sprite.name));
			Assert.Equal(new[] { "b", "c", "c", "d", "fire" },
				new[] { "ImageAtk", "ImageDef", "ImageHp", "ImageRec", "ImageChangeFrame" }.Select(n => Active(n).GetComponent<Image>().sprite.name));
			// Opening the detail stores 1 under the character number's key, which is the seen mark
			// that the list reads.
			Assert.Equal(1, PlayerPrefs.GetInt("1"));
			Tap("BtnClose");
			Assert.Null(Active("TextChangeNo"));
			Assert.Equal("Change", Scene);
		}

		[Fact]
		public void SortOrdersByEachKeyThenNumber()
		{
			// Characters 1 to 4 get rarity 2, 4, 1, 3, element 3, 0, 2, 1 and names d, b, c, a.
			// Copies 11 to 13 own characters 1 to 3 at levels 2, 10, 1 and skill 20%, 5%, 40%, and
			// character 4 is missing.
			string[] names = { "d", "b", "c", "a" };
			Respond(Api.API.CHANGE_GET_LIST, Masters(4, i => new[] { 2, 4, 1, 3 }[i - 1], i => new[] { 3, 0, 2, 1 }[i - 1], i => names[i - 1]));
			Respond(Api.API.CHANGE_HAVE_LIST, Entries(Api.API.CHANGE_HAVE_LIST, 3, (c, i) =>
			{
				c["id"] = 10 + i; c["change_id"] = i; c["change_lv"] = "Lv." + new[] { 2, 10, 1 }[i - 1]; c["change_skill_lv"] = new[] { 20, 5, 40 }[i - 1] + "%";
			}));
			Open();
			// Orders are written as character numbers. Level and skill run from high to low with
			// the missing character 4 last; for example, levels 10, 2, 1 give 2134. Attribute
			// starts from element 0 (2431), rarity runs 4, 3, 2, 1 (2413), name runs a, b, c, d
			// (4231), and number restores 1234.
			foreach (var sort in new[] { ("BtnLv", "2134"), ("BtnSkillLv", "3124"), ("BtnAttr", "2431"), ("BtnRare", "2413"), ("BtnName", "4231"), ("BtnNo", "1234") })
			{
				Tap("BtnSort");
				Tap(sort.Item1);
				Host.Seconds(0.5f);
				Assert.Equal(sort.Item2, string.Concat(Slots().Select(s => s.Data.changeNum)));
			}
		}

		[Fact]
		public void PageJumpMovesToTheAskedPageClampedToTheFirstAndLast()
		{
			Respond(Api.API.CHANGE_GET_LIST, Masters(45));
			Open();
			// Each pair is the text typed and the page expected: 3 stays 3, an empty entry gives
			// page 1, and 9, past the last page, gives 3.
			foreach (var ask in new[] { ("3", "3"), ("", "1"), ("9", "3"), ("2", "2") })
			{
				Tap("BtnPage");
				Type("InputNum", ask.Item1);
				Tap("BtnSet");
				Host.Seconds(3f);
				Assert.Equal(ask.Item2, TextOf("TxtPage"));
			}
			Tap("BtnPage");
			Tap("BtnLast");
			Host.Seconds(3f);
			Assert.Equal("3", TextOf("TxtPage"));
		}

		[Fact]
		public void EquipSendsTheCopyRefreshesListAndUserMovesTheMarkerAndTheStatus()
		{
			PlayerPrefs.SetInt("1", 1);
			PlayerPrefs.SetInt("2", 1);
			Open();
			// The answer is replaced after Open, so only the user_get sent after equipping reports
			// copy 12 as equipped.
			Respond(Api.API.USER_GET, File.ReadAllText(Path.Combine(Server.GameServer.DefaultResponses, "user_get.json")).Replace("\"user_change_id\": 11", "\"user_change_id\": 12"));
			Tap("Slot01");
			Tap("BtnSetting");
			Host.Seconds(2f);
			// After Open's three requests, equipping sends change_equip and then reloads the owned
			// list and the user, in that order.
			Assert.Equal(new[] { "/change_equip/", "/change_have_list/", "/user_get/" }, Paths.Skip(3));
			Assert.Equal("user_change_id=12", Requests[3].Body);
			Assert.False(Marked(Slot(11), "Status"));
			Assert.True(Marked(Slot(12), "Status"));
			Assert.Equal(12, DataManager.mDataCore.user_change_status.id);
			Assert.Equal("みず", DataManager.mDataCore.user_change_status.name);

			Respond(Api.API.CHANGE_EQUIP, "{\"status\":\"error\",\"response\":{\"title\":\"装備できません\",\"message\":\"m\"}}");
			Tap("Slot00");
			Tap("BtnSetting");
			Host.Seconds(2f);
			Assert.Equal("装備できません", TextOf("TextTitle"));
			Assert.Equal(12, DataManager.mDataCore.user_change_status.id);
		}

		[Fact]
		public void FavouritesKeepTheLastFiveIdsOldestDroppedFirstAndMarkThem()
		{
			Respond(Api.API.CHANGE_GET_LIST, Masters(6));
			Respond(Api.API.CHANGE_HAVE_LIST, Owned(1, 2, 3, 4, 5, 6));
			Open();
			// Six distinct characters are favourited (Item01 is tapped twice) but only five ids
			// are kept, so character 1, the first added, is dropped and Item00 loses its marker.
			foreach (var item in new[] { "Item00", "Item01", "Item02", "Item03", "Item04", "Item01", "Item05" })
			{
				Tap(item);
				Tap("BtnFavorite");
				Tap("BtnOk");
			}
			Assert.Equal("[2,3,4,5,6]", PlayerPrefs.GetString(ChangeScroll.FAVORITE_KEY));
			Assert.False(Marked(Active("Item00").GetComponent<ChangeItem>(), "Favorite"));
			Assert.True(Marked(Active("Item05").GetComponent<ChangeItem>(), "Favorite"));
		}

		[Fact]
		public void TrainingSendsTheHapperShowsTheLevelUpOrElseRefreshesTheInfo()
		{
			Open();
			Tap("Slot00");
			Tap("BtnTraining");
			Assert.Equal("ChangeTraining", Scene);
			Assert.Equal("ほのお", TextOf("TextChangeName"));

			// With nothing typed, training is refused with a dialog and no request is sent, so the
			// path count stays at Open's three.
			Tap("ButtonTraining");
			Assert.Equal("ハッパー枚数未入力", TextOf("TextTitle"));
			Assert.Equal(3, Paths.Count());

			Type("InputField", "50");
			Tap("ButtonTraining");
			Assert.True(Until(() => Active("PanelUp") != null));
			// The paths are compared sorted, so the order in which the three were sent is not
			// checked.
			Assert.Equal(new[] { "/change_have_list/", "/change_training/", "/user_get/" }, Paths.Skip(3).OrderBy(p => p));
			Assert.Contains("{\"user_change_id\":\"11\",\"happer\":50}", Requests.First(r => r.Path == "/change_training/").Body);
			Assert.Null(Active("PanelSet"));
			Assert.Equal("Lv.1 → Lv.2", Active("PanelUp").transform.Find("ImageChangeLv/TextChangeLv").GetComponent<Text>().text);
			Assert.Equal("  1.2→", Active("PanelStatusOldValue").transform.Find("TextLabelAttack").GetComponent<Text>().text);
			Assert.Equal("b", Active("PanelStatusNewRank").transform.Find("ImageAtk").GetComponent<Image>().sprite.name);
			Tap("ButtonOk");
			Assert.NotNull(Active("PanelSet"));

			// With change_lv_id 1 the level stays at 1, so no PanelUp appears. The owned list now
			// reports 1500 for the next level, which is shown with a thousands separator.
			Respond(Api.API.CHANGE_TRAINING, File.ReadAllText(Path.Combine(Server.GameServer.DefaultResponses, "change_training.json")).Replace("\"change_lv_id\": 2", "\"change_lv_id\": 1"));
			Respond(Api.API.CHANGE_HAVE_LIST, Entries(Api.API.CHANGE_HAVE_LIST, 1, (c, i) => c["next_lv_happer"] = 1500));
			Tap("ButtonNextLevel");
			Assert.True(Until(() => TextOf("TextNextLevel") == "1,500"));
			Assert.Contains("\"happer\":100}", Requests.Last(r => r.Path == "/change_training/").Body);
			Assert.Null(Active("PanelUp"));
			Assert.False(Active("ButtonNextLevel").GetComponent<Button>().interactable);
		}
	}
}
