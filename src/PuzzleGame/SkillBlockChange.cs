/*
 * Recolors a random subset of normal-state blocks of the skill's target color to its change color.
 * SearchTarget picks the blocks into TargetBlockArray and returns their positions, and Ability
 * works on that list, so it must run after SearchTarget. The animation brightens sprite copies
 * over the blocks, swaps the real color underneath, then fades the copies out and destroys them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillBlockChange : SkillAbility
	{
		/// <summary>
		/// Filled by SearchTarget and read by Ability. It is replaced only when at least one block
		/// is chosen; otherwise it keeps its earlier contents, which are empty on a new instance.
		/// </summary>
		private List<StackBlock> TargetBlockArray = new List<StackBlock>();

		public SkillBlockChange(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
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
				// Rows start at StockLine, so rows below it are never searched.
				for (var y = PuzzleController.StockLine; y < PuzzleController.PuzzleY; ++y)
				{
					var block = blocks[x, y];
					if ( block.color == color && block.status == BlockStatus.NORMAL)
					{
						searchList.Add(block);
					}
				}
			}

			int changeCount = 0;
			// A positive blockCount gives a fixed count capped at the number of matches. Otherwise
			// blockCountRate is a percentage of the matches; for example, 12 matches at 25 gives
			// 3.
			if (skill.blockCount > 0)
			{
				changeCount = Mathf.Min(searchList.Count, skill.blockCount);
			}
			else
			{
				var count = searchList.Count * skill.blockCountRate / 100.0f;
				changeCount = PuzzleRound.ToInt(count);
			}

			if (changeCount > 0)
			{
				// Shuffling before taking the first changeCount entries picks a random subset.
				ShuffleList<StackBlock>.Shuffle(searchList);
				TargetBlockArray = searchList.GetRange(0, changeCount);
			}

			return TargetBlockArray.Select(block => block.transform.position).ToList();
		}

		protected override IEnumerator Ability()
		{
			var destroyList = new List<GameObject>();
			TargetBlockArray.ForEach(block => {
				var copy = block.CreateCopySprite();
				destroyList.Add(copy.gameObject);
			});
			// Five steps of 0.1 s raise the copies' grey level from 0.55 to 0.75.
			for (int i = 1; i <= 5; ++i)
			{
				var colorValue = 0.5f + 0.05f * i;
				var color = new Color(colorValue, colorValue, colorValue, 1.0f);
				destroyList.ForEach(block =>
				{
					block.GetComponent<SpriteRenderer>().color = color;
				});
				yield return new WaitForSeconds(0.1f);
			}

			// The real color is changed while the copies still cover the blocks, and each block's
			// status is passed back unchanged.
			var changeColor = Player.Skill.changeColor;
			TargetBlockArray.ForEach(block => {
				block.SetColorAndStatus(changeColor, block.status);
			});

			// Twenty steps of 0.05 s fade the copies' alpha from 0.95 to 0 over one second.
			for (int i = 1; i <= 20; ++i)
			{
				var alpha = 1.0f - 0.05f * i;
				var color = new Color(0.75f, 0.75f, 0.75f, alpha);
				destroyList.ForEach(block =>
				{
					block.GetComponent<SpriteRenderer>().color = color;
				});
				yield return new WaitForSeconds(0.05f);
			}
		
			// The copies are destroyed only after the fade ends.
			destroyList.ForEach(Object.Destroy);
		}
	}
}
