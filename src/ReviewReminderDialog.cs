/*
 * Review reminder shown at most once, when the first-battle-finish count stored in PlayerPrefs is
 * exactly 3. It offers a store review, a contact mail and a close button. Only close dismisses it
 * and hands control back through the callback; when the dialog is not shown, the callback runs at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ReviewReminderDialog : BaseDialog
{
    Button BtnReview;
    Button BtnOpinion;
    Button BtnClose;

    System.Action callback;

    public static void ShowDialog(Transform parent, System.Action callback)
    {
        // 初回バトル終了カウントが3のときが表示タイミング
        int count = PlayerPrefs.GetInt("FIRSTBATTLEFINISH", 0);
        // Counts of 2 or 4 both skip the dialog, so it can appear only while the count equals 3.
        if (count != 3)
        {
            callback();
            return;
        }

        // ダイアログの連続起動は起こさない
        int reqCount = PlayerPrefs.GetInt("REVIEW_REQUEST", 0);
        if (reqCount > 0)
        {
            callback();
            return;
        }

        GameObject g = Instantiate(Resources.Load("Dialog/ReviewReminderDialog") as GameObject);
        g.transform.SetParent(CreateModalBg(parent));
        g.transform.localPosition = Vector3.zero;
        g.transform.localScale = Vector3.one;
        g.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        
        // リクエスト表示回数記録
        PlayerPrefs.SetInt("REVIEW_REQUEST", 1);
        // The shown flag is written and saved before the dialog opens, so REVIEW_REQUEST blocks
        // later calls even if the app closes while the dialog is up.
        PlayerPrefs.Save();
        
        ReviewReminderDialog dialog = g.GetComponent<ReviewReminderDialog>();
        dialog.callback = callback;
        dialog.StartCoroutine(dialog.Show());
    }

    protected override void OnCreate()
    {
        BtnReview = transform.FindChild("BtnReview").GetComponent<Button>();
        BtnOpinion = transform.FindChild("BtnOpinion").GetComponent<Button>();
        BtnClose = transform.FindChild("BtnClose").GetComponent<Button>();
    }

    protected override void OnUpdate()
    {
        // Blur is set on each OnUpdate and cleared only in DismissExec.
        ComUtil.SetBlur(true);
        
        BtnReview.onClick.RemoveAllListeners();
        BtnReview.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);

            if (TapTimer.CanTap)
            {
                AppStore.Open();
            }
        });
        
        BtnOpinion.onClick.RemoveAllListeners();
        BtnOpinion.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);

            if (TapTimer.CanTap)
            {
                Mail.OpenContact();
            }
        });
        
        BtnClose.onClick.RemoveAllListeners();
        BtnClose.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);
            if (TapTimer.CanTap)
            {
                StartCoroutine(Dismiss());
                // The callback runs in the same tap that starts Dismiss, before the close
                // animation and the destroy finish.
                callback();
            }
        });
    }

    protected override IEnumerator DismissExec()
    {
        // 閉じる演出タイマー
        yield return StartCoroutine("SleepExec");

        ComUtil.SetBlur(false);

        // ダイアログの破棄
        DestroyDialog();
    }
}
