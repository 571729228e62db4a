/*
 * Shows and hides a loading animation by toggling the game object and pausing or restarting its
 * Animator, starting hidden and paused.
 */
using UnityEngine;

namespace PuzzleGame
{
	public class Loading : MonoBehaviour 
	{
		private Animator anim;

		private void Awake ()
		{
			anim = GetComponent<Animator> ();
			anim.speed = 0;
			SetVisible(false);
		}

		public void Show()
		{
			SetVisible(true);
			anim.speed = 1;
			// Restarts at time zero on layer 0, so each Show begins from the start.
			anim.Play ("Loading", 0, 0f);
		}

		public void Close()
		{
			anim.speed = 0;
			SetVisible(false);
		}

		public  void SetVisible(bool visible)
		{
			this.gameObject.SetActive(visible);
		}
	}
}
