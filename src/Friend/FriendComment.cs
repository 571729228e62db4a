/*
 * Runs the scene for editing the player's one-line comment. Awake fills the input from the current
 * user data. A tap sends the new comment as a POST together with a user GET in one MultiRequest,
 * and success shows a confirmation dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

namespace Friend
{
    public class FriendComment : MonoBehaviour
    {
        [SerializeField]
        private Transform DialogParent;
        [SerializeField]
        private InputField Comment;

        void Awake()
        {
            ComUtil.SetSceneOnBackButton( "Friend" );
            // Starts from the comment currently saved in the user data.
            Comment.text = DataManager.mDataUser.response.comment;
        }

        public void OnClick()
        {
            SoundManager.PlaySE(SE.UI_TAP);
            if (TapTimer.CanTap) {
                Request();
            }
        }

        private void Request()
        {
            List<WebConnect> requests = new List<WebConnect>();
            WebConnect webc;

            // Only this first request has success and error listeners, so the confirmation and the
            // error dialog depend on it alone.
            webc = WebConnect.Create( Api.API.USER_COMMENT, WebConnect.Type.POST );
            webc.AddParam( "comment", Comment.text );
            webc.success.AddListener( OnSuccess );
            webc.error.AddListener( OnError );
            requests.Add( webc );

            // The user GET follows the POST in the list, which lets the user data be refreshed
            // with the new comment.
            webc = WebConnect.Create(Api.API.USER_GET, WebConnect.Type.GET);
            requests.Add(webc);
            
            WebConnect.MultiRequest( requests );
        }

        private void OnSuccess(string key, object data)
        {
            ComUtil.SetBlur(true);
            // Blur is set for the dialog and removed when it is closed.
            OkDialog.ShowDialog( DialogParent, "変更しました", () => {
                ComUtil.SetBlur(false);
            } );
        }

        private void OnError(string key, WebConnect webc)
        {
            DialogError.Show( string.Empty, string.Empty, false );
        }
    }
}
