/*
 * Shows a score with thousands separators and animates it toward a new value. CountUp stops any
 * running tween on the text, then tweens from the value on screen to the target over 0.3 seconds.
 * Each step truncates the float to an int and redraws the text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PuzzleGame
{
	/**
	 * パズル終了時の今回のスコアみたいなやつ
	*/
	public class RankingScore : MonoBehaviour
	{
		[SerializeField] private Text Score;

		private int Now { get; set; }

		public void SetUp(int score, bool isActive)
		{
			Now = score;
			Score.text = Now.ToString ("N0");

			this.gameObject.SetActive (isActive);
		}

		public void CountUp(int score)
		{
			NumberTween (score, new Action<object>(ScoreUpdate));
		}

		private void NumberTween(int val, Action<object> update)
		{
			iTween.Stop (Score.gameObject);
			iTween.ValueTo (Score.gameObject, iTween.Hash (
				"from", Now, "to", val, "time", 0.3f,
				"onupdate", update
			));
		}

		private void ScoreUpdate(object val)
		{
			int score = (int)float.Parse (val.ToString ());
			Now = score;
			Score.text = Now.ToString ("N0");
		}
	}
}
