/*
 * Layers a skill effect targets, where NONE is minus one and the rest start at zero.
 */
namespace PuzzleGame {
	
	public enum SkillLayerType {
		NONE = -1,
		GAME_PLAYER,
		GAME_ENEMY,
		UI_PLAYER,
		UI_ENEMY
	}
}
