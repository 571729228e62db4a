/*
 * Stores per-color weights for generating puzzle blocks, plus a remaining count for re-setting
 * them; Convert loads the weights from an int array indexed by BlockColor value.
 */
using UnityEngine;

namespace PuzzleGame
{
	/// <summary>
	/// パズルで生成する色の割合情報を持つクラス
	/// </summary>
	public class ColorRatioData : ScriptableObject
	{
		//各色の割合
		public int red;
		public int blue;
		public int green;
		public int yellow;
		public int purple;
		public int pink;
        //色の割合を再度設定することができる残り回数
        public int attemptLimit = 1;

        /// <summary>
        /// 配列のデータをColorRatioDataの各プロパティに変換する
        /// </summary>
        /// <param name="data"></param>
		public void Convert(int[] data)
		{
			// Each index is cast to BlockColor; an index matching no listed color is skipped, and
			// colors past the end of the array keep their old value.
			for(int i = 0; i < data.Length; i++)
			{
				BlockColor color = (BlockColor)i;
				switch(color)
				{
				case BlockColor.RED: red = data[i]; break;
				case BlockColor.BLUE: blue = data[i]; break;
				case BlockColor.GREEN: green = data[i]; break;
				case BlockColor.YELLOW: yellow = data[i]; break;
				case BlockColor.PURPLE: purple = data[i]; break;
				case BlockColor.PINK: pink = data[i]; break;
				}
			}
		}
	}
}
