/*
 * Records each colour's block clears during a turn, giving each clear a combo number that rises
 * per colour. ColorScoreNow turns a colour's records into a number through AtkCalc: healing for
 * pink and damage against the current enemy for any other colour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class PlayerAtkCount {
		public Dictionary<BlockColor, List<AtkCount>> Dict = new Dictionary<BlockColor, List<AtkCount>>();

		public struct AtkCount{
			public BlockColor color;
			public int vanishCount;
			public int combo;
			
			public AtkCount(BlockColor color, int vanishCount, int combo){
				this.color = color;
				this.vanishCount = vanishCount;
				this.combo = combo;
			}
		}

		public void CountUp(BlockColor color, int vanishCount){
			// A repeat colour takes the last entry's combo plus one. For example, clearing red 3
			// and then red 4 gives combos 1 and 2, while another colour starts again at 1.
			if(Dict.ContainsKey(color)){
				var list = Dict[color];
				var count = new AtkCount(color, vanishCount, list[list.Count-1].combo+1);
				
				list.Add(count);
			}else{
				var list = new List<AtkCount>();
				var count = new AtkCount(color, vanishCount, 1);
				
				list.Add(count);
				Dict.Add(color, list);
			}
		}

		public void Clear(){
			Dict.Clear();
		}
		
		public int ColorScoreNow(BlockColor color){
			PuzzleManager puzzleManager = MonoSingleton<PuzzleManager>.Instance;
			
			PlayerStatusData player = puzzleManager.Player;
			
			if(color == BlockColor.PINK){
				return AtkCalc.Heal4PlayerAtk(player, this);
			}
			
			EnemyStatusData enemy = puzzleManager.Enemy;
			return AtkCalc.Damege4PlayerAtkColor(player, enemy, this, color);
		}
	}
}
