/*
 * Share dialog that prefills an editable message with the player's app id, a link and a hashtag.
 * It sends the text, as edited, to a tweet page, a LINE message page or the mail app. Close
 * dismisses it and runs the optional callback right away; blur stays on while the dialog is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;

public class ShareDialog : BaseDialog
{
    /// <summary>
    /// OnCreate replaces {0} with DataManager.mDataCore.appid.
    /// </summary>
    const string DEFAULT_MSG =
        "Pontaポイントや激レア限定グッズを手に入れよう！アプリID「{0}」を入力してともだちになりませんか？Pontaカード連動パズルゲーム「ポンタのがっこう」";
    const string DEFAULT_URL = "http://share.example/2/share";
    const string DEFAULT_TAG = " #ポンタのがっこう";

    InputField Msg;
    Button BtnTwitter;
    Button BtnLine;
    Button BtnMail;
    Button BtnClose;

    System.Action callback;

    public static void ShowDialog(Transform parent, System.Action callback = null)
    {
        GameObject g = Instantiate(Resources.Load("Dialog/ShareDialog") as GameObject);
        g.transform.SetParent(CreateModalBg(parent));
        g.transform.localPosition = Vector3.zero;
        g.transform.localScale = Vector3.one;
        g.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        ShareDialog dialog = g.GetComponent<ShareDialog>();
        dialog.callback = callback;

        dialog.StartCoroutine(dialog.Show());
    }

    protected override void OnCreate()
    {
        Msg = transform.FindChild("Msg").GetComponent<InputField>();

        // The layout is the formatted message, then a line break from AppendLine, then the link
        // directly followed by the tag text, which begins with a space.
        var sb = new StringBuilder();
        sb.AppendLine(string.Format(DEFAULT_MSG, DataManager.mDataCore.appid));
        sb.Append(DEFAULT_URL);
        sb.Append(DEFAULT_TAG);
        Msg.text = sb.ToString();

        BtnTwitter = transform.FindChild("BtnTwitter").GetComponent<Button>();
        BtnLine = transform.FindChild("BtnLine").GetComponent<Button>();
        BtnMail = transform.FindChild("BtnMail").GetComponent<Button>();
        BtnClose = transform.FindChild("BtnClose").GetComponent<Button>();
    }

    protected override void OnUpdate()
    {
        ComUtil.SetBlur(true);

        // Each share button reads Msg.text at tap time, so edits made in the input field are what
        // get sent, percent-escaped by Uri.EscapeDataString.
        BtnTwitter.onClick.RemoveAllListeners();
        BtnTwitter.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);

            if (TapTimer.CanTap)
            {
                Application.OpenURL("http://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(Msg.text));
            }
        });

        BtnLine.onClick.RemoveAllListeners();
        BtnLine.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);

            if (TapTimer.CanTap)
            {
                Application.OpenURL("http://line.naver.jp/R/msg/text/?" + System.Uri.EscapeDataString(Msg.text));
            }
        });

        BtnMail.onClick.RemoveAllListeners();
        BtnMail.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);

            if (TapTimer.CanTap)
            {
                // Mail.Open gets an empty first argument and the escaped message as the second.
                Mail.Open("", System.Uri.EscapeDataString(Msg.text));
            }
        });

        BtnClose.onClick.RemoveAllListeners();
        BtnClose.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);

            if (TapTimer.CanTap)
            {
                // The callback is called right after Dismiss is started, not after the close
                // animation ends.
                StartCoroutine(Dismiss());
                if (callback != null)
                    callback();
            }
        });
    }

    /// <summary>
    /// Uses the base SleepExec for the close animation, then clears the blur that OnUpdate set.
    /// </summary>
    protected override IEnumerator DismissExec()
    {
        // 閉じる演出タイマー
        yield return StartCoroutine("SleepExec");
        
        ComUtil.SetBlur(false);

        // ダイアログの破棄
        DestroyDialog();
    }
}
