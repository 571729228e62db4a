/*
 * Friend list views, numbered implicitly from zero in declaration order.
 */
namespace Friend{
	public  enum FriendItemType{
		FRIEND_LIST = 0,
		FRIEND_APPROVE_LIST,
		FRIEND_SEARCH_LIST,
	}
}
