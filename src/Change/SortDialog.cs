/*
 * Lets the user choose a sort order for the equipment list. ShowDialog builds the dialog from a
 * prefab with a callback that takes a SortType. Each button maps to one SortType, with Close
 * mapped to NONE; an accepted tap starts the dismiss and then either calls back or clears the
 * blur.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Change
{
    /// <summary>
    /// 並び順ダイアログ表示
    /// 装備一覧画面で使用
    /// </summary>
    public class SortDialog : BaseDialog
    {
        [SerializeField]
        private Button BtnNo = null;
        [SerializeField]
        private Button BtnLv = null;
        [SerializeField]
        private Button BtnSkillLv = null;
        [SerializeField]
        private Button BtnAttr = null;
        [SerializeField]
        private Button BtnRare = null;
        [SerializeField]
        private Button BtnName = null;
        [SerializeField]
        private Button BtnClose = null;

        private Action<SortType> Act;

        /// <summary>
        /// The callback may be null; OnClick then clears the blur instead of calling it.
        /// </summary>
        public static void ShowDialog(Transform parent, Action<SortType> callback = null)
        {
            var dialog = Instantiate((Resources.Load("Change/SortDialog") as GameObject));
            dialog.transform.SetParent(CreateModalBg(parent), false);
            (dialog.transform as RectTransform).anchoredPosition = Vector2.zero;
            var manager = dialog.GetComponent<SortDialog>();

            manager.Act = callback;

            manager.StartCoroutine(manager.Show());
        }

        protected override void OnCreate()
        {
            // ボタン登録
            BtnNo.onClick.AddListener(() => { OnClick(SortType.NUMBER); });
            BtnLv.onClick.AddListener(() => { OnClick(SortType.LV); });
            BtnSkillLv.onClick.AddListener(() => { OnClick(SortType.SKILL_LV); });
            BtnRare.onClick.AddListener(() => { OnClick(SortType.RARE); });
            BtnAttr.onClick.AddListener(() => { OnClick(SortType.ATTR); });
            BtnName.onClick.AddListener(() => { OnClick(SortType.NAME); });
            BtnClose.onClick.AddListener(() => { OnClick(SortType.NONE); });
        }

        protected override void OnUpdate()
        {
        }

        /// <summary>
        /// ボタン押下イベント
        /// </summary>
        /// <param name="sType"></param>
        private void OnClick(SortType sType)
        {
            // The tap sound plays even when TapTimer blocks the tap.
            SoundManager.PlaySE(SE.UI_TAP);
            if (TapTimer.CanTap)
            {
                StartCoroutine(Dismiss());
                // Close passes SortType.NONE, which takes the blur-only path. Any sort type above
                // NONE reaches the callback, when there is one, and that callback clears the blur.
                if (sType > SortType.NONE && Act != null) Act(sType);
                else ComUtil.SetBlur(false);
            }
        }

        protected override IEnumerator DismissExec()
        {
            yield return StartCoroutine("SleepExec");
            // The dialog is destroyed only after the base SleepExec wait; OnClick has already
            // handled the callback or the blur.
            DestroyDialog();
        }
    }
}
