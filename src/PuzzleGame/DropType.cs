/*
 * Drop kinds, numbered explicitly one through four from HAPPER onward.
 */
using UnityEngine;

namespace PuzzleGame {
	public enum DropType {
		HAPPER = 1,
		GEM = 2,
		HENSHIN = 3,
		RALRILIO_POINT = 4,
	}
}
