/*
 * Stamina alert that shows the player's gem count and forwards its two buttons to the model's
 * positive and negative callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Event
{
    public class StaminaAlertDialog : BaseDialog
    {
        [SerializeField]
        Text HaveCount;
        [SerializeField]
        Button BtnHeal;
        [SerializeField]
        Button BtnClose;

        protected override void OnCreate()
        {
        }

        protected override void OnUpdate()
        {
            var model = Data as StaminaAlertDialogModel;
            // Only a StaminaAlertDialogModel gets listeners; any other data leaves the buttons
            // unwired.
            if (model != null)
            {
                // The label's own text is the format string, so its {0} is filled in place; a
                // second OnUpdate finds it already filled.
                HaveCount.text = string.Format(HaveCount.text, DataManager.mDataCore.gem);

                BtnHeal.onClick.RemoveAllListeners();
                BtnHeal.onClick.AddListener(() =>
                {
                    SoundManager.PlaySE(SE.UI_TAP);

                    if (TapTimer.CanTap)
                    {
                        model.positiveClick.Invoke();
                    }
                });

                BtnClose.onClick.RemoveAllListeners();
                BtnClose.onClick.AddListener(() =>
                {
                    SoundManager.PlaySE(SE.PUZZLE_CONTINUE_RETRY);

                    if (TapTimer.CanTap)
                    {
                        model.negativeClick.Invoke();
                    }
                });
            }
        }
    }
}
