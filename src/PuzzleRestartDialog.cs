/*
 * Asks whether to resume a saved puzzle. Yes sets the saved data's restart flag and loads the
 * Puzzle scene. No deletes the saved progress, closes the dialog, clears the blur set in OnCreate,
 * and then runs the caller's callback. IsYes, set by the button handlers just before Dismiss, is
 * what DismissExec branches on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using PuzzleGame;

public class PuzzleRestartDialog : BaseDialog
{
    Button BtnYes;
    Button BtnNo;

    /// <summary>
    /// Defaults to false, so any dismissal that has not set it takes the No path.
    /// </summary>
    bool IsYes { get; set; }

    Action Callback { get; set; }

    /// <summary>
    /// Shows the resume prompt only when saved puzzle progress exists; otherwise the callback runs
    /// at once and no dialog is created. With the prompt, the callback runs after No.
    /// </summary>
    public static void ShowDialog(Transform parent, Action callback)
    {
        var data = Resources.Load("Puzzle/Data/ProgressionPuzzleData") as ProgressionPuzzleData;

        if (data.Exist())
        {
            GameObject g = Instantiate(Resources.Load("Dialog/PuzzleRestartDialog") as GameObject);
            g.transform.SetParent(CreateModalBg(parent));
            g.transform.localPosition = Vector3.zero;
            g.transform.localScale = Vector3.one;
            g.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            PuzzleRestartDialog dialog = g.GetComponent<PuzzleRestartDialog>();
            dialog.Callback = callback;

            dialog.StartCoroutine(dialog.Show());
        }
        else
        {
            if (callback != null)
                callback();
        }
    }

    protected override void OnCreate()
    {
        ComUtil.SetBlur(true);

        BtnNo = transform.FindChild("BtnNo").GetComponent<Button>();
        BtnYes = transform.FindChild("BtnYes").GetComponent<Button>();
    }

    protected override void OnUpdate()
    {
        // Noボタンが押された場合
        BtnNo.onClick.RemoveAllListeners();
        BtnNo.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);

            if (TapTimer.CanTap)
            {
                IsYes = false;
                StartCoroutine(Dismiss());
            }
        });

        // Yesボタンが押された場合
        BtnYes.onClick.RemoveAllListeners();
        BtnYes.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);

            if (TapTimer.CanTap)
            {
                IsYes = true;
                StartCoroutine(Dismiss());
            }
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
        var data = Resources.Load("Puzzle/Data/ProgressionPuzzleData") as ProgressionPuzzleData;

        // On Yes with no object tagged FadeCamera, the scene loads through FadeCamera.LoadLevel
        // with 0.5 as its second argument; otherwise it loads directly. This path plays no close
        // animation, does not destroy the dialog and does not run Callback.
        if (IsYes && data != null)
        {
            data.restart = true;
            var fade = GameObject.FindWithTag("FadeCamera");
            if (fade == null)
                FadeCamera.LoadLevel("Puzzle", 0.5f);
            else
                UnityEngine.SceneManagement.SceneManager.LoadScene("Puzzle");
        }
        else
        {
            // On No, progress is deleted before the close animation, and Callback runs only after
            // DestroyDialog, so the caller continues once the dialog is gone.
            data.Delete();

            // 閉じる演出タイマー
            yield return StartCoroutine("SleepExec");

            ComUtil.SetBlur(false);

            // ダイアログの破棄
            DestroyDialog();

            if (Callback != null)
                Callback();
        }
        yield break;
    }
}
