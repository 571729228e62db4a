/*
 * Picks the position, among a group of vanishing blocks, nearest the middle of the group's
 * bounding box.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PuzzleGame
{
	public static class VanishBlockCenter
	{
		/// <summary>
		/// 消えるブロックの中から、消えるブロックの郡を区切る全てのマスの中からブロックの中心部に写った消える時に表示するスコアを計算するメソッド
		/// </summary>
		/// <param name="ctrl"></param>
		/// <param name="blocks"></param>
		/// <returns>消える時に表示するスコアを配置する座標</returns>
		public static StackBlock.PlaceIndex CenterPos(PuzzleController ctrl, List<StackBlock> blocks)
		{
			// 消えるブロックのx座標を取得
			var blocksPosX = blocks.Select(block => block.place.x);
			// 消えるブロックのy座標を取得
			var blocksPosY = blocks.Select(block => block.place.y);

			// x座標の最大値
			int maxX = blocksPosX.Max();
			// x座標の最小値
			int minX = blocksPosX.Min();
			// y座標の最大値
			int maxY = blocksPosY.Max();
			// y座標の最小値
			int minY = blocksPosY.Min();

			// 消えるブロックがつくってる四角の中心点を作成
			int centerX = minX + Mathf.CeilToInt((maxX - minX) / 2);
			// Integer division truncates before CeilToInt, so the centre rounds down: x from 2 to
			// 5 gives 2 + 1 = 3.
			int centerY = minY + Mathf.CeilToInt((maxY - minY) / 2);

			// 最大座標から中心座標へ伸びるベクトルを計算する。
			float distance = Mathf.Sqrt(Mathf.Pow(maxX - centerX,2) + Mathf.Pow(maxY - centerY,2));

			// 消えるブロックを並び替える前のために初期化してるブロックの座標が渡ってしまうので、[0]の座標を基底値として渡す
			var target = blocks[0].place;

			// 消えるブロック群から上記の中心ブロックに一番近いブロックを抽出し、その座標を返す
			blocks.ForEach(block =>
			{
				int bX = block.place.x;
				int bY = block.place.y;

				float length = Mathf.Sqrt(Mathf.Pow(bX - centerX, 2) + Mathf.Pow(bY - centerY, 2));

				// The search starts at the corner-to-centre distance and uses <=, so an equally
				// near later block wins. For x 2, 3, 4 in one row the centre is 3 and (3, y) wins
				// with length 0.
				if (length <= distance)
				{
					target = block.place;
					distance = length;
				}
			});

			return target;
		}
	}
}
