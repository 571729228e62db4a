/*
 * Applies up to three debuffs from the skill's buff definitions to the enemy, each added as its
 * own DeBuffStatusData. For atk, def and heal, each definition gives a percentage of the enemy's
 * base stat, and the debuff stores the change from that base. The target point is just above the
 * enemy, and Ability waits one second at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillDebuf4Enemy : SkillAbility
	{
		public SkillDebuf4Enemy(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
		{
			EffectType = SkillEffectType.DEBUFF;
			LayerType = SkillLayerType.GAME_ENEMY;
		}

		protected override List<Vector3> SearchTarget()
		{
			// The point is 1 unit above the enemy object's position, lower than the 2.5 used by
			// the attack skills.
			var pos = Enemy.EnemyObj.transform.position + new Vector3(0, 1.0f);
			TargetPositionArray.Add(pos);
			return TargetPositionArray;
		}

		protected override IEnumerator Ability()
		{
			var enemy = Enemy.StatusData;
			var debuff1 = Player.Skill.buffDebuff1;
			if (debuff1 != null)
			{
				var data = new DeBuffStatusData();
				data.turnMax = debuff1.turnMax;
				data.turn = debuff1.turn;
				if (debuff1.atk > 0)
				{
					// For example, a percentage of 70 on enemy atk 300 stores 210 - 300 = -90, and
					// 120 would store +60. A value of zero or less leaves the field at its
					// default.
					data.atk = enemy.atk * debuff1.atk / 100 - enemy.atk;
				}
				if (debuff1.def > 0)
				{
					data.def = enemy.def * debuff1.def / 100 - enemy.def;
				}
				if (debuff1.heal > 0)
				{
					data.heal = enemy.heal * debuff1.heal / 100 - enemy.heal;
				}
				Enemy.StatusData.AddDeBuff(data);
			}

			// The second and third definitions are handled the same way; any that is null is
			// skipped.
			var debuff2 = Player.Skill.buffDebuff2;
			if (debuff2 != null)
			{
				var data = new DeBuffStatusData();
				data.turnMax = debuff2.turnMax;
				data.turn = debuff2.turn;
				if (debuff2.atk > 0)
				{
					data.atk = enemy.atk * debuff2.atk / 100 - enemy.atk;
				}
				if (debuff2.def > 0)
				{
					data.def = enemy.def * debuff2.def / 100 - enemy.def;
				}
				if (debuff2.heal > 0)
				{
					data.heal = enemy.heal * debuff2.heal / 100 - enemy.heal;
				}
				Enemy.StatusData.AddDeBuff(data);
			}

			var debuff3 = Player.Skill.buffDebuff3;
			if (debuff3 != null)
			{
				var data = new DeBuffStatusData();
				data.turnMax = debuff3.turnMax;
				data.turn = debuff3.turn;
				if (debuff3.atk > 0)
				{
					data.atk = enemy.atk * debuff3.atk / 100 - enemy.atk;
				}
				if (debuff3.def > 0)
				{
					data.def = enemy.def * debuff3.def / 100 - enemy.def;
				}
				if (debuff3.heal > 0)
				{
					data.heal = enemy.heal * debuff3.heal / 100 - enemy.heal;
				}
				Enemy.StatusData.AddDeBuff(data);
			}

			yield return new WaitForSeconds(1.0f);
		}
	}
}
