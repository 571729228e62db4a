/*
 * Binds the single OK button to a ContinueReplayDialogModel's positiveClick, clearing earlier
 * listeners first so repeated OnUpdate calls leave one handler.
 */
namespace PuzzleGame
{
using UnityEngine;
using UnityEngine.UI;

public class ContinueReplayDialog : BaseDialog
{
    Button BtnOk;

    protected override void OnCreate()
    {
        BtnOk = transform.FindChild("BtnOk").GetComponent<Button>();
    }

    protected override void OnUpdate()
    {
        var model = Data as ContinueReplayDialogModel;
        if (model != null)
        {
            BtnOk.onClick.RemoveAllListeners();
            BtnOk.onClick.AddListener(() =>
            {
                SoundManager.PlaySE(SE.UI_TAP);
                // The sound plays on every click, but the callback runs only while TapTimer.CanTap
                // is true.
                if (TapTimer.CanTap)
                {
                    model.positiveClick.Invoke();
                }
            });
        }
    }
}
}
