// Stand-in for the Unity scenes' contents: the scene-table entries for the Shop screen.
using Shop;
using UnityEngine.UI;

namespace Player
{
	static partial class SceneTable
	{
		/// <summary>The shop: its three buttons open the gem shop, stamina recovery and happer exchange panels on CanvasBaseFront.</summary>
		static void Shop()
		{
			SystemObjects();
			NavigationAndStatus();
			var shop = Add<global::Shop.Shop>();
			Add<Button>("Shop/ButtonShopGem").onClick.AddListener(shop.OnGemBuy);
			Add<Button>("Shop/ButtonShopStamina").onClick.AddListener(shop.OnRecover);
			Add<Button>("Shop/ButtonShopHapper").onClick.AddListener(shop.OnExchange);
			Add<ShopGemBuy>("CanvasBaseFront/ShopGemBuy");
			Add<ShopRecover>("CanvasBaseFront/ShopRecover");
			Add<ShopExchange>("CanvasBaseFront/ShopExchange");
		}
	}
}
