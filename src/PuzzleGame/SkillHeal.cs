/*
 * Heals the player by a percentage of max HP and records the heal amount for ranking. The target
 * is a single zero vector.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillHeal : SkillAbility
	{
		public SkillHeal(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
		{
			EffectType = SkillEffectType.HEAL;
			LayerType = SkillLayerType.UI_PLAYER;
		}

		protected override List<Vector3> SearchTarget()
		{
			TargetPositionArray.Add(Vector3.zero);
			return TargetPositionArray;
		}

		protected override IEnumerator Ability()
		{
			var rate = Player.Skill.healRate / 100.0f;
			// For example, hpMax 500 at healRate 30 heals 150; the heal is never below 1.
			var heal = Mathf.Max(1, Mathf.CeilToInt(Player.StatusData.hpMax * rate));
			Player.Heal(heal);
			PuzzleCtrl.CalcRanking(heal, 1);
			yield return new WaitForSeconds(1.0f);
		}
	}
}
