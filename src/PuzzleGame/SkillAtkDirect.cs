/*
 * Deals damage equal to a percentage of the enemy's own max HP, independent of player stats. The
 * target list holds a zero vector and then a point above the enemy. After the hit the damage is
 * recorded for ranking and Ability waits one second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillAtkDirect : SkillAbility
	{
		public SkillAtkDirect(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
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
			var rate = Player.Skill.damageRate / 100.0f;
			// For example, an enemy hpMax of 3000 at damageRate 10 takes 300, and the result is
			// never below 1.
			var damage = Mathf.Max(1, Mathf.CeilToInt(Enemy.StatusData.hpMax * rate));
			Enemy.Damage(damage);
			Enemy.StartEmotion();
			PuzzleCtrl.CalcRanking(damage, 1);
			yield return new WaitForSeconds(1.0f);
		}
	}
}
