/*
 * Shows the game-over screen. Awake finds the BG, Mud and Over children, hides them, and wires the
 * BG button to raise select when TapTimer allows a tap. StartAnimation blurs the screen, shows all
 * three children, plays the "GameOver" clip from the start, stops the music and plays the
 * game-over sound effect.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PuzzleGame
{
	/**
	 * Game Overの文字出す
	*/
	public class GameOver : MonoBehaviour
	{
		private GameObject Bg;
		private GameObject Mud;
		private GameObject Over;

		private Animator anim;

		[Serializable]
		public class OnSelect : UnityEvent{};
		public OnSelect select = new OnSelect ();

		private void Awake()
		{
			anim = GetComponent<Animator> ();
			anim.speed = 0f;

			Bg = transform.FindChild ("BG").gameObject;
			var btn = Bg.GetComponent<Button> ();
			btn.onClick.AddListener (() => {
				if(TapTimer.CanTap){
					select.Invoke();
				}
			});
			Bg.SetActive (false);
			Mud = transform.FindChild ("Mud").gameObject;
			Mud.SetActive (false);
			Over = transform.FindChild ("Over").gameObject;
			Over.SetActive (false);
		}

		public void StartAnimation()
		{
			ScreenBlur.Instance.ON ();
			Bg.SetActive (true);
			Mud.SetActive (true);
			Over.SetActive (true);
			anim.speed = 1f;
			anim.Play ("GameOver", 0, 0f);
			SoundManager.StopBGM ();
			SoundManager.PlaySE (SE.PUZZLE_GAMEOVER);
		}
	}
}
