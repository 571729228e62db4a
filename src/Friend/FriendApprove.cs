/*
 * Runs the scene that lists incoming friend requests. Start waits for the tutorial to end and then
 * builds rows from DataManager.mDataFriendRequest. Tapping a row opens FriendApproveDialog, whose
 * approve or reject events send a POST carrying the friend id. Each success removes the row, shows
 * a confirmation and, once that is closed, fetches the requests again and rebuilds the list from
 * DataManager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DialogCreator;
using UnityEngine;
using UnityEngine.Events;

namespace Friend
{
    public class FriendApprove : MonoBehaviour
    {
        [SerializeField]
        private FriendItemList ItemList;
        [SerializeField]
        private Transform DialogParent;

        void Awake()
        {
            // Returning from this scene goes back to the Friend menu.
            ComUtil.SetSceneOnBackButton( "Friend" );
            ItemList.onItemClick.AddListener(ShowApproveDialog);
        }

		IEnumerator Start()
		{
            Tutorial.Play();
            // The list is only filled once the tutorial is no longer active, so it does not appear
            // underneath it.
            yield return new WaitWhile(()=> {
                return Tutorial.IsActive();
            });

			yield return new WaitForEndOfFrame();

            // The data is read from DataManager, where the Friend scene's FRIEND_REQUEST call was
            // made just before this scene loaded.
            var requestDatas = FriendItemData.Convert4RequestList( DataManager.mDataFriendRequest );
            requestDatas.ForEach((data) => {
                ItemList.CreateListItem(data);
            });
        }

        private void ShowApproveDialog(FriendItem Item)
        {
            ComUtil.SetBlur(true);
            FriendApproveDialogModel model = new FriendApproveDialogModel();
            model.Item = Item;
            // Closing the dialog without acting undoes the blur that was set when it opened.
            model.negativeClick.AddListener(()=> {
                ComUtil.SetBlur(false);
                DialogController.Instance.Dismiss();
            });
            model.approve.AddListener(Approve);
            model.reject.AddListener(Reject);
            DialogController.Instance.ShowModal<FriendApproveDialogModel>(DialogType.TopPanel,DialogParent,model);
        }

        private void Approve(FriendItem Item)
        {
            WebConnect webc = WebConnect.Create( Api.API.FRIEND_ACCEPT, WebConnect.Type.POST );
            // The row is stored on the request so the success handler receives it back as its data
            // argument.
            webc.Data = Item;
            webc.success.AddListener(OnApproveSuccess);
            webc.error.AddListener( OnError );
            // The friend id goes into the request, and the body is an empty JSON object.
            webc.RequestOption( Item.Data.friendId, "{}");
        }

        private void OnApproveSuccess(string key,object data)
        {
            DialogCreator.DialogController.Instance.Dismiss();
            FriendItem Item = data as FriendItem;
            string text = "ともだちになりました";
            if(Item != null)
            {
                var name = Item.Data.playerName;
                // DestroyImmediate removes the row's GameObject straight away, before the name is
                // used in the message.
                DestroyImmediate(Item.gameObject);
                StringBuilder sb = new StringBuilder();
                // For example, the name "A" gives "Aさんとともだちになりました" followed by a line break from
                // AppendLine.
                sb.Append(name).Append("さんと").AppendLine(text);
                text = sb.ToString();
            }
            ComUtil.SetBlur(true);
            OkDialog.ShowDialog(DialogParent, text, ()=> {
                UpdateRequest();
            } );
        }

        private void Reject(FriendItem item )
        {
            WebConnect webc = WebConnect.Create( Api.API.FRIEND_DISSMISS, WebConnect.Type.POST );
            webc.Data = item;
            webc.success.AddListener(OnRejectSuccess);
            webc.error.AddListener( OnError );
            webc.RequestOption( item.Data.friendId, "{}");
        }

        private void OnRejectSuccess(string key, object data)
        {
            DialogCreator.DialogController.Instance.Dismiss();
            FriendItem Item = data as FriendItem;
            if (Item != null)
            {
                DestroyImmediate(Item.gameObject);
            }
            ComUtil.SetBlur(true);
            OkDialog.ShowDialog(DialogParent, "おことわりしました", () => {
                UpdateRequest();
            });
        }     

        private void UpdateRequest()
        {
            WebConnect webc = WebConnect.Create(Api.API.FRIEND_REQUEST, WebConnect.Type.GET);
            // UpdateList ignores the response argument and rebuilds the list from
            // DataManager.mDataFriendRequest.
            webc.success.AddListener(UpdateList);
            webc.error.AddListener(OnError);
            webc.Request();
        }

        private void UpdateList(string key, object data)
        {
            var requestDatas = FriendItemData.Convert4RequestList(DataManager.mDataFriendRequest);
            ItemList.UpdateListItem(requestDatas);
            
        }

        private void OnError(string key, WebConnect webc)
        {
            DialogError.Show(string.Empty, string.Empty, false);
        }
    }
}
