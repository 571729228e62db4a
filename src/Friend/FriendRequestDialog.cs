/*
 * Shows another player's status with a button to send a friend request. OnUpdate binds the model's
 * row data and the title, then wires request to model.request and close to model.negativeClick.
 * Both go through the tap timer after the sound plays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Friend
{
    public class FriendRequestDialog : BaseDialog
    {
        [SerializeField]
        private Text Title;
        [SerializeField]
        private FriendStatus Status;
        [SerializeField]
        private Button BtnRequest;
        [SerializeField]
        private Button BtnClose;
        protected override void OnCreate()
        {

        }

        protected override void OnUpdate()
        {
            var model = Data as FriendRequestDialogModel;
            if (model != null)
            {
                Status.Data = model.Item.Data;
                Title.text = string.Format(Title.text, model.Item.Data.playerName);
                // Clearing first keeps a repeated OnUpdate from adding a second request handler.
                BtnRequest.onClick.RemoveAllListeners();
                BtnRequest.onClick.AddListener(() => {
                    SoundManager.PlaySE(SE.UI_TAP);
                    if (TapTimer.CanTap)
                    {
                        model.request.Invoke(model.Item);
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
