/*
 * Shows a reward title and count from a RewardGemDialogModel and hooks the close button to its
 * positiveClick, with the tap sound on every click.
 */
namespace PuzzleGame
{
using UnityEngine;
using UnityEngine.UI;

public class RewardGemDialog : BaseDialog
{
    Text TextTitle;

    Text TextCount;

    Button BtnClose;

    protected override void OnCreate()
    {
        TextTitle = transform.FindChild("Title").GetComponent<Text>();
        TextCount = transform.FindChild("Count").GetComponent<Text>();
        BtnClose = transform.FindChild("BtnClose").GetComponent<Button>();
    }

    protected override void OnUpdate()
    {
        var model = Data as RewardGemDialogModel;
        if (model != null)
        {
            TextTitle.text = model.title;
            // The label's current text is the format string, so for example "{0}" with count 5
            // becomes "5".
            TextCount.text = string.Format(TextCount.text, model.count);
            BtnClose.onClick.AddListener(() =>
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
