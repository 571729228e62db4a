/*
 * Deals one hit of stat-based damage to the enemy. SearchTarget returns one point above the enemy
 * object. Ability builds the damage from the player's scaled attack, half the enemy's defence and
 * an attribute multiplier, then applies it, records it for ranking and waits one second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillAtk : SkillAbility
	{
		public SkillAtk(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
		{
			EffectType = SkillEffectType.ATK;
			LayerType = SkillLayerType.GAME_ENEMY;
		}

		protected override List<Vector3> SearchTarget()
		{
			TargetPositionArray.Clear();
			// The target point is 2.5 units above the enemy object's position.
			TargetPositionArray.Add(Enemy.EnemyObj.transform.position + new Vector3(0, 2.5f, 0));
			return TargetPositionArray;
		}

		protected override IEnumerator Ability()
		{
			var rate = Player.Skill.damageRate / 100.0f;
			var atk = AtkCalc.GetExtAtk(Player.StatusData) * rate;
			var def = AtkCalc.GetExtDef4Enemy(Enemy.StatusData) / 2.0f;
			var attr = AtkCalc.AttrRelationEnemy(Player.StatusData, Enemy.StatusData);
			// Damage is at least 1. For example, atk 200 at damageRate 150 gives 300, def 100
			// halves to 50, and attr 1.2 gives ceil(250 * 1.2) = 300. If the halved defence
			// exceeds the attack, the product is zero or negative and the floor of 1 applies.
			var damage = Mathf.Max(1, Mathf.CeilToInt((atk - def) * attr));
			PuzzleCtrl.CalcRanking(damage, 1);
			Enemy.Damage(damage);
			Enemy.StartEmotion();
			yield return new WaitForSeconds(1.0f);
		}
	}
}
