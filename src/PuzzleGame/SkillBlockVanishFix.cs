/*
 * Removes a fixed number of normal blocks of the target color and then damages the enemy based on
 * how many were removed. SearchTarget picks up to blockCount random matches into TargetBlockArray.
 * Ability awaits the controller's vanish coroutine for those blocks, then applies and records the
 * damage. If none were chosen, Ability ends at once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillBlockVanishFix : SkillAbility
	{
		private List<StackBlock> TargetBlockArray = new List<StackBlock>();

		public SkillBlockVanishFix(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
		{
			EffectType = SkillEffectType.BLOCK;
			LayerType = SkillLayerType.GAME_PLAYER;
		}

		protected override List<Vector3> SearchTarget()
		{
			var skill = Player.Skill;
			var color = skill.targetColor;
			var searchList = new List<StackBlock>();
			var blocks = PuzzleCtrl.blocks;
			for (var x = 0; x < PuzzleController.PuzzleX; ++x)
			{
				for (var y = PuzzleController.StockLine; y < PuzzleController.PuzzleY; ++y)
				{
					var block = blocks[x, y];
					if ( block.color == color && block.status == BlockStatus.NORMAL)
					{
						searchList.Add(block);
					}
				}
			}

			// The count is blockCount capped at the number of matches; a blockCount of 0 or less
			// selects nothing.
			var changeCount = Mathf.Min(searchList.Count, skill.blockCount);
			if (changeCount > 0 && searchList.Count >= changeCount)
			{
				ShuffleList<StackBlock>.Shuffle(searchList);
				TargetBlockArray = searchList.GetRange(0, changeCount);
			}

			return TargetBlockArray.Select(block => block.transform.position).ToList();
		}

		protected override IEnumerator Ability()
		{
			var count = TargetBlockArray.Count;
			if (count > 0)
			{
				// The damage waits until the vanish coroutine on the PuzzleManager singleton has
				// finished.
				yield return MonoSingleton<PuzzleManager>.Instance.StartCoroutine(PuzzleCtrl.Vanish4Skill(TargetBlockArray));			
				// The count is fixed, but the attack still scales with blockCountRate times the
				// vanished count. For example, 100 * 20 * 4 / 100 = 80 before the halved defence
				// and the attribute multiplier are applied.
				var atk = AtkCalc.GetExtAtk(Player.StatusData) * Player.Skill.blockCountRate * count / 100;
				var def = AtkCalc.GetExtDef4Enemy(Enemy.StatusData) / 2.0f;
				var attr = AtkCalc.AttrRelationEnemy(Player.StatusData, Enemy.StatusData);
				var damage = Mathf.Max(1, Mathf.CeilToInt((atk - def) * attr));
				Enemy.Damage(damage);
				Enemy.StartEmotion();
				PuzzleCtrl.CalcRanking(damage, 1);
				yield return new WaitForSeconds(1.0f);
			}
		}
	}
}
