/*
 * Debuff skill that seals the enemy's skill, with its effect placed one unit above the enemy
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillPrevent4Enemy : SkillAbility
	{
		public SkillPrevent4Enemy(
			PuzzleController puzzleCtrl,
			PlayerStatus player,
			EnemyStatus enemy
		) : base(puzzleCtrl, player, enemy) {
			EffectType = SkillEffectType.DEBUFF;
			LayerType = SkillLayerType.GAME_ENEMY;
		}

		override protected List<Vector3> SearchTarget() {
			Vector3 effectPosition = Enemy.EnemyObj.transform.position + new Vector3(0, 1, 0);
			TargetPositionArray.Add(effectPosition);
			return TargetPositionArray;
		}

		override protected IEnumerator Ability() {
			// Without isSeal, the seal is given 0 turns. With isSeal and a keepTurn of 3, the
			// enemy is sealed for 3 turns.
			int sealedTurn = Player.Skill.isSeal ? Player.Skill.keepTurn : 0;
			Enemy.SealedSkill(sealedTurn);
			yield break;
		}
	}
}
