/*
 * Clears a status such as poison or freeze from a random subset of blocks. SearchTarget maps the
 * skill's target color to a block status, collects the blocks in that status from StockLine
 * upward, and keeps a chosen subset in TargetBlockArray. Ability releases the status of each kept
 * block and waits one second, so SearchTarget must run first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillBlockStatusRecover : SkillAbility
	{
		/// <summary>
		/// TargetBlockArray is replaced only when a positive count is chosen; otherwise it keeps
		/// its earlier contents.
		/// </summary>
		private List<StackBlock> TargetBlockArray = new List<StackBlock>();

		public SkillBlockStatusRecover(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
		{
			EffectType = SkillEffectType.BLOCK;
			LayerType = SkillLayerType.GAME_PLAYER;
		}

		protected override List<Vector3> SearchTarget()
		{
			var skill = Player.Skill;
			var status = GetBlockStatus(skill.targetColor);
			var searchList = new List<StackBlock>();
			var blocks = PuzzleCtrl.blocks;
			for (var x = 0; x < PuzzleController.PuzzleX; ++x)
			{
				for (var y = PuzzleController.StockLine; y < PuzzleController.PuzzleY; ++y)
				{
					var block = blocks[x, y];
					// Blocks are matched on status only; their color is not checked.
					if (block.status == status)
					{
						searchList.Add(block);
					}
				}
			}

			int changeCount = 0;
			// A positive blockCount is capped at the matches. Otherwise blockCountRate is a
			// percentage; for example, 8 frozen blocks at 50 gives 4.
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
				ShuffleList<StackBlock>.Shuffle(searchList);
				TargetBlockArray = searchList.GetRange(0, changeCount);
			}

			return TargetBlockArray.Select(block => block.transform.position).ToList();
		}

		protected override IEnumerator Ability()
		{
			TargetBlockArray.ForEach(block => {
				block.action.ReleaseStatus();
			});
			yield return new WaitForSeconds(1.0f);
		}

		/// <summary>
		/// POISON and FREEZ colors map to the status of the same name. Any other color maps to
		/// NORMAL, in which case the search collects normal-state blocks.
		/// </summary>
		private BlockStatus GetBlockStatus(BlockColor color)
		{
			switch (color)
			{
				case BlockColor.POISON:
					return BlockStatus.POISON;
				case BlockColor.FREEZ:
					return BlockStatus.FREEZ;
			}

			return BlockStatus.NORMAL;
		}
	}
}
