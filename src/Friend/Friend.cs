/*
 * Runs the friend menu scene. It turns a button index into a ButtonType and either loads the
 * comment scene straight away or sends a GET request for list, recommendation or request data.
 * Each request is tagged with its ButtonType in WebConnect.Data, so the shared OnSuccess can parse
 * the tag back and load the matching scene. Any request error shows the error dialog.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DialogCreator;

namespace Friend
{
    public class Friend : MonoBehaviour
    {
        /// <summary>
        /// ボタンの順番と同じ
        /// </summary>
        public enum ButtonType : int
        {
            /// <summary>
            /// The values after NONE run from 0 to 3, so a button's index in the scene can be cast
            /// straight to this enum.
            /// </summary>
            NONE = -1,
            FRIEND_LIST,
            FRIEND_SEARCH,
            FRIEND_APPROVE,
            FRIEND_COMMENT
        }

        public Friend()
        {

        }

        void Awake()
        {
        
        }

        void Start()
        {
            Tutorial.Play();
        }

        public void OnClick(int type)
        {
            // The sound plays before the tap timer check, so it plays even for taps that are then
            // ignored.
            SoundManager.PlaySE(SE.UI_TAP);
            if (TapTimer.CanTap)
            {
                // For example, index 2 becomes FRIEND_APPROVE. An index outside 0–3 matches no
                // case and does nothing.
                ButtonType bType = (ButtonType)type;
                BtnAction(bType);
            }
        }

        private void BtnAction(ButtonType type)
        {
            switch (type)
            {
                case ButtonType.FRIEND_LIST:  // フレンドリスト
                    GetFriendList();
                    break;

                case ButtonType.FRIEND_SEARCH://レコメンド
                    GetFriendReccomend();
                    break;

                case ButtonType.FRIEND_APPROVE:    // 申請受諾
                    GetFriendApprove();
                    break;

                case ButtonType.FRIEND_COMMENT: //一行コメント
                    // The comment scene needs no server data beforehand, so it is loaded without a
                    // request.
                    SceneManager.LoadScene("FriendComment");
                    break;
            }
        }


        private void GetFriendList()
        {
            WebConnect webc = WebConnect.Create( Api.API.FRIEND_LIST, WebConnect.Type.GET );
            // Tagging the request is what lets the shared OnSuccess tell which request finished.
            webc.Data = (int)ButtonType.FRIEND_LIST;
            webc.success.AddListener(OnSuccess);
            webc.error.AddListener(OnError);
            webc.Request();
        }

        private void GetFriendReccomend()
        {
            WebConnect webc = WebConnect.Create( Api.API.FRIEND_RECCOMEND_LIST, WebConnect.Type.GET );
            webc.Data = (int)ButtonType.FRIEND_SEARCH;
            webc.success.AddListener( OnSuccess );
            webc.error.AddListener(OnError);
            webc.Request();
        }

        private void GetFriendApprove()
        {
            WebConnect webc = WebConnect.Create( Api.API.FRIEND_REQUEST, WebConnect.Type.GET);
            webc.Data = (int)ButtonType.FRIEND_APPROVE;
            webc.success.AddListener( OnSuccess );
            webc.error.AddListener(OnError);
            webc.Request();
        }

        private void OnSuccess(string key,object data)
        {
            // WebConnect.Data comes back as an object and is parsed from its string form. For
            // example, the tag 1 gives FRIEND_SEARCH and loads FriendSearch.
            ButtonType code = (ButtonType)(int.Parse(data.ToString()));
            switch (code)
            {
                case ButtonType.FRIEND_LIST:    // フレンドリスト
                    SceneManager.LoadScene("FriendList");

                    break;

                case ButtonType.FRIEND_SEARCH://レコメンド
                    SceneManager.LoadScene("FriendSearch");

                    break;

                case ButtonType.FRIEND_APPROVE:    // 申請受諾
                    SceneManager.LoadScene("FriendApprove");

                    break;
            }
        }

        private void OnError(string key, WebConnect webc)
        {
            DialogError.Show( string.Empty, string.Empty, false );
        }
    }
}
