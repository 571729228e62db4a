/*
 * Skill effect categories, numbered implicitly from zero for NONE.
 */
namespace PuzzleGame {
	
	public enum SkillEffectType {
		NONE = 0,
		ATK,
		HEAL,
		ATK_AND_HEAL,
		BLOCK,
		BUFF,
		DEBUFF,
		TIME,
	}
}
