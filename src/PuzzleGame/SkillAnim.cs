/*
 * Keeps an Animator frozen until StartAnimation plays the "Skill" state from its start.
 * StopAnimation freezes it again and fires callback.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PuzzleGame
{
	public class SkillAnim : MonoBehaviour
	{
		Animator anim;
		
		[System.Serializable]
		public class Callback : UnityEvent {}
		public Callback callback = new Callback();

		void Awake()
		{
			anim = GetComponent<Animator>();
			// Speed 0 holds the animator still until StartAnimation is called.
			anim.speed = 0;
		}

		public void StartAnimation()
		{
			anim.speed = 1;
			anim.Play( "Skill", 0, 0f );
		}

		public void StopAnimation()
		{
			anim.speed = 0;
			callback.Invoke();
		}

	}

}
