/*
 * Clears a status from a random subset of blocks, then recolors those same blocks. SearchTarget
 * finds the blocks whose status matches the skill's target color and keeps a subset in
 * TargetBlockArray. Ability first releases their status and waits one second. It then runs the
 * same copy-sprite brighten, recolor and fade sequence as the block color change skill. The whole
 * Ability takes about 2.5 seconds when blocks are chosen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillBlockStatusRecoverAndChange : SkillAbility
	{
		private List<StackBlock> TargetBlockArray = new List<StackBlock>();

		public SkillBlockStatusRecoverAndChange(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
		{
			EffectType = SkillEffectType.BLOCK;
			LayerType = SkillLayerType.GAME_PLAYER;
		}

		protected override List<Vector3> SearchTarget()
		{
			var skill = Player.Skill;
			// The target color doubles as the status selector through GetBlockStatus.
			var status = GetBlockStatus(skill.targetColor);
			var searchList = new List<StackBlock>();
			var blocks = PuzzleCtrl.blocks;
			for (var x = 0; x < PuzzleController.PuzzleX; ++x)
			{
				for (var y = PuzzleController.StockLine; y < PuzzleController.PuzzleY; ++y)
				{
					var block = blocks[x, y];
					if (block.status == status)
					{
						searchList.Add(block);
					}
				}
			}

			int changeCount = 0;
			// A positive blockCount is a fixed count capped at the matches. Otherwise
			// blockCountRate is a percentage of the matches; for example, 6 poisoned blocks at 50
			// gives 3.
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
			// The status is released before the recolor, so the blocks are in their released state
			// when SetColor runs.
			TargetBlockArray.ForEach(block => {
				block.action.ReleaseStatus();
			});
			yield return new WaitForSeconds(1.0f);

			// Sprite copies are laid over the blocks so that the recolor happens under them.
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
				destroyList.ForEach(block => {
					block.GetComponent<SpriteRenderer>().color = color;
				});
				yield return new WaitForSeconds(0.1f);
			}

			var changeColor = Player.Skill.changeColor;
			TargetBlockArray.ForEach(block => {
				// Only the color is set here, unlike the plain change skill, which also passes the
				// status.
				block.SetColor(changeColor);
			});

			// Twenty steps of 0.05 s take the copies' alpha from 0.95 to 0.
			for (int i = 1; i <= 20; ++i)
			{
				var alpha = 1.0f - 0.05f * i;
				var color = new Color(0.75f, 0.75f, 0.75f, alpha);
				destroyList.ForEach(block => {
					block.GetComponent<SpriteRenderer>().color = color;
				});
				yield return new WaitForSeconds(0.05f);
			}
		
			// The copies are destroyed once fully faded.
			destroyList.ForEach(Object.Destroy);
		}

		/// <summary>
		/// POISON and FREEZ map to the matching status; any other color gives NORMAL.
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
