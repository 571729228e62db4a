/*
 * Plans the falls for one column. Each block from a given row up to row 0 gets a path down through
 * the empty cells below that row, ending at the lowest cell not yet reserved. The controller's
 * reservation grid marks each chosen end cell so that later blocks stop above it, and
 * StackBlock.Fall animates each move.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace PuzzleGame
{
	public class FallPathDirector
	{
	    public struct FallInfo
	    {
	        public StackBlock Block;
	        public List<StackBlock.PlaceIndex> Path;

	        public FallInfo(StackBlock block, List<StackBlock.PlaceIndex> path )
	        {
	            this.Block = block;
	            this.Path = path;
	        }
	    }

		private PuzzleController ctrl;
		private int SizeY;

		public FallPathDirector (PuzzleController ctrl) {
			this.ctrl = ctrl;
			this.SizeY = PuzzleController.PuzzleY;
		}

	    /// <param name="x">The x coordinate.</param>
	    /// <param name="y">The y coordinate.</param>
	    public void Fall( int x, int y)
		{
			StackBlock.PlaceIndex index;

	        Queue<StackBlock.PlaceIndex> path = new Queue<StackBlock.PlaceIndex>();
	        for (int i=y; i>=0; i--)
	        {
	            index.x = x;
	            index.y = i;
	            path.Enqueue(index);
	        }

			// Counts the unbroken run of vacant cells directly beneath (x, y); these cells form
			// the bottom of every path.
			int pathCount = CheckPath(x, y, 0);

	        List<StackBlock.PlaceIndex> overlookPath = new List<StackBlock.PlaceIndex>();

	       	for (int i=1; i<=pathCount; i++) {
	            index.x = x;
	            index.y = y + i;
	            overlookPath.Add(index);
	        }
	        int deleteCount = path.Count - 1;

			while (path.Count > 0)
			{
	            index = path.Dequeue();
	            // Every visited cell, vacant or not, goes on the front, so each path starts at the
	            // moving block.
	            overlookPath.Insert( 0, index );
	            StackBlock block = ctrl.blocks[index.x, index.y];

	            if (block.IsVacant()){ continue;}

	            StackBlock.PlaceIndex currentPlace = overlookPath[overlookPath.Count - 1];

	            // Example: with (x, y+1) and (x, y+2) empty, the block at (x, y) lands on y+2; the
	            // next block up finds y+2 reserved, drops it and lands on y+1.
	            while( ctrl.reservation[currentPlace.x, currentPlace.y])
	            {
	                if(overlookPath.Count == 0){break;}
	                overlookPath.RemoveRange( overlookPath.Count -1, 1 );

	                if(overlookPath.Count == 0){break;}
	                currentPlace = overlookPath[overlookPath.Count - 1];
	            }

	            // Only the block's own cell is left, so no block above it can move either.
	            if( overlookPath.Count < 2 ){
	                break;
	            }

	            List<StackBlock.PlaceIndex> blockPath = new List<StackBlock.PlaceIndex>();
	            blockPath.AddRange(overlookPath);

	            ctrl.reservation[currentPlace.x , currentPlace.y] = true;
	            // The last argument is true only for the block that started at (x, y).
	            StackBlock.Fall(block, blockPath, path.Count == deleteCount);
			}
		}

		private int CheckPath(int x, int y, int pathCount) {
			StackBlock.PlaceIndex index;
	        index.x = x;
	        index.y = y + 1;
			if (index.y < SizeY)
			{
				StackBlock block = ctrl.blocks [index.x, index.y];
				if (block.IsVacant ()){
					pathCount++;
					pathCount = CheckPath (index.x, index.y, pathCount);
				}
			}
	        return pathCount;
		}
	}
}
