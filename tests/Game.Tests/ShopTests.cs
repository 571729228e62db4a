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

		static ShopItem[] Rows() { return Object.FindObjectsOfType<ShopItem>(); }
		static bool Buyable() { return Rows().Length == 2 && Rows().All(r => r.transform.Find("ButtonGemBuy").GetComponent<Button>().interactable); }
		static void OpenGemShop()
		{
			Tap("ButtonShopGem");
			Assert.True(Until(Buyable));
		}

		[Fact]
		public void UnpaidPurchaseIsCancelled()
		{
			OpenGemShop();
			Rows()[0].transform.Find("ButtonGemBuy").GetComponent<Button>().onClick.Invoke();
			Host.Seconds(1);
			Assert.Equal("購入をキャンセルしました", TextOf("Msg"));
			Tap("BtnOk");
			Host.Seconds(1);
			Assert.Null(Active("ShopGemBuy"));
		}
	}
}
