/*
 * Asks for confirmation before expelling a friend. OnUpdate reads the same FriendDetailDialogModel
 * as the detail dialog, puts the player name into the text template, and wires expel to
 * model.expel. Close dismisses the top dialog directly instead of raising negativeClick, so the
 * detail dialog under it stays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DialogCreator;

namespace Friend
{
    public class FriendExpelDialog : BaseDialog
    {
        [SerializeField]
        private Text PlayerName;
        [SerializeField]
        private Button BtnExpel;
        [SerializeField]
        private Button BtnClose;
        protected override void OnCreate()
        {
            
        }

        protected override void OnUpdate()
        {
            var model = Data as FriendDetailDialogModel;
            if (model != null)
            {
                // The existing text acts as the format template, with {0} receiving the name.
                PlayerName.text = string.Format(PlayerName.text, model.Item.Data.playerName);

                BtnExpel.onClick.RemoveAllListeners();
                BtnExpel.onClick.AddListener(() => {
                    SoundManager.PlaySE(SE.UI_TAP);
                    if (TapTimer.CanTap)
                    {
                        model.expel.Invoke(model.Item);
                    }
                });

                BtnClose.onClick.RemoveAllListeners();
                BtnClose.onClick.AddListener(() => {
                    SoundManager.PlaySE(SE.UI_TAP);
                    if (TapTimer.CanTap)
                    {
                        DialogController.Instance.Dismiss();
                    }
                });
            }
        }
    }
}
