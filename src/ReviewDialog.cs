/*
 * Review prompt with a store button and a close button. Both start Dismiss, which plays the close
 * animation, runs the optional callback and then destroys the dialog. The review button also opens
 * the store page in the same tap.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ReviewDialog : BaseDialog
{
    Button BtnReview;
    Button BtnClose;

    /// <summary>
    /// Optional; when it is null, DismissExec skips the call.
    /// </summary>
    System.Action callback;

    public static void ShowDialog(Transform parent, System.Action callback = null)
    {
        GameObject g = Instantiate(Resources.Load("Dialog/ReviewDialog") as GameObject);
        g.transform.SetParent(CreateModalBg(parent));
        g.transform.localPosition = Vector3.zero;
        g.transform.localScale = Vector3.one;
        g.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        ReviewDialog dialog = g.GetComponent<ReviewDialog>();
        dialog.callback = callback;

        dialog.StartCoroutine(dialog.Show());
    }

    protected override void OnCreate()
    {
        BtnReview = transform.FindChild("BtnReview").GetComponent<Button>();
        BtnClose = transform.FindChild("BtnClose").GetComponent<Button>();
    }

    protected override void OnUpdate()
    {
        BtnReview.onClick.RemoveAllListeners();
        BtnReview.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);

            if (TapTimer.CanTap)
            {
                StartCoroutine(Dismiss());
                // AppStore.Open is called in the same tap, without waiting for Dismiss to finish.
                AppStore.Open();
            }
        });

        BtnClose.onClick.RemoveAllListeners();
        BtnClose.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);

            if (TapTimer.CanTap)
                StartCoroutine(Dismiss());
        });
    }

    protected override IEnumerator ShowExec()
    {
        // 画面が開く演出
        SoundManager.PlaySE(SE.UI_POPUP_OPEN);
        yield return StartCoroutine(StartAnimation("ScaleIn"));
    }

    protected override IEnumerator SleepExec()
    {
        // 画面が閉じる演出
        SoundManager.PlaySE(SE.UI_POPUP_CLOSE);
        yield return StartCoroutine(StartAnimation("ScaleOut"));
    }

    protected override IEnumerator DismissExec()
    {
        // 閉じる演出タイマー
        yield return StartCoroutine("SleepExec");

        // The callback runs before DestroyDialog, so the dialog object still exists while it runs.
        if (callback != null)
        {
            callback();
        }

        // ダイアログの破棄
        DestroyDialog();
    }
}
