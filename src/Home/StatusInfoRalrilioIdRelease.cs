/*
 * Popup with a release button and a close button, shown and hidden through scale animations. Show
 * rebinds both buttons, activates the object and plays the open animation; release only raises
 * onRelease, while close plays the close animation and raises onClose. Each animation coroutine
 * waits until an animation event calls OnAnimationFinished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Home
{
	public class StatusInfoRalrilioIdRelease : MonoBehaviour
	{
		[SerializeField]
		Button BtnRelease;

		[SerializeField]
		Button BtnClose;

		Animator Anim;

		bool isAnimationFinished = false;

		public OnReleseClick onRelease = new OnReleseClick();
		public OnReleseClick  onClose = new OnReleseClick();

		void Awake ()
		{
			Anim = GetComponent<Animator> ();
			// The animator stays frozen at speed 0 except while StartAnimation is running.
			Anim.speed = 0;

			gameObject.SetActive (false);
		}

		public void Show ()
		{
			// Removing old handlers first keeps repeated Show calls from stacking invocations.
			BtnRelease.onClick.RemoveAllListeners ();
			BtnClose.onClick.RemoveAllListeners ();

			BtnRelease.onClick.AddListener (() => {
				SoundManager.PlaySE (SE.UI_TAP);

				if (TapTimer.CanTap) {
					onRelease.Invoke ();
				}
			});

			BtnClose.onClick.AddListener (() => {
				SoundManager.PlaySE (SE.UI_TAP);

				if (TapTimer.CanTap) {
					// onClose fires straight away, without waiting for the close animation to end.
					StartCoroutine (Close ());
					onClose.Invoke ();
				}
			});

			gameObject.SetActive (true);
			StartCoroutine (Open ());
		}

		public void Dismiss ()
		{
			// Coroutines cannot start on an inactive object, so a dialog that is already hidden is
			// left alone.
			if (gameObject.activeSelf) {
				StartCoroutine (Close ());
			}
		}

		IEnumerator Open ()
		{
			SoundManager.PlaySE (SE.UI_POPUP_OPEN);

			yield return StartCoroutine (StartAnimation ("ScaleIn"));

		}

		IEnumerator Close ()
		{
			SoundManager.PlaySE (SE.UI_POPUP_CLOSE);

			yield return StartCoroutine (StartAnimation ("ScaleOut"));

			gameObject.SetActive (false);
		}

		protected virtual IEnumerator StartAnimation (string clipName)
		{
			Anim.speed = 1;
			isAnimationFinished = false;
			Anim.Play (clipName, 0, 0);
			// Resumes only after OnAnimationFinished is called; a clip without that event keeps
			// this waiting.
			yield return new WaitWhile (() => isAnimationFinished == false);
			Anim.speed = 0;
		}

		// don't delete. call from animation event.
		public void OnAnimationFinished ()
		{
			isAnimationFinished = true;
		}

		public class OnReleseClick: UnityEvent
		{
		}

		public class OnCloseClick : UnityEvent
		{
		}
	}
}
