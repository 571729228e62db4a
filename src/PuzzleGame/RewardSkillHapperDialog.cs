/*
 * Formats the model's happer value into the count label and binds the close button to
 * positiveClick, clearing old listeners first.
 */
namespace PuzzleGame
{
using UnityEngine;
using UnityEngine.UI;

public class RewardSkillHapperDialog : BaseDialog
{
    Text TxtCount;

    Button BtnClose;

    protected override void OnCreate()
    {
        TxtCount = transform.FindChild("Count").GetComponent<Text>();
        BtnClose = transform.FindChild("BtnClose").GetComponent<Button>();
    }

    protected override void OnUpdate()
    {
        var model = Data as RewardSkillHapperDialogModel;
        if (model != null)
        {
            // N0 adds the current culture's group separators and no decimals, so 12345 reads
            // 12,345 under an English culture.
            TxtCount.text = string.Format(TxtCount.text, model.happer.ToString("N0"));
            
            BtnClose.onClick.RemoveAllListeners();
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
