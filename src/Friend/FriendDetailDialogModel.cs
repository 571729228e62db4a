/*
 * Model shared by FriendDetailDialog and FriendExpelDialog. Both events carry the friend's list
 * row.
 */
using UnityEngine.Events;

namespace Friend
{
    public class FriendDetailDialogModel : BaseDialogModel
    {
        public class ExpelFriend : UnityEvent<FriendItem>
        {
        }

        public class SendHapper : UnityEvent<FriendItem>
        {
        }

        /// <summary>
        /// Raised by the send button of the detail dialog.
        /// </summary>
        public SendHapper send = new SendHapper();
        /// <summary>
        /// Raised by the confirm button of the expel dialog.
        /// </summary>
        public ExpelFriend expel = new ExpelFriend();

        public FriendItem Item { get; set; }
    }
}
