/*
 * Gives the player a damage reduction buff lasting the skill's keepTurn turns. The skill's damage
 * rate and damage value are carried over as a rate cut and a flat cut.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillDamageDown : SkillAbility
	{
		public SkillDamageDown(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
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
			var skill = Player.Skill;
			var data = new BuffStatusData();
			// Both the turn count and the maximum turns start at keepTurn.
			data.turnMax = skill.keepTurn;
			data.turn = skill.keepTurn;
			data.damageCutRate = skill.damageRate;
			data.damageCut = skill.damageValue;
			Player.StatusData.AddBuff(data);
			yield return new WaitForSeconds(1.0f);
		}
	}
}
