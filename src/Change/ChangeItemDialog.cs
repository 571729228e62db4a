/*
 * Shows a modal dialog for one equipment slot. ShowDialog builds the dialog from a prefab and
 * gives it the slot and a close callback. OnUpdate fills the icon, name and level texts from the
 * slot's record. Each button passes that record to the matching action on the record, and then the
 * dialog dismisses itself. After the dismiss wait, DismissExec runs the close callback and
 * destroys the dialog.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Change
{
    /// <summary>
    /// 換装アイテム押下時のダイアログ
    /// </summary>
    public class ChangeItemDialog : BaseDialog
    {
        [SerializeField]
        private Image IconFrame = null;
        [SerializeField]
        private Image Icon = null;
        [SerializeField]
        private Text ChangeName = null;
        [SerializeField]
        private Text ChangeLv = null;
        [SerializeField]
        private Text SkillLv = null;
        [SerializeField]
        private Button BtnDetail = null;
        [SerializeField]
        private Button BtnTraining = null;
        [SerializeField]
        private Button BtnSetting = null;
        [SerializeField]
        private Button BtnClose = null;
        [SerializeField]
        private Button BtnFavorite = null;

        private ChangeItem Item { get; set; }

        private Action Act;

        /// <summary>
        /// アイテム押下時のダイアログ表示
        /// </summary>
        /// <param name="item"></param>
        /// <param name="callback"></param>
        public static void ShowDialog(Transform parent, ChangeItem item, Action callback)
        {
            // The prefab is loaded from Resources by path and parented under the modal background
            // from CreateModalBg. Because worldPositionStays is false, it keeps its local layout,
            // and it is then centred on its anchor.
            var dialog = Instantiate((Resources.Load("Change/ChangeItemDialog") as GameObject));
            dialog.transform.SetParent(CreateModalBg(parent), false);
            (dialog.transform as RectTransform).anchoredPosition = Vector2.zero;
            var manager = dialog.GetComponent<ChangeItemDialog>();
            // Item and Act are set before Show starts, because OnUpdate reads Item and DismissExec
            // calls Act.
            manager.Item = item;
            manager.Act = callback;
            manager.StartCoroutine(manager.Show());
        }

        protected override void OnCreate()
        {
            // ボタン登録
            BtnDetail.onClick.AddListener(() => { OnClick(BtnType.DETAIL); });
            BtnTraining.onClick.AddListener(() => { OnClick(BtnType.TRAINING); });
            BtnSetting.onClick.AddListener(() => { OnClick(BtnType.SETTING); });
            BtnClose.onClick.AddListener(() => { OnClick(BtnType.CLOSE); });
            BtnFavorite.onClick.AddListener(() => { OnClick(BtnType.FAVORITE); });
        }

        protected override void OnUpdate()
        {
            IconFrame.sprite = Item.GetFrame;
            Icon.sprite = Item.GetIcon;
            ChangeName.text = Item.Data.changeName;
            ChangeLv.text = Item.Data.changeLv;
            SkillLv.text = Item.Data.skillLv;
            // ChangePager.SetChangeTable gives unowned equipment a nextExp of 0, so training is
            // disabled for those rows. It is also disabled for any owned record whose next-level
            // value is 0.
            BtnTraining.interactable = Item.Data.nextExp == 0 ? false : true;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// ボタン押下イベント
        /// </summary>
        /// <param name="type"></param>
        private void OnClick(BtnType type)
        {
            // The tap sound plays even when TapTimer blocks the tap. Only an accepted tap runs an
            // action and dismisses the dialog.
            SoundManager.PlaySE(SE.UI_TAP);
            if (TapTimer.CanTap)
            {
                switch (type)
                {
                    case BtnType.DETAIL:
                        // Each action receives the record itself, so the listeners ChangePager
                        // attached to it learn which equipment was chosen.
                        Item.Data.detailAction.Invoke(Item.Data);
                        break;
                    case BtnType.TRAINING:
                        Item.Data.trainingAction.Invoke(Item.Data);
                        break;
                    case BtnType.SETTING:
                        Item.Data.settingAction.Invoke(Item.Data);
                        break;
                    case BtnType.CLOSE:
                        break;
                    case BtnType.FAVORITE:
                        Item.Data.favoriteAction.Invoke(Item.Data);
                        break;
                }
                // Every accepted button dismisses the dialog, Close included, and any action has
                // already run by this point.
                StartCoroutine(Dismiss());
            }
        }

        enum BtnType
        {
            DETAIL,
            TRAINING,
            SETTING,
            CLOSE,
            FAVORITE,
        }

        protected override IEnumerator DismissExec()
        {
            // Waits for the base dialog's SleepExec coroutine, started by name, so the callback
            // and the destroy happen only after that wait ends.
            yield return StartCoroutine("SleepExec");
            Act();
            DestroyDialog();
        }
    }
}
