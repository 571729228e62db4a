/*
 * Lets the user pick a page of the equipment list. ShowDialog builds the dialog with the highest
 * page number and a callback. First, Last and Set each start the dismiss and pass a page number to
 * the callback; Close only clears the blur and dismisses.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Change
{
    /// <summary>
    /// 番号指定ダイアログ表示
    /// 装備一覧画面で使用
    /// </summary>
    public class NumberSelectDialog : BaseDialog
    {
        [SerializeField]
        private InputField InputNum = null;
        [SerializeField]
        private Button BtnFirst = null;
        [SerializeField]
        private Button BtnLast = null;
        [SerializeField]
        private Button BtnSet = null;
        [SerializeField]
        private Button BtnClose = null;

        private int MaxPage { get; set; }
        private Action<int> Act;

        /// <summary>
        /// The callback is stored before Show starts, since OnClick calls it directly.
        /// </summary>
        public static void ShowDialog(Transform parent, int maxPage, Action<int> callback = null)
        {
            var dialog = Instantiate((Resources.Load("Change/NumberSelectDialog") as GameObject));
            dialog.transform.SetParent(CreateModalBg(parent), false);
            (dialog.transform as RectTransform).anchoredPosition = Vector2.zero;
            var manager = dialog.GetComponent<NumberSelectDialog>();

            manager.MaxPage = maxPage;
            manager.Act = callback;

            manager.StartCoroutine(manager.Show());
        }

        protected override void OnCreate()
        {
            // ボタン登録
            BtnFirst.onClick.AddListener(() => { OnClick(BtnType.BTN_FIRST); });
            BtnLast.onClick.AddListener(() => { OnClick(BtnType.BTN_LAST); });
            BtnSet.onClick.AddListener(() => { OnClick(BtnType.BTN_SET); });
            BtnClose.onClick.AddListener(() => { OnClick(BtnType.BTN_CLOSE); });
        }

        protected override void OnUpdate()
        {
        }

        /// <summary>
        /// ボタン押下イベント
        /// </summary>
        /// <param name="btype"></param>
        private void OnClick(BtnType btype)
        {
            SoundManager.PlaySE(SE.UI_TAP);
            // The tap sound plays even when TapTimer blocks the tap.
            if (TapTimer.CanTap)
            {
                switch (btype)
                {
                    case BtnType.BTN_FIRST:
                        StartCoroutine(Dismiss());
                        // The dismiss is only started here, so the callback runs at once, before
                        // the dialog is destroyed.
                        Act(0);
                        break;
                    case BtnType.BTN_LAST:
                        StartCoroutine(Dismiss());
                        // MaxPage is the count the pager passed in, so this always targets the
                        // last page.
                        Act(MaxPage);
                        break;
                    case BtnType.BTN_SET:
                        StartCoroutine(Dismiss());
                        // An empty field, or one that is no int (a lone sign, too many digits),
                        // behaves like First, because 0 is clamped to page 1.
                        if (string.IsNullOrEmpty(InputNum.text))
                        {
                            Act(0);
                        }
                        else
                        {
                            int page;
                            // A parsed value is passed through unchanged, so "-3" or "99" leaves
                            // clamping to the pager's MovePage; "99" with 5 pages lands on page 5.
                            Act(int.TryParse(InputNum.text, out page) ? page : 0);
                        }
                        break;
                    case BtnType.BTN_CLOSE:
                        // Close runs no callback, so it clears the blur itself; for the other
                        // buttons, the pager's callback clears it.
                        ComUtil.SetBlur(false);
                        StartCoroutine(Dismiss());
                        break;
                }
            }
        }

        enum BtnType
        {
            BTN_FIRST,
            BTN_LAST,
            BTN_SET,
            BTN_CLOSE
        }

        protected override IEnumerator DismissExec()
        {
            // No callback runs here, because OnClick has already passed the page; the dialog is
            // only destroyed after the base SleepExec wait.
            yield return StartCoroutine("SleepExec");
            DestroyDialog();
        }
    }
}
