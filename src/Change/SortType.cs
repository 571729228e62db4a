/*
 * Sort keys for a list, where NONE is minus one and keys start at zero.
 */
namespace Change {
	
	public enum SortType{
		NONE = -1,
		NUMBER = 0,
		LV = 1,
		SKILL_LV = 2,
		ATTR = 3,
		RARE = 4,
		NAME = 5,
	}
}
