/*
 * Builds and animates the digit sprites of a number popup, drawn at sorting order 30.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class VanishBlockScore : SpriteNumber
	{
		/// <summary>
		/// スコアの各桁の数字スプライトを作成する
		/// </summary>
		protected override List<SpriteRenderer> CreateSprite(int num)
		{
			orderInLayer = 30;
			var list = new List<SpriteRenderer>();
			string str = num.ToString().Replace("-", string.Empty);
			int length = str.Length;
			
			for (int i = 0; i < length; i++)
			{
				var obj = new GameObject("Num_" + (length - (1 + i)));
				// Digits are read from the right, so the list holds the ones digit first while
				// names count from the left: 123 gives 3, 2, 1 named Num_2, Num_1, Num_0. A minus
				// sign is dropped.
				var val = int.Parse(str[(str.Length - 1) - i].ToString());
				var component = obj.AddComponent<SpriteRenderer>();
				component.sprite = PuzzleResourceManager.Instance.GetNumberSprite4Atk (val);
				list.Add(component);
			}
			
			return list;
		}

        /// <summary>
        /// スプライトのアニメーションを作る
        /// </summary>
        /// <param name="go">スプライトをもつオブジェクト</param>
		protected override void Animation(GameObject go)
		{
			iTween.ScaleTo(go, iTween.Hash(
				"x", 1.2f,
				"time", 0.3f,
				"oncompleteparams", go,
				"oncomplete", new System.Action<object>((obj)=> {
					var popup = obj as GameObject;
					iTween.FadeTo(popup, iTween.Hash(
							"a", 0f,
							"delay", 0.2f,
							"time", 0.3f));
					// After a 0.3 second widen to 1.2 in x, the popup fades and shrinks to zero
					// together, 0.2 seconds later over 0.3, then AnimationCallBack is sent to this
					// object with the popup.
					iTween.ScaleTo(popup, iTween.Hash(
							"x", 0,
							"y", 0,
							"time", 0.3f,
							"delay", 0.2f,
							"easetype", iTween.EaseType.easeInExpo,
							"oncompletetarget", gameObject,
							"oncompleteparams", popup,
							"oncomplete", "AnimationCallBack"));
				})));
		}
	}
}
