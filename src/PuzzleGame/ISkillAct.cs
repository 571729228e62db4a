/*
 * Contract for starting a skill effect under a parent transform, driven by a mediator.
 */
using UnityEngine;

namespace PuzzleGame {
		public interface ISkillAct {
			void StartEffect(Transform parent, ISkillMediator med);
		}

}
