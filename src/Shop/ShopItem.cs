/*
 * One row of the gem shop. ShopGemBuy clones it and sets Shop, PayLoad and Data, and the row fills
 * its texts on the first Update after Data is set. A tap forwards the row's id, product id and
 * payload to Shop.Buy, and the shop enables or disables the buy button through InteractableBtn.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static Api;

namespace Shop
{
    public class ShopItem : MonoBehaviour
    {
        #region public
        public DataShop_Response Data { get; set; }

        public ShopGemBuy Shop { get; set; }

        public string PayLoad { get; set; }
        #endregion

        #region private
        private Button BtnBuy;

        private Text TextDesc;

        private Text TextBonusTitle;

        private Text TextBonus;
        #endregion

        /// <summary>
        /// Makes Update build the texts only once; Data replaced afterwards is not redrawn.
        /// </summary>
        private bool Init = false;

        private void Awake()
        {
            this.BtnBuy = base.transform.FindChild("ButtonGemBuy").GetComponent<Button>();

            this.TextDesc = base.transform.FindChild("Text").GetComponent<Text>();
            this.TextBonusTitle = base.transform.FindChild("Image").FindChild("TextBonusTitle").GetComponent<Text>();
            this.TextBonus = base.transform.FindChild("Image").FindChild("TextBonus").GetComponent<Text>();

            this.Init = false;
        }

        private void Update()
        {
            // Setup waits here rather than in Awake because the shop assigns Data only after the
            // row has been created.
            if (!this.Init && this.Data != null)
            {
                this.BtnBuy.onClick.RemoveAllListeners();
                this.BtnBuy.onClick.AddListener(this.OnClick);

                StringBuilder desc = new StringBuilder();
                desc.Append("<color=\"#FECB24\">");
                desc.Append(this.Data.name);
                desc.Append("</color>");
                desc.AppendLine(string.Empty);

                desc.Append("<size=22>");
                desc.Append("<color=\"#3C1809\">");
                desc.Append(this.Data.number + "個");

                // Example: number 100 with extra 20 shows 100個 + おまけ20個; an extra of 0 or less
                // leaves out the bonus part.
                if (this.Data.extra > 0)
                {
                    desc.Append(" + おまけ" + this.Data.extra + "個");
                }
                desc.Append("</color>");
                desc.Append("</size>");
                desc.AppendLine(string.Empty);

                desc.Append("<color=\"#FFFFFF\">");
                // N0 groups thousands with no decimals in the current culture, so a price of 1200
                // shows as 1,200.
                desc.Append("価格：" + this.Data.price.ToString("N0") + "円");
                desc.Append("</color>");

                this.TextDesc.text = desc.ToString();

                // Without a bonus both bonus texts are blanked, so no text left over from the
                // template remains.
                if (this.Data.bonus != null)
                {
                    this.TextBonusTitle.text = this.Data.bonus.shop_text;
                    this.TextBonus.text = this.Data.bonus.message;
                }
                else
                {
                    this.TextBonusTitle.text = string.Empty;
                    this.TextBonus.text = string.Empty;
                }

                this.Init = true;
            }
        }

        private void OnClick()
        {
            SoundManager.PlaySE(SE.UI_TAP);
            // The tap is ignored if Shop has not been set yet or TapTimer blocks it; the sound
            // plays either way.
            if (this.Shop != null && TapTimer.CanTap)
            {
                this.Shop.Buy(this.Data.id, this.Data.product_id, this.PayLoad);
            }
        }

        /// <summary>ボタン操作制御</summary>
        public void InteractableBtn(bool interactable)
        {
            this.BtnBuy.interactable = interactable;
        }
    }
}
