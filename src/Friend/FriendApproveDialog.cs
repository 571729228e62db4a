/*
 * Shows one incoming friend request with the sender's status, and maps its buttons to the events
 * of a FriendApproveDialogModel. OnUpdate binds the model's row data to the status panel and
 * formats the title with the player's name. Reject, approve and close each play a sound and, if
 * the tap timer allows it, raise reject, approve or negativeClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Friend
{
    public class FriendApproveDialog : BaseDialog
    {
        [SerializeField]
        private Text Title;
        [SerializeField]
        private FriendStatus Status;
        [SerializeField]
        private Button BtnReject;
        [SerializeField]
        private Button BtnApprove;
        [SerializeField]
        private Button BtnClose;
        protected override void OnCreate()
        {

        }

        protected override void OnUpdate()
        {
            // Any other model type leaves the dialog as it is.
            var model = Data as FriendApproveDialogModel;
            if (model != null)
            {
                Status.Data = model.Item.Data;
                // The title text in the scene is used as the format template, so its {0} receives
                // the player name.
                Title.text = string.Format(Title.text, model.Item.Data.playerName);
                // Listeners are cleared before each binding, so calling OnUpdate again does not
                // stack up handlers.
                BtnReject.onClick.RemoveAllListeners();
                BtnReject.onClick.AddListener(() => {
                    SoundManager.PlaySE(SE.UI_TAP);
                    if (TapTimer.CanTap)
                    {
                        model.reject.Invoke(model.Item);
                    }
                });
                BtnApprove.onClick.RemoveAllListeners();
                BtnApprove.onClick.AddListener(() => {
                    SoundManager.PlaySE(SE.UI_TAP);
                    if (TapTimer.CanTap)
                    {
                        model.approve.Invoke(model.Item);
                    }
                });
                BtnClose.onClick.RemoveAllListeners();
                BtnClose.onClick.AddListener(() => {
                    SoundManager.PlaySE(SE.UI_TAP);
                    if (TapTimer.CanTap)
                    {
                        model.negativeClick.Invoke();
                    }
                });
            }
        }
    }
}
