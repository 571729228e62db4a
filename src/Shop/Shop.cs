/*
 * Handles the shop screen's buttons. Each button plays a tap sound and passes the tap timer before
 * opening its screen. The exchange button first fetches the happer count from the server and opens
 * the exchange screen only on success.
 */
using UnityEngine;

namespace Shop
{
	/// <summary>
	/// ショップ画面. ボタンからほうせき購入・スタミナ回復・ハッパー交換を開く
	/// </summary>
	public class Shop : MonoBehaviour
	{
		void Start()
		{
			Tutorial.Play();
		}

		/// <summary>ほうせき購入</summary>
		public void OnGemBuy()
		{
			if (CanTap()) { ShopGemBuy.Show(); }
		}

		/// <summary>スタミナ回復</summary>
		public void OnRecover()
		{
			if (CanTap()) { ShopRecover.Show(); }
		}

		/// <summary>ハッパー交換. ほうせき1個で何枚になるかを聞いてから開く</summary>
		public void OnExchange()
		{
			if (!CanTap()) { return; }
			var web = WebConnect.Create(Api.API.GEM_HAPPER_COUNT, WebConnect.Type.GET);
			// The success handler reads the count that the request just loaded into DataManager.
			web.success.AddListener((key, data) => ShopExchange.instance.Show(DataManager.mDataGetHapperCount.response.happer));
			// The error dialog reads Reque's most recent error code, not one found by this key.
			web.error.AddListener((key, webc) => DialogError.Show(Reque.GetErrorString(key), Reque.GetErrorCode().ToString()));
			web.Request();
		}

		private bool CanTap()
		{
			SoundManager.PlaySE(SE.UI_TAP);
			// The tap sound plays even when the tap is refused.
			return TapTimer.CanTap;
		}
	}
}
