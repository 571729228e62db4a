/*
 * Measures the group of same-coloured, connectable blocks that a cell belongs to, using a
 * recursive four-way flood fill. CheckConnect collects the group's cells in ConnectPuzzle and
 * marks them CONNECTED in checks, so later calls skip blocks that were already counted. ClearAll
 * resets those marks and must run before a fresh pass over the board.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class ConnectChecker {

		private StackBlock[,] blocks;
	    private PuzzleController ctrl;

	    public ConnectCheckStatus[,] checks;
	    public List<StackBlock.PlaceIndex> ConnectPuzzle;

		private int StockLine;
		private int SizeX;
		private int SizeY;
        private bool isError;

		public ConnectChecker(PuzzleController ctrl) {
			this.ctrl = ctrl;
			this.blocks = this.ctrl.blocks;
		
			StockLine = PuzzleController.StockLine;
			SizeX = PuzzleController.PuzzleX;
			SizeY = PuzzleController.PuzzleY;

			this.checks = new ConnectCheckStatus[SizeX, SizeY];
			this.ConnectPuzzle = new List<StackBlock.PlaceIndex>();
		}

	    public int CheckConnect( int x, int y )
	    {
			// Read again on every call, so an array that was replaced on the controller is picked
			// up.
			blocks = this.ctrl.blocks;
			// Only this group's cells are kept, so the visited check and the marking below read them.
			ConnectPuzzle.Clear();

	        int connectcount = CheckConnect(x, y, BlockColor.NONE, 0);
	        for (int i=0; i<connectcount; i++)
	        {
	            StackBlock.PlaceIndex index = ConnectPuzzle[i];
	            // The marks persist until ClearAll, so checking a cell from an earlier group again
	            // returns a count of 0.
	            checks[index.x, index.y] = ConnectCheckStatus.CONNECTED;
	        }
	        return connectcount;
	    }

	    public void ClearAll()
	    {
	        for (int y = 0; y < SizeY; y++)
	        {
	            for (int x = 0; x < SizeX; x++)
	            {
	                checks[x, y] = ConnectCheckStatus.UNCHECKED;
	            }
	        }
	        ConnectPuzzle.Clear();
	    }

	    private int CheckConnect( int x, int y, BlockColor prevColor, int connectCount)
	    {

		    StackBlock.PlaceIndex index;
		    index.x = x;
		    index.y = y;

		    // Guards against a count beyond the board size; it logs once per checker and stops
		    // growing the group.
		    if (connectCount >= this.SizeX * this.SizeY) {
		        if( !isError ){
					Debug.Log("Error Check Connect");
		            isError = true;
		        } 
		    }
		    else if (blocks [x, y].IsConnectable() == false) {
		    }
		    else if (checks [x, y] == ConnectCheckStatus.CONNECTED) {
		    }
		    else if (IsChecked(index, connectCount)) {
		    }
		    else {
		        // The first cell starts the group at 1 whatever its colour; later cells count only
		        // when they match.
		        if (prevColor == BlockColor.NONE) {
		            ConnectPuzzle.Add(index);
		            connectCount = 1;
		        }
		        else {
		            if (blocks[x, y].color == prevColor) {
		                ConnectPuzzle.Add(index);
		                connectCount++;
		            }
		        }
		        // Neighbours receive this cell's colour, which equals the start colour, so the
		        // fill spreads only through matching blocks. Example: a red start with one red
		        // neighbour on its right returns 2.
		        if (prevColor == BlockColor.NONE || blocks [x, y].color == prevColor) {
		            if (x > 0) {
		                connectCount = CheckConnect (x - 1, y, blocks [x, y].color, connectCount);
		            }
		            if (x < this.SizeX - 1) {
		                connectCount = CheckConnect (x + 1, y, blocks [x, y].color, connectCount);
		            }
		            // The fill never moves from row StockLine to a smaller row index.
		            if (y > StockLine) {
		                connectCount = CheckConnect (x, y - 1, blocks [x, y].color, connectCount);
		            }
		            if (y < this.SizeY - 1) {
		                connectCount = CheckConnect (x, y + 1, blocks [x, y].color, connectCount);
		            }
		        }
		    }
		    return connectCount;
		}

	    private bool IsChecked(StackBlock.PlaceIndex index, int connectCount)
	    {
	        bool isChecked = false;
	        // connectCount always equals the number of entries added to ConnectPuzzle in this
	        // pass, so this scans the whole current group.
	        for (int i=0; i<connectCount; i++)
	        {
	            if (ConnectPuzzle[i].Equals(index))
	            {
	                isChecked = true;
	                break;
	            }
	        }
	        return isChecked;
	    }
	}
}
