/*
 * Shows a friend's status with buttons to expel, send a "happer" or close. OnUpdate binds the
 * model's row data and title, then wires each button to check the tap timer. Expel opens a second
 * modal that shares this model, send raises model.send, and close raises negativeClick. The send
 * button is disabled and left without a listener once the row shows it was already sent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DialogCreator;

namespace Friend
{
    public class FriendDetailDialog : BaseDialog
    {
        [SerializeField]
        private Text Title;
        [SerializeField]
        private FriendStatus Status;
        [SerializeField]
        private Button BtnExpel;
        [SerializeField]
        private Button BtnSendHapper;
        [SerializeField]
        private Button BtnClose;
        protected override void OnCreate()
        {

        }

        protected override void OnUpdate()
        {
             var model = Data as FriendDetailDialogModel;
            if(model != null)
            {
                Status.Data = model.Item.Data;
                Title.text = string.Format(Title.text, model.Item.Data.playerName);
                // 追放ボタン
                BtnExpel.onClick.RemoveAllListeners();
                BtnExpel.onClick.AddListener(()=> {
                    SoundManager.PlaySE(SE.UI_TAP);
                    if (TapTimer.CanTap)
                    {
                        // Opens a modal of type 1 under the same parent, passing the same model.
                        // FriendExpelDialog reads this model type, so its expel event reaches the
                        // same handlers.
                        DialogController.Instance.ShowModal<FriendDetailDialogModel>(1,this.transform.parent, model);
                    }
                });

                // ほめるボタン
                BtnSendHapper.onClick.RemoveAllListeners();
                // sent above zero marks a send as already made. Because the listeners were just
                // cleared, the disabled button keeps no old handler.
                if(model.Item.Data.sent > 0)
                {
                    // 送信済みはボタン非アクティブ
                    BtnSendHapper.interactable = false;
                }
                else
                {
                    BtnSendHapper.interactable = true;
                    BtnSendHapper.onClick.AddListener(() => {
                        SoundManager.PlaySE(SE.UI_TAP);
                        if (TapTimer.CanTap)
                        {
                            model.send.Invoke(model.Item);
                        }
                    });
                }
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
