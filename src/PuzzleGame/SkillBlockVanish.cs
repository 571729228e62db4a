/*
 * Removes a random share of normal blocks of the target color, then damages the enemy in
 * proportion to how many were removed. SearchTarget picks the blocks into TargetBlockArray.
 * Ability waits for the controller's vanish coroutine on those blocks, then computes stat-based
 * damage and records it for ranking. If no blocks were chosen, Ability does nothing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillBlockVanish : SkillAbility
	{
		private List<StackBlock> TargetBlockArray = new List<StackBlock>();

		public SkillBlockVanish(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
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

			// The count comes only from blockCountRate; for example, 10 matching blocks at 30
			// gives 3.
			var count = searchList.Count * skill.blockCountRate / 100.0f;
			var changeCount = PuzzleRound.ToInt(count);
			// The second check keeps GetRange within the list when the rounded count would exceed
			// the number of matches.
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
				// The vanish runs as a coroutine on the PuzzleManager singleton and is awaited
				// before any damage is dealt.
				yield return MonoSingleton<PuzzleManager>.Instance.StartCoroutine(PuzzleCtrl.Vanish4Skill(TargetBlockArray));			
				// For example, an extended atk of 100, a rate of 20 and 3 blocks gives 100 * 20 *
				// 3 / 100 = 60. The halved defence is then subtracted, the attribute multiplier is
				// applied, and the result is rounded up with a floor of 1.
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
