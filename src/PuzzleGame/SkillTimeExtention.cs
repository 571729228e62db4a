/*
 * Extends the player's puzzle time as a skill effect. The constructor finds the player's timer
 * once. SearchTarget aims the effect at that timer's position. Ability runs the timer's extension
 * coroutine using the player's skill values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillTimeExtention : SkillAbility
	{
		private PuzzlePlayTimer PuzzleTimer;

		public SkillTimeExtention(
			PuzzleController puzzleCtrl,
			PlayerStatus player,
			EnemyStatus enemy
		) : base(puzzleCtrl, player, enemy) {
			EffectType = SkillEffectType.TIME;
			LayerType = SkillLayerType.UI_PLAYER;
			// The player's transform must have a child named TimeCounter with a PuzzlePlayTimer,
			// or the constructor fails.
			PuzzleTimer = Player.transform.FindChild("TimeCounter").GetComponent<PuzzlePlayTimer>();
		}

		override protected List<Vector3> SearchTarget() {
			TargetPositionArray.Add(PuzzleTimer.transform.position);
			return TargetPositionArray;
		}

		override protected IEnumerator Ability() {
			PlayerSkillData skill = Player.Skill;
			// The coroutine runs on the timer's own object and this ability waits until it ends.
			yield return PuzzleTimer.StartCoroutine(
				PuzzleTimer.TimeExtention(skill.over_time, skill.keepTurn)
			);
		}
	}
}
