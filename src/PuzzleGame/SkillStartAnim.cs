/*
 * Freezes its Animator and hides the aura on wake. StartAnimation shows the aura and plays "Start"
 * from the beginning. StopAnimation freezes the animator, hides the aura and fires callback, which
 * PlayerSkillTrigger uses to start the skill.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PuzzleGame
{
	public class SkillStartAnim : MonoBehaviour
	{
		Animator anim;
		GameObject Aura;
		
		[System.Serializable]
		public class Callback : UnityEvent {}
		public Callback callback = new Callback();

		void Awake()
		{
			anim = GetComponent<Animator>();
			anim.speed = 0;
			Aura = transform.FindChild( "VolumeCircle" ).gameObject;
			Aura.SetActive( false );
		}

		public void StartAnimation()
		{
			Aura.SetActive(true);
			anim.speed = 1;
			anim.Play( "Start", 0, 0f );
		}

		public void StopAnimation()
		{
			anim.speed = 0;
			Aura.SetActive(false);
			callback.Invoke();
		}
	}

}
