/*
 * Modal message dialog with one OK button. ShowDialog instantiates the prefab over a modal
 * background, stores the message and optional callback, and starts Show. Blur is turned on while
 * opening and off during the close animation, after which the callback runs and the dialog is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class OkDialog : BaseDialog
{
    /// <summary>
    /// Ready-made messages that callers can pass to ShowDialog.
    /// </summary>
    public const string REGIST = "登録しました";
    public const string MODIFY = "変更しました";
    public const string DELETE = "削除しました";


    Button BtnOk;
    Text TxtMsg;

    // 表示メッセージ
    string msg;
    Action action;

    public static void ShowDialog(Transform parent, string message, Action callback = null)
    {
        GameObject g = Instantiate(Resources.Load("Dialog/OkDialog") as GameObject);
        g.transform.SetParent(CreateModalBg(parent));
        g.transform.localPosition = Vector3.zero;
        g.transform.localScale = Vector3.one;
        g.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        OkDialog dialog = g.GetComponent<OkDialog>();
        dialog.msg = message;
        dialog.action = callback;

        dialog.StartCoroutine(dialog.Show());
    }

    void Awake()
    {
        BtnOk = transform.FindChild("BtnOk").GetComponent<Button>();

        TxtMsg = transform.FindChild("Msg").GetComponent<Text>();

        Anim = GetComponent<Animator>();
        // The animator is left stopped and disabled until an animation is started.
        if (Anim != null)
        {
            Anim.speed = 0;
            Anim.enabled = false;
        }
    }

    /// <summary>
    /// msg is assigned only after Instantiate has already run Awake, so the text is written here
    /// and not in Awake.
    /// </summary>
    protected override void OnCreate()
    {
        TxtMsg.text = msg;
    }

    /// <summary>
    /// Listeners are cleared first so repeated calls never stack handlers; the tap sound plays even
    /// when TapTimer blocks the tap.
    /// </summary>
    protected override void OnUpdate()
    {
        // OKボタンの初期化
        BtnOk.onClick.RemoveAllListeners();
        BtnOk.onClick.AddListener(()=>
        {
            SoundManager.PlaySE(SE.UI_TAP);

            if (TapTimer.CanTap)
                StartCoroutine(Dismiss());
        });
    }

    protected override IEnumerator ShowExec()
    {
        ComUtil.SetBlur(true);
        // 画面が開く演出
        SoundManager.PlaySE(SE.UI_POPUP_OPEN);
        yield return StartCoroutine(StartAnimation("ScaleIn"));
    }

    protected override IEnumerator SleepExec()
    {
        ComUtil.SetBlur(false);
        // 画面が閉じる演出
        SoundManager.PlaySE(SE.UI_POPUP_CLOSE);
        yield return StartCoroutine(StartAnimation("ScaleOut"));
    }

    protected override IEnumerator DismissExec()
    {
        // 閉じる演出タイマー
        yield return StartCoroutine("SleepExec");

        if (action != null)
        {
            action();
        }

        // ダイアログの破棄
        DestroyDialog();
    }
}
