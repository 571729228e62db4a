/*
 * Chooses colours for new blocks in three cases: a shuffle, the stage start and a refill of the
 * top row. Every entry point first resets the shared candidates and connectNum lists with
 * InitCandidates, then narrows the candidates and draws an index. The start and top-row paths go
 * through GetRatioIndex, which drops colours whose ratio is zero in the loaded ColorRatioData and
 * weights the pick by the remaining ratios; without the asset the pick is uniform.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PuzzleGame {
	public class BlockFeeder {
		private PuzzleController ctrl;
		private int SizeX;

		//段数ブロックで何連結が出来るか数える
		private List<int> connectNum;

		//選考中の色
		private List<BlockColor> candidates;

		// 連結数
		public int connectArrowNum = 4;

		ColorRatioData ratioData = null;

		public BlockFeeder(PuzzleController ctrl) {
			this.ctrl = ctrl;
			this.SizeX = PuzzleController.PuzzleX;
		
			connectNum = new List<int>();
			candidates = new List<BlockColor>();

			// Left null if the asset is missing or of another type, which turns off every ratio
			// rule below.
			ratioData = Resources.Load("Puzzle/Data/ColorRatioData") as ColorRatioData;
		}

		private SfmtRand Rand { get { return SfmtRand.Create(); } }

		//入れ替えによるブロック生成
		public BlockColor GetNextColorShaffle(int x, int y) {
			StackBlock[,] blocks = this.ctrl.blocks;
			ConnectChecker checker = new ConnectChecker(this.ctrl);
			InitCandidates();

			//連結数が２以下の色を排除
			for(int i=0; i<Block.NormalColorNum; i++) {
				//選出中の色を配置し仮想的に判定を行う
				blocks[x, y].SetColor((BlockColor)i);
				checker.ClearAll();
				int connectcount = checker.CheckConnect(x, y);
				connectNum[i] = connectcount;
			}

			// Drops colours that would join a same-coloured neighbour. Example: if red would form
			// a group of 2 and blue a group of 3, the other four colours remain, each with a count
			// of 1.
			for(int i=candidates.Count-1; i>=0; i--) {
				if(connectNum[(int)candidates[i]] >= 2) {
					candidates.RemoveAt(i);
				}
			}

			//連結数が多い色を排除
			int maxconnect = GetMaxConnect();
			// This keeps only the candidates whose count equals the highest count left.
			EraseCandidate(maxconnect);
			//完全ランダムになるよう乱数でインデックスを取る
			SfmtRand rand = SfmtRand.Create();
			int index = rand.NextInt(candidates.Count);
			//色を選択する
			return candidates[index];
		}

		//ステージ開始時のブロック
		public BlockColor GetNextColorStart(int x, int y) {
			StackBlock[,] blocks = ctrl.blocks;
			InitCandidates();
			//ブロック配置ランダム後なので必ず色があるはずだが入れ替え実装中はずれがちなため。
			BlockColor prevcolor = blocks[x, y].color;
			int index = GetRatioIndex();
			blocks[x, y].SetColor(prevcolor);
			// この行で色を配置しているが、色の配置を変えられる様な修正をした場合は
			// ここは除いて色配置処理を追加する必要がある。
			return candidates[index];
		}

		//一番上の段にブロックを追加するブロック生成 マジックナンバーが多いのが嫌。
		public BlockColor[] GetNextColor4Top(int y) {
			BlockColor[] cols = new BlockColor[SizeX];
			for(int x=0; x<SizeX; x++) {
				// Each column's colour is drawn independently through GetRatioIndex.
				cols[x] = GetNextColor4TopSub(x, y, cols);
			}
			return cols;
		}

		//GetNextColor4Topのサブ関数。
		private BlockColor GetNextColor4TopSub(int x, int y, BlockColor[] colors) {
			InitCandidates();

			BlockColor color;

			int index = GetRatioIndex();
			color = candidates[index];
			// ブロック自体の配置は元々の処理を踏襲しているが、候補の選定条件が重すぎる。

			return color;
		}

		//候補リストの初期化
		private void InitCandidates() {
			// connectNum is indexed by colour value and candidates start as all six normal
			// colours, so both lists must be rebuilt before each selection.
			connectNum.Clear();

			for(int i=0; i<Block.NormalColorNum; i++) {
				connectNum.Add(0);
			}
		
			candidates.Clear();

			for(int i=0; i<Block.NormalColorNum; i++) {
				candidates.Add((BlockColor)i);
			}
		}

		//候補リストから特定の連結数のブロックを削除
		private void EraseCandidate(int connect) {
			// Walks backwards so that RemoveAt does not skip the element after a removed one.
			for(int i=candidates.Count-1; i>=0; i--) {
				if(connectNum[(int)candidates[i]] != connect) {
					candidates.RemoveAt(i);
				}
			}
		}

		//候補リストから特定の色を削除
		private void EraseCandidate4Color(BlockColor color) {
			for(int i=candidates.Count-1; i>=0; i--) {
				if(candidates[i] == color) {
					candidates.RemoveAt(i);
				}
			}
		}

		//最大連結数を得る
		private int GetMaxConnect() {
			// Compares counts through each candidate's colour value; on a tie the earlier
			// candidate is kept, and the list must not be empty because candidates[0] is read
			// first.
			int index = 0; 
			for(int i=1; i<candidates.Count; i++) {
				//最大の値かどうか判定
				if(connectNum[(int)candidates[i]] > connectNum[(int)candidates[index]]) {
					index = i;
				}
			}
			return connectNum[(int)candidates[index]];
		}

		//色出力比率の得る
		private int GetRatioIndex() {
			// Removes every colour whose ratio is zero; EraseCandidate4Ratio does nothing when the
			// asset is missing.
			for(int i = candidates.Count - 1; i >= 0; i--) {
				EraseCandidate4Ratio(candidates[i]);
			}
			SfmtRand rand = SfmtRand.Create();
			// 色候補数が０になった場合は無条件で色候補を初期化する
			if( candidates.Count == 0 ){
				// Example: with all six ratios at zero every colour is removed, so the full list
				// comes back and the pick is uniform.
				InitCandidates();
				return rand.NextInt(candidates.Count);
			}

			// 比率生成対象から除外はしてこなかったので、(値が０以上であれば)同色も排出される。
			int index = rand.NextInt(candidates.Count);

			if(ratioData != null){
				// 色の選択深度の指定
				int roop = 0;
				int selectRatioIndex = index;
				// Each try draws 1 to 100 and maps it to a colour, and the last matching try wins.
				// A colour that is not a candidate leaves the previous pick, which starts at the
				// random index.
				while (roop < ratioData.attemptLimit) {
					// 出力の比率の指定
					int ratio = rand.NextInt(100) + 1;

					BlockColor ratioHit = HitColor(ratio);

					for (int i = 0; i < candidates.Count; i++) {
						BlockColor candidate = candidates [i];
						if (candidate == ratioHit) {
							selectRatioIndex = i;
							break;
						}
					}
					roop  ++;
				}
				// Always ends as selectRatioIndex, so with ratio data the random first index is
				// used only when no try matched a candidate.
				index = index != selectRatioIndex ? selectRatioIndex : index ;
			}
			return index;
		}

		private BlockColor HitColor(int ratio) {
			// The ranges add up: with red 20 and blue 30, a draw of 1 to 20 is red and 21 to 50 is
			// blue.
			if (ratio <= ratioData.red) {
				return BlockColor.RED;
			} 

			int bound1 = ratioData.red + ratioData.blue;
			if(ratioData.red < ratio && ratio <= bound1) {
				return BlockColor.BLUE;
			}

			int bound2 = bound1 + ratioData.green;
			if(bound1 < ratio && ratio <= bound2) {
				return BlockColor.GREEN;
			}

			int bound3 = bound2 + ratioData.yellow;
			if(bound2 < ratio && ratio <= bound3) {
				return BlockColor.YELLOW;
			}

			int bound4 = bound3 + ratioData.purple;
			if(bound3 < ratio && ratio <= bound4) {
				return BlockColor.PURPLE;
			}

			int bound5 = bound4 + ratioData.pink;
			if(bound4 < ratio && ratio <= bound5) {
				return BlockColor.PINK;
			}

			// Reached when the draw is above the sum of all six ratios, for example a sum of 90
			// and a draw of 95; NONE matches no candidate, so that try leaves the pick unchanged.
			return BlockColor.NONE;
		}

		//特定の色を出力しない設定だった場合色として選択されないようにステータスを更新する。
		private void EraseCandidate4Ratio(BlockColor color) {
			// Only the six normal colours have a ratio; any other value falls through the switch
			// and stays a candidate.
			if(ratioData == null){return;}
			
			switch (color){
			case BlockColor.RED:
				if (ratioData.red == 0) {EraseCandidate4Color(color);}
				break;
			case BlockColor.BLUE:
				if (ratioData.blue == 0) {EraseCandidate4Color(color);}
				break;
			case BlockColor.GREEN:
				if (ratioData.green == 0) {EraseCandidate4Color(color);}
				break;
			case BlockColor.YELLOW:
				if (ratioData.yellow == 0) {EraseCandidate4Color(color);}
				break;
			case BlockColor.PURPLE:
				if (ratioData.purple == 0) {EraseCandidate4Color(color);}
				break;
			case BlockColor.PINK:
				if (ratioData.pink == 0) {EraseCandidate4Color(color);}
				break;
			}
		}
	}
}
