/*
 * Enemy skill triggers and effects; triggers set EVERY to four, so no trigger uses three.
 */
namespace PuzzleGame {

	public enum EnemySkillTriggerType {
		NONE = 0,
		HP_RATE,
		TURN,
		EVERY = 4
	}

	public enum EnemySkillType {
		NONE = 0,
		JAMMER,
		FREEZE,
		SHAFFLE,
		POISON,
		SEAL,
		BUFF,
		DEBUFF,
		HEAL,
		DOUBLE,
		ATK_FIX,
		ATK_RATE,
		CHANGE_BLOCK,
	}
}
