/*
 * Drives the lottery scenes against the test host: the list of lotteries, the confirmation dialog,
 * the draw animation and the results screen. The constructor loads the character masters and the
 * owned list from the default responses, so every test starts with the same owned characters.
 * OpenList answers the LOT request and waits for the list. Drawn writes the result asset that the
 * play and result scenes read, so those scenes can be loaded without a draw. Click and Tap press a
 * control and then let time pass so that dialogs settle before the assertions.
 */
using System.IO;
using System.Linq;
using Lot;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class LotTests : GameTest
	{
		/// <summary>The masters (changes 1 to 3, rarity 3, 2, 1) and the owned list (user changes 11: change 1, 12: change 2) are loaded.</summary>
		public LotTests()
		{
			DataManager.Init();
			// A value of 1 marks the lottery tutorial as seen; the Menu tutorial test shows that 0
			// brings up a tutorial overlay, which would cover the list.
			PlayerPrefs.SetInt("TUTORIAL_LOT", 1);
			foreach (var api in new[] { Api.API.CHANGE_GET_LIST, Api.API.CHANGE_HAVE_LIST })
				DataManager.LoadJsonToData(api, File.ReadAllText(Path.Combine(Server.GameServer.DefaultResponses, Api.GetApiName(api).Trim('/') + ".json")));
		}

		/// <summary>
		/// Each call loads the resource asset that the lottery scenes read, so what Drawn writes
		/// here is what LotPlay and LotResult show.
		/// </summary>
		static LotResultListData Result { get { return Resources.Load<LotResultListData>("Lot/Data/LotResultListData"); } }
		static LotListItem[] Items() { return Object.FindObjectsOfType<LotListItem>(); }
		static T Part<T>(Component c, string child) { return c.transform.Find(child).GetComponent<T>(); }

		/// <summary>The happer lottery (free when free is 1, 100 a draw) and the gem lottery (5 a draw).</summary>
		static void OpenList(int free = 0)
		{
			// With use_count 100, the ten-draw costs 10 × 100 = 1,000, the figure the confirmation
			// test expects; happer 1200 and gem 50 become the held counts the dialog shows.
			Respond(Api.API.LOT, "{\"status\":\"success\",\"happer\":1200,\"gem\":50,\"response\":[{\"lot_type\":1,\"lot_banner_path\":\"lot/a.png\",\"free\":" + free
				+ ",\"description\":\"A\",\"use_count\":100},{\"lot_type\":2,\"lot_banner_path\":\"lot/b.png\",\"free\":0,\"description\":\"B\",\"use_count\":5}]}");
			Load("Lot");
			Assert.True(Until(() => Items().Length == 2 && Items().All(i => !Part<Image>(i, "Progress").gameObject.activeSelf)));
		}

		static void Click(Button button)
		{
			// onClick.Invoke runs the listeners even when the button is not interactable, and the
			// half second after it lets the opened dialog finish appearing.
			button.onClick.Invoke();
			Host.Seconds(0.5f);
		}

		/// <summary>What the draw leaves: (change_id, user_change_id, happer) each.</summary>
		static void Drawn(params (int change, int user, int happer)[] drops)
		{
			// oldList keeps the owned list from before the draw, so the results can be compared
			// with what was owned already.
			Result.oldList = DataManager.mDataUserChange.response;
			Result.dataList = drops.Select(d =>
			{
				var r = ScriptableObject.CreateInstance<LotResultData>();
				(r.change_id, r.user_change_id, r.happer) = d;
				return r;
			}).ToList();
		}

		[Fact]
		public void ListHasOneItemPerLotteryWithItsBannerFreeBadgeAndArtwork()
		{
			OpenList(free: 1);
			var items = Items();
			Assert.Equal(new[] { "/lot/", "/lot/a.png", "/lot/b.png" }, Paths.Where(p => p.StartsWith("/lot")));
			Assert.All(items, i => Assert.NotSame(i.HapperBg.texture, i.GetComponent<RawImage>().texture));
			Assert.Equal(new[] { true, false }, items.Select(i => Part<Image>(i, "Free").enabled));
			Assert.Equal(new[] { items[0].HapperOne, items[1].SpecialOne }, items.Select(i => i.BtnOne.image.sprite));
			Assert.Equal(new[] { items[0].HapperTen, items[1].SpecialTen }, items.Select(i => i.BtnTen.image.sprite));
		}

		[Fact]
		public void ConfirmationShowsCostAndHeldCurrencyCloseReenablesAndPlaySendsTheChosenDraw()
		{
			OpenList(free: 1);
			Click(Items()[0].BtnTen);
			Assert.Equal("10回 ハッパーくじびき", TextOf("Title"));
			Assert.Equal("A", TextOf("Desc"));
			Assert.Equal("10回：<color=\"#52A752\">1,000枚</color>", TextOf("Count"));
			Assert.Equal("ハッパー：1,200枚", TextOf("HaveCountHapper"));
			Assert.False(Active("HaveCountGem").GetComponent<Text>().enabled);
			Assert.All(Items(), i => Assert.False(i.BtnOne.interactable));
			Tap("BtnClose");
			Assert.Null(Active("BtnPlay"));
			Assert.All(Items(), i => Assert.True(i.BtnOne.interactable && i.BtnTen.interactable));

			// Each pair of lottery and button maps to the endpoint the play must send; the gem
			// ten-draw comes last, which is the draw the checks after the loop see.
			foreach (var (item, ten, path) in new[] { (0, false, "/lot_nm_1/"), (0, true, "/lot_nm_10/"), (1, false, "/lot_sp_1/"), (1, true, "/lot_sp_10/") })
			{
				if (Scene != "Lot") OpenList(free: 1);
				Click(ten ? Items()[item].BtnTen : Items()[item].BtnOne);
				if (path == "/lot_nm_1/") Assert.Equal("<color=\"#52A752\">1日1回無料！</color>", TextOf("Count"));
				var owned = DataManager.mDataUserChange.response;
				Tap("BtnPlay");
				Assert.True(Until(() => Scene == "LotPlay"));
				Assert.Equal(new[] { path, "/change_have_list/" }, Paths.TakeLast(2));
				// The asset must hold the very list object that was owned before the tap, not the
				// list refreshed by the change_have_list call.
				Assert.Same(owned, Result.oldList);
			}
			Assert.True(Result.isGem);
			Assert.Equal(new[] { 3, 2 }, Result.dataList.Select(d => d.change_id));
		}

		[Fact]
		public void AReusedConfirmationShowsTheNewHeldCountOfTheCurrencySpent()
		{
			OpenList();
			Click(Items()[1].BtnOne);
			Assert.Equal("ほうせき：50個", TextOf("HaveCountGem"));
			var dialog = Object.FindObjectOfType<LotDialog>();
			foreach (var (type, held, shown, text) in new[] { (LotDialogModel.TYPE_LOT.HAPPAR10, 900, "HaveCountHapper", "ハッパー：900枚"), (LotDialogModel.TYPE_LOT.GEM1, 40, "HaveCountGem", "ほうせき：40個") })
			{
				dialog.Data = new LotDialogModel { lotType = type, haveCount = held };
				dialog.StartCoroutine(dialog.Show());
				Host.Frame();
				Assert.Equal(text, TextOf(shown));
				Assert.True(Active(shown).GetComponent<Text>().enabled);
			}
		}

		[Fact]
		public void AFailedDrawShowsTheErrorAndReenablesTheList()
		{
			Respond(Api.API.LOT_NM_1, "{\"status\":\"error\",\"response\":{\"title\":\"T\",\"message\":\"M\"}}");
			OpenList();
			Click(Items()[0].BtnOne);
			Tap("BtnPlay");
			Assert.True(Until(() => Active("DialogError") != null));
			Assert.Equal("Lot", Scene);
			Assert.True(Items()[0].BtnOne.interactable);
		}

		[Fact]
		public void TreeTapPlaysTheDrawASingleResultRevealsByRarityAndTheEndLoadsResults()
		{
			Drawn((1, 13, 0));
			Load("LotPlay");
			// played is the animator's own list, so triggers fired after this line show up in it.
			var played = Object.FindObjectOfType<GachaEffect>().GetComponent<Animator>().played;
			Assert.Null(Active("BtnGachaEnd"));
			Tap("TapTree");
			Assert.True(Until(() => Active("BtnGachaEnd") != null));
			// Change 1 has rarity 3 in the masters, and a single result of it plays the rare
			// effect before the end button appears.
			Assert.Equal(new[] { "Happer", "Get", "EffectRare" }, played);
			Tap("BtnGachaEnd");
			Assert.True(Until(() => Scene == "LotResult"));

			Drawn((1, 13, 0), (2, 14, 0));
			Load("LotPlay");
			played = Object.FindObjectOfType<GachaEffect>().GetComponent<Animator>().played;
			Tap("TapTree");
			Assert.True(Until(() => Scene == "LotResult"));
			Assert.Equal(new[] { "Happer" }, played);
		}

		[Fact]
		public void AnEffectStartedAgainAfterASkipPlaysItsFallingSequence()
		{
			Drawn((1, 13, 0), (2, 14, 0));
			Load("LotPlay");
			var gacha = Object.FindObjectOfType<GachaEffect>();
			var anim = gacha.GetComponent<Animator>();
			Assert.Null(Player.Commands.Tap("TapTree"));
			Assert.Null(Player.Commands.Tap("BtnSkip"));
			Host.Frame();
			// The skip stops the animator at speed 0; starting the effect again and tapping must
			// bring it back to 1 within two frames.
			Assert.Equal(0f, anim.speed);
			gacha.StartGacha(0, false, false, false);
			gacha.OnTap();
			Host.Frames(2);
			Assert.Equal(1f, anim.speed);
		}

		[Fact]
		public void ResultsPutNewFirstMarkSkillUpOrExchangeSkipRevealsAllLongPressOpensDetailAndOkReturns()
		{
			// User changes 11 and 12 are owned already. The only drop that carries happer (change
			// 2, 30) is the Exchange one, and the two New badges come before the other two.
			Drawn((1, 11, 0), (3, 20, 0), (1, 21, 0), (2, 12, 30));
			Load("LotResult");
			Assert.True(Until(() => Active("BtnGachaEnd") != null));
			Tap("BtnSkip");
			Tap("BtnGachaEnd");
			Assert.True(Until(() => Active("BtnOk") != null, 3f));
			Host.Seconds(1.5f);
			Assert.Null(Active("BtnSkip"));
			var slots = Object.FindObjectsOfType<LotHenshin>();
			Assert.All(slots, s => Assert.Equal(Color.gray, Part<Image>(s, "Icon").color));
			var badges = slots.Select(s => s.HenshinData.id + new[] { "New", "SkillUp", "Exchange" }.Single(b => Part<Image>(s, b).enabled)).ToArray();
			Assert.Equal(new[] { "1New", "3New" }, badges.Take(2).OrderBy(b => b));
			Assert.Equal(new[] { "1SkillUp", "2Exchange" }, badges.Skip(2).OrderBy(b => b));

			// A pointer down with no pointer up, held for 0.6 s, counts as a long press and opens
			// the character detail.
			Part<LongPress>(slots.First(s => s.HenshinData.id == 1), "Icon").OnPointerDown(null);
			Host.Seconds(0.6f);
			Assert.NotNull(Active("ChangeDetailScreen"));
			Tap("BtnOk");
			Assert.True(Until(() => Scene == "Lot"));
		}
	}
}
