/*
 * Contract exposing a skill's id, effect, layer, attribute and target positions, and running its
 * ability.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PuzzleGame {

	public interface ISkillMediator {
		int GetSkillId();
		SkillEffectType GetEffectType();
		SkillLayerType GetLayerType();
		RalrilioAttr GetAttribute();
		List<Vector3> GetTargets();
		void ExecAbility();
	}

}
