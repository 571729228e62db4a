/*
 * Applies up to three buffs from the skill's buff definitions to the player, each added as its own
 * BuffStatusData. For atk, def and heal, each definition gives a percentage of the player's base
 * stat, and the buff stores the change from that base. The target is a single zero vector, and
 * Ability waits one second at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillBuff4Player : SkillAbility
	{
		public SkillBuff4Player(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
		{
			EffectType = SkillEffectType.BUFF;
			LayerType = SkillLayerType.UI_PLAYER;
		}

		protected override List<Vector3> SearchTarget()
		{
			TargetPositionArray.Add(Vector3.zero);
			return TargetPositionArray;
		}

		protected override IEnumerator Ability()
		{
			// Base values are read from the same StatusData that the buffs are added to.
			var player = Player.StatusData;
			var buff1 = Player.Skill.buffDebuff1;
			if (buff1 != null)
			{
				var data = new BuffStatusData();
				data.turnMax = buff1.turnMax;
				data.turn = buff1.turn;
				if (buff1.atk > 0)
				{
					// buff1.atk is a percentage of the base value. For example, 150 on atk 200
					// stores 300 - 200 = +100, and 80 stores -40. A zero or negative percentage
					// leaves the field at its default.
					data.atk = player.atk * buff1.atk / 100 - player.atk;
				}
				if (buff1.def > 0)
				{
					data.def = player.def * buff1.def / 100 - player.def;
				}
				if (buff1.heal > 0)
				{
					data.heal = player.heal * buff1.heal / 100 - player.heal;
				}
				Player.StatusData.AddBuff(data);
			}

			// The second and third definitions are converted in the same way; any that is null is
			// skipped.
			var buff2 = Player.Skill.buffDebuff2;
			if (buff2 != null)
			{
				var data = new BuffStatusData();
				data.turnMax = buff2.turnMax;
				data.turn = buff2.turn;
				if (buff2.atk > 0)
				{
					data.atk = player.atk * buff2.atk / 100 - player.atk;
				}
				if (buff2.def > 0)
				{
					data.def = player.def * buff2.def / 100 - player.def;
				}
				if (buff2.heal > 0)
				{
					data.heal = player.heal * buff2.heal / 100 - player.heal;
				}
				Player.StatusData.AddBuff(data);
			}

			var buff3 = Player.Skill.buffDebuff3;
			if (buff3 != null)
			{
				var data = new BuffStatusData();
				data.turnMax = buff3.turnMax;
				data.turn = buff3.turn;
				if (buff3.atk > 0)
				{
					data.atk = player.atk * buff3.atk / 100 - player.atk;
				}
				if (buff3.def > 0)
				{
					data.def = player.def * buff3.def / 100 - player.def;
				}
				if (buff3.heal > 0)
				{
					data.heal = player.heal * buff3.heal / 100 - player.heal;
				}
				Player.StatusData.AddBuff(data);
			}

			yield return new WaitForSeconds(1.0f);
		}
	}
}
