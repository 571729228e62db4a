/*
 * Finds frozen blocks next to blocks about to vanish, so they can break in the same clear.
 * BreakCheck runs Check on each vanishing block's position to gather frozen neighbour positions,
 * drops duplicates, and maps each remaining position back to its block in the controller's grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PuzzleGame
{
	public class FreesingTrap
	{
		public static List<StackBlock> BreakCheck(PuzzleController pCtrl, List<StackBlock> vanishList)
		{
			List<StackBlock> vanishFreezingList = new List<StackBlock>();

			List<StackBlock.PlaceIndex> freesList = new List<StackBlock.PlaceIndex>();
			vanishList.ForEach(vanishBlock => 
			{
				var place = vanishBlock.place;
				Check(pCtrl.blocks, place.x, place.y, freesList);
			});
			
			// 同じポジションをまとめて重複したポジションを消す
			var poses = freesList.GroupBy(data => new ValuePair<int, int>(data.x, data.y))
				                 .Select(data => new ValuePair<int, int>(data.Key.X,data.Key.Y)).ToList();
			// 各ポジションのフリーズブロックを取得
			poses.ForEach(place => vanishFreezingList.Add(pCtrl.blocks[place.X,place.Y]));
			
			// A frozen block touching two vanishing blocks is returned once, in the order its
			// position was first found.
			return vanishFreezingList;
		}

		static void Check(StackBlock[,] blocks, int x, int y, ICollection<StackBlock.PlaceIndex> vanishFreezingList)
		{
			// 消えるブロックの周りにあるフリーズブロックをリストアップ
			var lx = x - 1;
			if (0 <= lx) {
				var lblock = blocks[lx, y];
				if (lblock.status == BlockStatus.FREEZ)
					vanishFreezingList.Add(lblock.place);
			}
			var rx = x + 1;
			if (rx < PuzzleManager.FIELD_SIZE_X) {
				var rblock = blocks[rx, y];
				if (rblock.status == BlockStatus.FREEZ)
					vanishFreezingList.Add(rblock.place);
			}
			
			var uy = y - 1;
			// The neighbour at y - 1 is taken only while it is still at row FIELD_SIZE_Y or later,
			// the first row the other scans use; the one at y + 1 only below FIELD_SIZE_Y * 2.
			if (PuzzleManager.FIELD_SIZE_Y <= uy) {
				var ublock = blocks[x, uy];
				if (ublock.status == BlockStatus.FREEZ)
					vanishFreezingList.Add(ublock.place);
			}
			var dy = y + 1;
			if (dy < PuzzleManager.FIELD_SIZE_Y * 2) {
				var dblock = blocks[x, dy];
				if (dblock.status == BlockStatus.FREEZ)
					vanishFreezingList.Add(dblock.place);
			}
		}
	}
}
