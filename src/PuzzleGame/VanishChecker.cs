/*
 * Finds groups of same-colored blocks to clear. Check copies color and status of rows FIELD_SIZE_Y
 * to FIELD_SIZE_Y * 2 - 1 into a Cell grid, and Scan looks for vertical and horizontal runs of
 * three or more; ScanV and ScanH call each other so crossing runs join one group. Each group is
 * queued as StackBlocks in VanishBlocks, which Check does not clear, so results stay until
 * dequeued or ClearAll.
 */
using System.Collections.Generic;

namespace PuzzleGame
{
	public class VanishChecker
	{
		#region INNER CLASSES

		private struct ScanCheck
		{
			/// <summary>
			/// Marks a cell already covered by a vertical or horizontal scan; a marked cell ends
			/// later runs in that direction and Scan does not restart there.
			/// </summary>
			public bool v;
			public bool h;
		
			public ScanCheck(bool v, bool h)
			{
				this.v = v;
				this.h = h;
			}
		}
		
		private class Cell
		{
			public readonly BlockColor color;
			public readonly BlockStatus status;
			public readonly int x;
			public readonly int y;

			public Cell(BlockColor color, BlockStatus status, int x, int y)
			{
				this.x      = x;
				this.y      = y;
				this.color  = color;
				this.status = status;
			}
		}

		#endregion INNER CLASSES

		private ScanCheck[,]  scanArray;
		private PuzzleController ctrl;
		private Cell[,]		grid  = null;
		private StackBlock[,] blocks = null;
		private int SizeX;
		private int SizeY;

		public readonly Queue<List<StackBlock>> VanishBlocks = new Queue<List<StackBlock>>();

		public VanishChecker(PuzzleController ctrl)
		{
			this.ctrl = ctrl;
			SizeX = PuzzleManager.FIELD_SIZE_X;
			SizeY = PuzzleManager.FIELD_SIZE_Y;
		}

		public void ClearAll()
		{
			VanishBlocks.Clear();
			grid = null;
			blocks = null;
		}
		
		public void Check()
		{
			blocks = ctrl.blocks;
			
			grid = new Cell[SizeX, SizeY];
			for (int i = 0; i < SizeX; i++) {
				for (int j = 0; j < SizeY; j++) {
					var block = ctrl.blocks[i, j + SizeY];
					var cell  = new Cell (block.color, block.status, i, j);
					grid [i, j] = cell;
				}
			}
			Scan();
		}

		private void Scan()
		{
			scanArray = new ScanCheck[SizeX, SizeY];

			for (int i = 0; i < SizeX; i++) {
				for (int j = 0; j < SizeY; j++) {
					scanArray [i, j] = new ScanCheck (false, false);
				}
			}
			
			for (int i = 0; i < SizeX; i++)
			{
				for (int j = 0; j < SizeY; j++)
				{
					var matches = new List<Cell>();
					Cell cell = grid[i, j];
					// Empty and frozen cells never start a group, and frozen cells also end any
					// run passing through them.
					if (cell.color == BlockColor.NONE || cell.status == BlockStatus.FREEZ) continue;

					if (!scanArray[i, j].v) 
						ScanV(cell, matches);

					if (!scanArray[i, j].h) 
						ScanH(cell, matches);

					if (matches.Count > 0)
					{
						var bs = new List<StackBlock>();
						matches.ForEach(c => {
							// Cell y is relative to the copied rows, so SizeY is added back to
							// reach the real block.
							bs.Add(blocks[c.x, c.y + SizeY]);
						});

						VanishBlocks.Enqueue(bs);
					}
				}
			}
		}

		private void ScanV(Cell cell, List<Cell> matches)
		{
			var localMatches = new List<Cell>();
			localMatches.Add(cell);
			scanArray[cell.x, cell.y].v = true;

			for (int i = cell.y - 1; 0 <= i; i--)
			{
				var c = grid[cell.x, i];
				if (scanArray[cell.x, i].v || c.color != cell.color || c.status == BlockStatus.FREEZ)
					break;
				localMatches.Add(c);
				scanArray[cell.x, i].v = true;
			}

			for (int i = cell.y + 1; i < SizeY; i++)
			{
				var c = grid[cell.x, i];
				if (scanArray[cell.x, i].v || c.color != cell.color || c.status == BlockStatus.FREEZ)
					break;
				localMatches.Add(c);
				scanArray[cell.x, i].v = true;
			}

			// Cells in a run shorter than three stay marked and are not rechecked in this
			// direction. A longer run is added without duplicates and each cell is scanned
			// horizontally; in an L of three down and three across, the corner's ScanH pulls in
			// the horizontal arm.
			if (2 < localMatches.Count) {
				localMatches.ForEach(c => {
					if (!matches.Contains(c)) matches.Add(c);
					ScanH(c, matches);
				});
			}
		}

		private void ScanH(Cell cell, List<Cell> matches)
		{
			var localMatches = new List<Cell>();
			localMatches.Add(cell);
			scanArray[cell.x, cell.y].h = true;
			
			for (int i = cell.x - 1; 0 <= i; i--)
			{
				var c = grid[i, cell.y];
				if (scanArray[i, cell.y].h || c.color != cell.color || c.status == BlockStatus.FREEZ)
					break;
				localMatches.Add(c);
				scanArray[i, cell.y].h = true;
			}

			for (int i = cell.x + 1; i < SizeX; i++)
			{
				var c = grid[i, cell.y];
				if (scanArray[i, cell.y].h || c.color != cell.color || c.status == BlockStatus.FREEZ)
					break;
				localMatches.Add(c);
				scanArray[i, cell.y].h = true;
			}

			if (2 < localMatches.Count) {
				localMatches.ForEach(c => {
					if (!matches.Contains(c)) matches.Add(c);
					ScanV(c, matches);
				});
			}
		}
	}
}
