/*
 * Player skill that heals by the skill's healValue, passes the same amount to the ranking
 * calculation and waits one second. Its effect target is the origin on the player UI layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillHealFix : SkillAbility
	{
		public SkillHealFix(
			PuzzleController puzzleCtrl,
			PlayerStatus player,
			EnemyStatus enemy
		) : base(puzzleCtrl, player, enemy) {
			EffectType = SkillEffectType.HEAL;
			LayerType = SkillLayerType.UI_PLAYER;
		}

		override protected List<Vector3> SearchTarget() {
			TargetPositionArray.Add(Vector3.zero);
			return TargetPositionArray;
		}

		override protected IEnumerator Ability() {
			int heal = Player.Skill.healValue;
			Player.Heal(heal);
			PuzzleCtrl.CalcRanking(heal, 1);
			yield return new WaitForSeconds(1.0f);
		}
	}
}
