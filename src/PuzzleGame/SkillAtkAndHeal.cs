/*
 * Damages the enemy by a percentage of the player's attack and heals the player by a percentage of
 * the player's max HP in one activation. The target list holds a zero vector first and a point
 * above the enemy second. Ability waits one second after both effects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillAtkAndHeal : SkillAbility
	{
		public SkillAtkAndHeal(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
		{
			EffectType = SkillEffectType.ATK_AND_HEAL;
			LayerType = SkillLayerType.UI_PLAYER;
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
			// Uses the raw StatusData.atk rather than AtkCalc, so enemy defence and attribute play
			// no part. For example, atk 80 at damageRate 125 gives 100, with a floor of 1.
			var damage = Mathf.Max(1, Mathf.CeilToInt(Player.StatusData.atk * rate));
			Enemy.Damage(damage);
			Enemy.StartEmotion();
			rate = Player.Skill.healRate / 100.0f;
			// For example, hpMax 400 at healRate 20 heals 80, with a floor of 1.
			var heal = Mathf.Max(1, Mathf.CeilToInt(Player.StatusData.hpMax * rate));
			Player.Heal(heal);
			// Only the damage, not the heal, is passed to ranking.
			PuzzleCtrl.CalcRanking(damage, 1);
			yield return new WaitForSeconds(1.0f);
		}
	}
}
