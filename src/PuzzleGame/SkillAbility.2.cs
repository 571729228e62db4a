using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillHealFix : SkillAbility
	{
		/// <summary>
		/// Heals the player by the skill's heal value, records it for ranking, then holds for one
		/// second so the effect can play.
		/// </summary>
		public SkillHealFix(
			PuzzleController puzzleCtrl,
			PlayerStatus player,
			EnemyStatus enemy
		) : base(puzzleCtrl, player, enemy) {
			EffectType = SkillEffectType.HEAL;
			LayerType = SkillLayerType.UI_PLAYER;
		}

		/// <summary>
		/// The heal effect sits on the player UI layer, so a single target at the layer origin is
		/// enough.
		/// </summary>
		override protected List<Vector3> SearchTarget() {
			TargetPositionArray.Add(Vector3.zero);
			return TargetPositionArray;
		}

		override protected IEnumerator Ability() {
			int heal = Player.Skill.healValue;
			Player.Heal(heal);
			PuzzleCtrl.CalcRanking(heal, 1);
			yield return new WaitForSeconds(1.0f);
		}
	}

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
			// The effect is placed one unit above the enemy object so it does not cover the enemy
			// sprite.
			Vector3 effectPosition = Enemy.EnemyObj.transform.position + new Vector3(0, 1, 0);
			TargetPositionArray.Add(effectPosition);
			return TargetPositionArray;
		}

		override protected IEnumerator Ability() {
			// A skill without the seal flag passes zero turns, so the enemy is sealed for no turns
			// at all.
			int sealedTurn = Player.Skill.isSeal ? Player.Skill.keepTurn : 0;
			Enemy.SealedSkill(sealedTurn);
			yield break;
		}
	}

	public class SkillTimeExtention : SkillAbility
	{
		private PuzzlePlayTimer PuzzleTimer;

		public SkillTimeExtention(
			PuzzleController puzzleCtrl,
			PlayerStatus player,
			EnemyStatus enemy
		) : base(puzzleCtrl, player, enemy) {
			EffectType = SkillEffectType.TIME;
			LayerType = SkillLayerType.UI_PLAYER;
			// Needs a child named "TimeCounter" carrying a PuzzlePlayTimer under the player, or
			// this constructor throws.
			PuzzleTimer = Player.transform.FindChild("TimeCounter").GetComponent<PuzzlePlayTimer>();
		}

		override protected List<Vector3> SearchTarget() {
			TargetPositionArray.Add(PuzzleTimer.transform.position);
			return TargetPositionArray;
		}

		override protected IEnumerator Ability() {
			PlayerSkillData skill = Player.Skill;
			// Waits until the timer's extension coroutine ends, so the skill counts as finished
			// only after the time is added.
			yield return PuzzleTimer.StartCoroutine(
				PuzzleTimer.TimeExtention(skill.over_time, skill.keepTurn)
			);
		}
	}
}
