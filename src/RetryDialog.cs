/*
 * Network error dialog offering retry or quit. ShowDialog stores the failed requests in the static
 * Web list along with the message. Retry plays the close animation, resends every stored request
 * in one MultiRequest call, and then destroys the dialog. Finish plays the close animation and
 * quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class RetryDialog : BaseDialog
{
    private enum BtnType
    {
        RETRY,      // リトライ
        FINISH,     // 終了
    }

    Button BtnRetry;
    Button BtnFinish;

    protected string msg;
    Text TxtMsg;

    /// <summary>
    /// Shared by all instances and replaced on every ShowDialog, so an open dialog retries whatever
    /// the most recent call stored.
    /// </summary>
    public static List<WebConnect> Web = new List<WebConnect>();

    /// <summary>
    /// Wraps a single request in a list and calls the list overload.
    /// </summary>
    public static void ShowDialog(Transform parent, string message, WebConnect web, bool isModal = true)
    {
        List<WebConnect> work = new List<WebConnect>();
        work.Add(web);
        ShowDialog(parent, message, work, isModal);
    }

    public static void ShowDialog(Transform parent, string message, List<WebConnect> web, bool isModal = true)
    {
        GameObject g = Instantiate(Resources.Load("Dialog/RetryDialog") as GameObject);
        // With isModal false, the dialog goes straight under parent with no modal background.
        g.transform.SetParent(isModal ? CreateModalBg(parent) : parent);
        g.transform.localPosition = Vector3.zero;
        g.transform.localScale = Vector3.one;
        g.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        Web.Clear();
        Web.AddRange(web);
        RetryDialog dialog = g.GetComponent<RetryDialog>();

        // 表示メッセージ
        dialog.msg = message;

        dialog.StartCoroutine(dialog.Show());
    }

    protected override void OnCreate()
    {
        BtnRetry = transform.FindChild("BtnRetry").GetComponent<Button>();
        BtnFinish = transform.FindChild("BtnFinish").GetComponent<Button>();

        TxtMsg = transform.FindChild("Msg").GetComponent<Text>();
    }

    /// <summary>
    /// TxtMsg's prefab text is the template, and msg fills its {0}.
    /// </summary>
    protected override void OnUpdate()
    {
        // 表示メッセージ
        TxtMsg.text = string.Format(TxtMsg.text, msg);

        // リトライボタンが押された場合
        BtnRetry.onClick.RemoveAllListeners();
        BtnRetry.onClick.AddListener(() =>
        {
            OnClick(BtnType.RETRY);
        });

        // 終了ボタンが押された場合
        BtnFinish.onClick.RemoveAllListeners();
        BtnFinish.onClick.AddListener(() =>
        {
            OnClick(BtnType.FINISH);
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

    /// <summary>
    /// The tap sound plays on every press; TapTimer.CanTap decides whether the press acts.
    /// </summary>
    private void OnClick(BtnType type)
    {
        SoundManager.PlaySE(SE.UI_TAP);

        if (TapTimer.CanTap)
        {
            switch (type)
            {
                case BtnType.RETRY:
                    StartCoroutine(Dismiss());
                    break;
                case BtnType.FINISH:
                    StartCoroutine(AppQuit());
                    break;
            }
        }
    }

    protected override IEnumerator DismissExec()
    {
        yield return StartCoroutine("SleepExec");
        // 通信処理の実行
        WebConnect.MultiRequest(Web);
        // One frame passes between sending the requests and destroying the dialog.
        yield return null;

        // ダイアログの破棄
        DestroyDialog();
    }

    /// <summary>
    /// Application.Quit is ignored in the editor, where DestroyDialog then removes the dialog; on a
    /// device the application exits.
    /// </summary>
    IEnumerator AppQuit()
    {
        // 閉じる演出タイマー
        yield return StartCoroutine("SleepExec");

        // AP終了
        Application.Quit();

        // ダイアログの破棄
        DestroyDialog();
    }
}
