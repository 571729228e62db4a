/*
 * Puzzle message texture kinds, where NONE is minus one and the rest start at zero.
 */
namespace PuzzleGame {
	public enum PuzzleMsgTexType {
		NONE = -1,
		AWESOME = 0,
		BRILLIANT,
		EXCELLENT,
		GOOD,
		GREAT,
		READY,
		START,
	}
}
