/*
 * Gives the player a block power buff built from the skill's first buff definition. There is a
 * single zero-vector target. The buff is added to the player's status data before the one-second
 * wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillBlockPowerUp : SkillAbility
	{
		public SkillBlockPowerUp(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
		{
			EffectType = SkillEffectType.BUFF;
			LayerType = SkillLayerType.UI_PLAYER;
		}

		protected override List<Vector3> SearchTarget()
		{
			return new List<Vector3> { Vector3.zero };
		}

		protected override IEnumerator Ability()
		{
			var skill = Player.Skill.buffDebuff1;
			// Without a first definition, nothing is applied and there is no wait.
			if (skill == null )
			{
				yield break;
			}

			// Only the turn counts, the target block and the block power are copied; every other
			// buff field keeps its default.
			var buff = new BuffStatusData();
			buff.turnMax = skill.turnMax;
			buff.turn = skill.turn;
			buff.targetBlock = skill.targetBlock;
			buff.blockPower = skill.blockPower;
			Player.StatusData.AddBuff(buff);
			yield return new WaitForSeconds(1.0f);
		}
	}
}
