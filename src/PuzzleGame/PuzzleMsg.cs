/*
 * Plays a named Animator clip on request; when StopAnimation freezes it, the callback event is
 * raised at once.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace PuzzleGame
{
	/**
	 * パズル演出で使うやつ
	*/
	public class PuzzleMsg : MonoBehaviour
	{
		private Animator anim;

		private void Awake()
		{
			anim = GetComponent<Animator> ();
			// Speed zero holds the Animator still until a clip is started.
			anim.speed = 0f;
		}

		public void StartAnimation(string clipName)
		{
			anim.speed = 1f;
			anim.Play (clipName, 0, 0f);
		}

		public void StopAnimation()
		{
			anim.speed = 0f;
			callback.Invoke ();
		}

		[Serializable]
		public class Callback : UnityEvent{};
		public Callback callback = new Callback ();
	}
}
