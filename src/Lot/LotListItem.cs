/*
 * Sets up one entry in the lot list and turns its two buttons into a confirmation dialog. SetUp
 * chooses the placeholder banner and the button sprites by lot_type, where values above 1 mean the
 * gem lot and others the happer lot. It also marks free draws. Each button, when TapTimer allows,
 * blurs the screen, shows a modal LotDialogModel and disables the parent Lot. Confirming calls
 * Lot.Request with the matching API; cancelling restores the screen.
 */
using static Api;
using DialogCreator;
using UnityEngine;
using UnityEngine.UI;

namespace Lot
{
    [RequireComponent(typeof(LoadRawImage))]
    public class LotListItem : MonoBehaviour
    {
        public Sprite HapperBg;
        public Sprite HapperOne;
        public Sprite HapperTen;

        public Sprite SpecialBg;
        public Sprite SpecialOne;
        public Sprite SpecialTen;

        private LoadRawImage loadImage;

        private Lot Lot { get; set; }

        private DataLot_Response Data { get; set; }

        public Button BtnOne;
        public Button BtnTen;

        [SerializeField]
        private Image Free;
        [SerializeField]
        private Image Progress;

        private void Awake()
        {
            loadImage = GetComponent<LoadRawImage>();
        }

        public void SetUp(Lot lot, DataLot_Response data)
        {
            this.Lot = lot;
            this.Data = data;

            // The preset texture shows until the banner has loaded, and Progress is passed as the
            // loading indicator.
            var preset = data.lot_type > 1 ? SpecialBg.texture : HapperBg.texture;
            loadImage.Load(data.lot_banner_path, preset, Progress.gameObject);
            // The badge shows only when free is above 0; when hidden it is also made transparent.
            Free.enabled = data.free > 0;
            Free.color = Free.enabled ? Color.white : Color.clear;

            BtnOne.image.sprite = data.lot_type > 1 ? SpecialOne : HapperOne;
            BtnOne.onClick.AddListener(OnCllickOne);
            BtnTen.image.sprite = data.lot_type > 1 ? SpecialTen : HapperTen;
            BtnTen.onClick.AddListener(OnClickTen);
        }

        //ガチャを一回引く処理
        private void OnCllickOne()
        {
            // Only the single draw passes Free.enabled, so a free draw is offered only through
            // this button.
            SoundManager.PlaySE(SE.UI_TAP);
			if (TapTimer.CanTap)
			{
                ComUtil.SetBlur(true);
                var dialogModel = GetDialogModel(Data.lot_type, Free.enabled, Data.description, Data.use_count, 1);
                DialogController.Instance.ShowModal(0, Lot.DialogParent, dialogModel);
                Lot.Interactable(false);
			}
        }

        //ガチャを10回引く処理
        private void OnClickTen()
        {
            SoundManager.PlaySE(SE.UI_TAP);
			if (TapTimer.CanTap)
			{
                ComUtil.SetBlur(true);
                // The ten-draw dialog is never free and shows a cost of use_count * 10; for
                // example, 5 becomes 50.
                var dialogModel = GetDialogModel(Data.lot_type, false, Data.description, Data.use_count * 10, 10);
                DialogController.Instance.ShowModal(0, Lot.DialogParent, dialogModel);
                Lot.Interactable(false);
			}
        }

        /// <summary>
        /// A free draw gives FREE whatever the lot type. Otherwise a lotType above 1 gives GEM1 or
        /// GEM10 and any other gives HAPPAR1 or HAPPAR10, with any lotCount above 1 taking the ten
        /// variant. For example, lotType 2, not free, count 10 gives GEM10.
        /// </summary>
        private BaseDialogModel GetDialogModel(int lotType, bool isFree, string description, int useCount, int lotCount)
        {
            var dialog = new LotDialogModel();
            dialog.lotType = LotDialogModel.TYPE_LOT.FREE;
            if (!isFree)
            {
                if (lotType > 1)
                {
                    dialog.lotType = LotDialogModel.TYPE_LOT.GEM1;

                    if (lotCount > 1)
                    {
                        dialog.lotType = LotDialogModel.TYPE_LOT.GEM10;
                    }
                }
                else
                {
                    dialog.lotType = LotDialogModel.TYPE_LOT.HAPPAR1;

                    if (lotCount > 1)
                    {
                        dialog.lotType = LotDialogModel.TYPE_LOT.HAPPAR10;
                    }
                }
            }

            // The amount shown as held is the player's gem or happer balance, chosen by the same
            // lot-type rule.
            dialog.haveCount = lotType > 1 ? DataManager.mDataCore.gem : DataManager.mDataCore.happer;
            dialog.useCount = useCount;
            dialog.description = description;
            // FREE sends the same LOT_NM_1 request as HAPPAR1, and the second argument is true
            // only for the gem requests. The Lot stays non-interactive and the blur stays on here.
            dialog.positiveClick.AddListener(() =>
                {
                    switch (dialog.lotType)
                    {
                        case LotDialogModel.TYPE_LOT.FREE://無料
                        case LotDialogModel.TYPE_LOT.HAPPAR1://とーたるーち1回
                            Lot.Request(API.LOT_NM_1, false);
                            break;
                        case LotDialogModel.TYPE_LOT.HAPPAR10://とーたるーち10回

                            Lot.Request(API.LOT_NM_10, false);
                            break;
                        case LotDialogModel.TYPE_LOT.GEM1://てんしのきせき1回
                            Lot.Request(API.LOT_SP_1, true);
                            break;
                        case LotDialogModel.TYPE_LOT.GEM10://てんしのきせき10回
                            Lot.Request(API.LOT_SP_10, true);
                            break;
                    }
                    DialogController.Instance.Dismiss();
                });

            // Reverses the click handler's changes: the dialog closes, the Lot becomes interactive
            // again and the blur is removed.
            dialog.negativeClick.AddListener(() =>
                {
                    DialogController.Instance.Dismiss();
                    Lot.Interactable(true);
                    ComUtil.SetBlur(false);
                });
            return dialog;
        }
    }
}
