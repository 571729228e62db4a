/*
 * Stops the background music and plays the "Clear" animation. When StopAnimation freezes it, the
 * callback event fires 1.5 seconds later.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace PuzzleGame
{
	/**
	 * Clearの文字出す
	*/
	public class GameClear : MonoBehaviour
	{
		private Animator anim;

		private void Awake()
		{
			anim = GetComponent<Animator> ();
			// Speed zero keeps the Animator frozen until StartAnimation.
			anim.speed = 0f;
		}

		public void StartAnimation()
		{
			SoundManager.StopBGM ();
			anim.speed = 1f;
			anim.Play ("Clear", 0, 0f);
		}

		public void StopAnimation()
		{
			anim.speed = 0f;
			StartCoroutine (WaitAndExecCallBack ());
		}

		[Serializable]
		public class Callback : UnityEvent{};
		public Callback callback = new Callback ();
		IEnumerator WaitAndExecCallBack() {
			yield return new WaitForSeconds (1.5f);
			callback.Invoke ();
		}
	}
}
