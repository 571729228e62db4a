/*
 * Menu dialog kinds, numbered implicitly from zero in declaration order.
 */
namespace Menu
{
	public enum MenuDialogEnum
	{
		INFO,
		INFO_DETAIL,
		TERM,
		COMMERCIAL,
		EDIT_NAME,
		GEM_INFO,
		RALRILIO_SETTING,
		RALRILIO_RELEASE
	}
}
