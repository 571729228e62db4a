/*
 * Deals a fixed amount of damage taken straight from the skill data. The targets are a zero vector
 * and a point above the enemy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillAtkFix : SkillAbility
	{
		public SkillAtkFix(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
		{
			EffectType = SkillEffectType.ATK;
			LayerType = SkillLayerType.GAME_ENEMY;
		}

		protected override List<Vector3> SearchTarget()
		{
			TargetPositionArray.Clear();
			TargetPositionArray.Add(Vector3.zero);
			TargetPositionArray.Add(Enemy.EnemyObj.transform.position + new Vector3(0, 2.5f, 0));
			return TargetPositionArray;
		}

		protected override IEnumerator Ability()
		{
			// damageValue is applied as it is. No rate, defence, attribute or minimum of 1 is
			// applied to it.
			var damage = Player.Skill.damageValue;
			Enemy.Damage(damage);
			Enemy.StartEmotion();
			PuzzleCtrl.CalcRanking(damage, 1);
			yield return new WaitForSeconds(1.0f);
		}
	}
}
