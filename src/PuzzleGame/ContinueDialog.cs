/*
 * Shows a continue prompt: two labels filled from a ContinueDialogModel's counts and two buttons
 * wired to its callbacks. OnCreate looks up the child objects by name once, and OnUpdate, run with
 * Data set, formats the labels and rebinds the buttons.
 */
namespace PuzzleGame
{
using UnityEngine;
using UnityEngine.UI;

public class ContinueDialog : BaseDialog
{
    Text TextUse;
    /// <summary>
    /// Holds the label's unformatted text, kept from the first update so it stays the format
    /// template.
    /// </summary>
    string UseStr;

    Text TextHave;
    string HaveStr;

    Button BtnRetire;

    Button BtnRetry;

    protected override void OnCreate()
    {
        TextUse = transform.FindChild("UseCount").GetComponent<Text>();
        TextHave = transform.FindChild("HaveCount").GetComponent<Text>();
        BtnRetire = transform.FindChild("BtnNo").GetComponent<Button>();
        BtnRetry = transform.FindChild("BtnYes").GetComponent<Button>();
    }

    protected override void OnUpdate()
    {
        var model = Data as ContinueDialogModel;
        if (model != null)
        {
            // Keeping the unformatted text means a label holding "x{0}" shows "x3" for UseCount 3,
            // and the next update still formats from "x{0}".
            UseStr = UseStr ?? TextUse.text;
            string str = string.Format(UseStr, model.UseCount);
            TextUse.text = str;
            HaveStr = HaveStr ?? TextHave.text;
            str = string.Format(HaveStr, model.HaveCount);
            TextHave.text = str;

            // Clearing first keeps repeated updates from stacking handlers on the button.
            BtnRetire.onClick.RemoveAllListeners();
            BtnRetire.onClick.AddListener(() =>
            {
                SoundManager.PlaySE(SE.UI_TAP);
                if (TapTimer.CanTap)
                {
                    model.negativeClick.Invoke();
                }
            });

            BtnRetry.onClick.RemoveAllListeners();
            BtnRetry.onClick.AddListener(() =>
            {
                SoundManager.PlaySE(SE.PUZZLE_CONTINUE_RETRY);
                if (TapTimer.CanTap)
                {
                    model.positiveClick.Invoke();
                }
            });
        }
    }
}
}
