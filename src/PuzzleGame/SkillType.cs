/*
 * Skill kinds, numbered implicitly from zero for NONE, so inserting a member renumbers every
 * member after it.
 */
namespace PuzzleGame {

	public enum SkillType {
		NONE = 0,
		ATK,
		ATK_FIX,
		ATK_DIRECT,
		HEAL,
		HEAL_FIX,
		ATK_AND_HEAL,
		BLOCK_CHANGE,
		BLOCK_POWER_UP,
		BLOCK_VANISH,
		BLOCK_VANISH_FIX,
		BUFF,
		DEBUFF,
		TIME_EXTENTION,
		DAMAGE_DOWN,
		STATUS_RELEASE,
		SEAL,
		STATUS_RELEASE_AND_CHANGE
	}
}
