/*
 * Model passed to FriendApproveDialog. Its events carry the request row, so FriendApprove knows
 * which friend id to send and which row to remove.
 */
using UnityEngine.Events;

namespace Friend
{
    public class FriendApproveDialogModel : BaseDialogModel
    {
        public class ApproveFriend : UnityEvent<FriendItem>
        {
        }

        public class RejectFriend : UnityEvent<FriendItem>
        {
        }

        public ApproveFriend approve = new ApproveFriend();
        public RejectFriend reject = new RejectFriend();

        /// <summary>
        /// The list row that opened the dialog.
        /// </summary>
        public FriendItem Item { get; set; }
    }
}
