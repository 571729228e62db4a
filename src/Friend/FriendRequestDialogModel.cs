/*
 * Model for FriendRequestDialog. Its request event carries the row of the player to ask.
 */
using UnityEngine.Events;

namespace Friend
{
    public class FriendRequestDialogModel : BaseDialogModel
    {
        public class RequestFriend : UnityEvent<FriendItem>
        {
        }

        public RequestFriend request = new RequestFriend();

        public FriendItem Item { get; set; }
    }
}
