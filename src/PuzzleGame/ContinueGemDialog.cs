/*
 * Binds a yes/no dialog's two buttons to a ContinueGemDialogModel's callbacks each time OnUpdate
 * runs; null Data or Data of another type leaves the buttons as they were.
 */
namespace PuzzleGame
{
using UnityEngine;
using UnityEngine.UI;

public class ContinueGemDialog : BaseDialog
{
    Button BtnNo;

    Button BtnYes;

    protected override void OnCreate()
    {
        BtnNo = transform.FindChild("BtnNo").GetComponent<Button>();
        BtnYes = transform.FindChild("BtnYes").GetComponent<Button>();
    }

    protected override void OnUpdate()
    {
        var model = Data as ContinueGemDialogModel;
        if (model != null)
        {
            // Listeners are cleared before adding, so repeated updates leave one handler per
            // button; the tap sound plays on every click, but the callback runs only when
            // TapTimer.CanTap is true.
            BtnNo.onClick.RemoveAllListeners();
            BtnNo.onClick.AddListener(() =>
            {
                SoundManager.PlaySE(SE.UI_TAP);
                if (TapTimer.CanTap)
                {
                    model.negativeClick.Invoke();
                }
            });

            BtnYes.onClick.RemoveAllListeners();
            BtnYes.onClick.AddListener(() =>
            {
                SoundManager.PlaySE(SE.UI_TAP);
                if (TapTimer.CanTap)
                {
                    model.positiveClick.Invoke();
                }
            });
        }
    }
}
}
