/*
 * Drives the shop scene against the test server and a scripted billing helper. The constructor
 * sets the shop tutorial flag and loads the scene. OpenGemShop waits until both products can be
 * bought, BuySecond buys the second row, and Message waits for the dialog that reports the
 * outcome. Static settings on AndroidBillingHelper choose whether billing connects, how long it
 * takes to start and which purchase it returns. Respond sets each server reply before the tap that
 * sends the request.
 */
using System.Linq;
using Shop;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ShopTests : GameTest
	{
		public ShopTests()
		{
			DataManager.Init();
			PlayerPrefs.SetInt("TUTORIAL_SHOP", 1);
			Load("Shop");
		}

		static string Ok(string fields) { return "{\"status\":\"success\"," + fields + "}"; }
		/// <summary>
		/// Inactive rows are included and sorted by product id, so index 1 is the second product
		/// whatever the layout order.
		/// </summary>
		static ShopItem[] Rows() { return ShopGemBuy.instance.GetComponentsInChildren<ShopItem>(true).OrderBy(r => r.Data.id).ToArray(); }
		static Button Buy(ShopItem row) { return row.transform.Find("ButtonGemBuy").GetComponent<Button>(); }
		static void OpenGemShop()
		{
			Tap("ButtonShopGem");
			Assert.True(Until(Buyable));
		}
		static void BuySecond()
		{
			Buy(Rows()[1]).onClick.Invoke();
			Host.Seconds(0.5f);
		}
		/// <summary>
		/// The shop counts as ready only with exactly two rows and every buy button enabled.
		/// </summary>
		static bool Buyable() { return Rows().Length == 2 && Rows().All(r => Buy(r).interactable); }
		static string Message()
		{
			Assert.True(Until(() => Active("Msg") != null));
			return TextOf("Msg");
		}

		[Fact]
		public void GemShopListsOneRowPerProductAndClosesWhenBillingCannotConnect()
		{
			OpenGemShop();
			Assert.Contains("/shop_get_items/", Paths);
			Assert.Equal("<color=\"#FECB24\">ほうせき</color>\n<size=22><color=\"#3C1809\">50個 + おまけ5個</color></size>\n<color=\"#FFFFFF\">価格：1,200円</color>",
				Rows()[1].transform.Find("Text").GetComponent<Text>().text);
			Assert.Equal(new[] { "", "初回ボーナス" }, Rows().Select(r => r.transform.Find("Image/TextBonusTitle").GetComponent<Text>().text));
			Assert.Equal("はじめての購入でおまけ", Rows()[1].transform.Find("Image/TextBonus").GetComponent<Text>().text);

			Tap("ButtonClose");
			// When billing cannot connect, the next open shows the connect error, and OK closes
			// the gem shop.
			AndroidBillingHelper.Connectable = false;
			Tap("ButtonShopGem");
			Assert.Equal("GooglePlayへ接続できませんでした\nしばらく経ってから再接続お願いします\n", Message());
			Tap("BtnOk");
			Assert.Null(Active("ShopGemBuy"));
		}

		[Fact]
		public void ASlowBillingSetUpIsAwaitedBeforeItsConnectErrorIsRead()
		{
			// Set-up takes a second here; the error must still come, and no buy button may become
			// enabled in the meantime.
			AndroidBillingHelper.InitSeconds = 1f;
			AndroidBillingHelper.Connectable = false;
			Tap("ButtonShopGem");
			Assert.Equal("GooglePlayへ接続できませんでした\nしばらく経ってから再接続お願いします\n", Message());
			Assert.False(Rows().Any(r => Buy(r).interactable));
		}

		[Fact]
		public void UnpaidPurchaseIsCancelledAndAPaidOneIsSentRetriedAndCredited()
		{
			OpenGemShop();
			// No TestPurchase is set, so the purchase comes back unpaid and is cancelled before
			// any buy request is sent.
			BuySecond();
			Assert.Equal("購入をキャンセルしました", Message());
			Assert.DoesNotContain(Paths, p => p.StartsWith("/shop_buy_item"));
			Tap("BtnOk");
			Assert.True(Buyable());
			Assert.Null(Active("ShopGemBuy"));

			Respond(Api.API.SHOP_BUY_ITEM, Ok("\"gem\":105,\"happer\":1300"));
			OpenGemShop();
			string server = Api.API_SERVER;
			var stopped = new Server.GameServer();
			stopped.Dispose();
			// A disposed server leaves a URL that nothing answers, so the first buy request fails
			// and a retry is offered.
			Api.API_SERVER = stopped.Url;
			AndroidBillingHelper.TestPurchase = new GooglePurchaseTemplate { orderId = "GPA.1", token = "tok", signature = "sig" };
			BuySecond();
			Assert.True(Until(() => Active("BtnRetry") != null));
			// The real server is put back before the retry, so the request sent again gets the
			// reply set above.
			Api.API_SERVER = server;
			Tap("BtnRetry");
			Assert.Equal("購入が完了しました", Message());
			// The product's id goes in the path, and the body carries its product id plus the
			// purchase's order id and signature.
			var buy = Requests.Single(r => r.Path == "/shop_buy_item/2/");
			Assert.Contains("\"product_id\":\"gem_50\"", buy.Body);
			Assert.Contains("\"orderId\":\"GPA.1\"", buy.Body);
			Assert.Contains("\"signature\":\"sig\"", buy.Body);
			Assert.Equal("105", TextOf("TextGem"));
			Assert.Equal("1,300", TextOf("TextHapper"));
		}

		[Fact]
		public void RecoveryRefillsStaminaWithAGem()
		{
			Respond(Api.API.GEM_RECOVER, Ok("\"gem\":49,\"response\":{\"stamina\":30,\"stamina_max\":30,\"recovery_finish_time\":0,\"recovery_time\":300}"));
			Tap("ButtonShopStamina");
			Tap("ButtonRecovery");
			Assert.Equal("ほうせきをつかって\nスタミナを回復しました\n", Message());
			Assert.Contains("/gem_recover/", Paths);
			Assert.Equal(30, DataManager.mDataCore.stamina);
			Assert.Equal("49", TextOf("TextGem"));
			Tap("BtnOk");
			Assert.Null(Active("ShopRecover"));
		}

		[Fact]
		public void ExchangeShowsTheHapperPerGemAndTradesOne()
		{
			Respond(Api.API.GEM_HAPPER_COUNT, Ok("\"response\":{\"happer\":120}"));
			Respond(Api.API.GEM_HAPPER_EXCHANGE, Ok("\"gem\":49,\"happer\":1320"));
			Tap("ButtonShopHapper");
			Assert.True(Until(() => Active("ShopExchange") != null));
			Assert.Equal("ほうせき<color=\"#0099FD\">1個</color>と\nハッパー<color=\"#009946\">120枚</color>を交換します\n", TextOf("HapperCount"));
			Tap("ButtonExchange");
			Assert.Equal("ほうせきとハッパーを交換しました", Message());
			// Exactly these two requests, in order: the rate is fetched when the exchange screen
			// opens, and the trade is sent when its button is tapped.
			Assert.Equal(new[] { "/gem_happer_count/", "/gem_happer_exchange/" }, Paths);
			Assert.Equal("49", TextOf("TextGem"));
			Assert.Equal("1,320", TextOf("TextHapper"));
		}
	}
}
