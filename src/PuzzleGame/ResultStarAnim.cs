/*
 * Drives the animated star rating on the result screen. Setting StarCount shows or hides the whole
 * object, StartAnimation lights the stars for that count and plays the StarLight state, and
 * StopAnimation freezes the Animator and fires callback.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PuzzleGame
{
	public class ResultStarAnim : MonoBehaviour
	{
		private int starCount;

		private Animator anim;

		private Transform Star01;

		private Transform Star02;

		private Transform Star03;

		public Callback callback = new Callback();

		[Serializable]
		public class Callback : UnityEvent
		{
		}

		public int StarCount
		{
			get
			{
				return starCount;
			}
			set
			{
				//GameObject自体を表示非表示する
				if (value > 0)
				{
					// A count of 0 or below hides the object, which also makes StartAnimation do
					// nothing.
					gameObject.SetActive (true);
				}
				else 
				{
					gameObject.SetActive (false);
				}

				starCount = value;
			}
		}

		private void Awake()
		{
			//アニメーター取得
			anim = GetComponent<Animator>();
			//アニメーションは停めておく
			anim.speed = 0;
			anim.enabled = false;

			// Each child from Star01 to Star03 must contain a child named Star, or this throws.
			Star01 = transform.FindChild("Star01").FindChild("Star");
			Star01.gameObject.SetActive(false);

			Star02 = transform.FindChild("Star02").FindChild("Star");
			Star02.gameObject.SetActive(false);

			Star03 = transform.FindChild("Star03").FindChild("Star");
			Star03.gameObject.SetActive(false);
		}

		public void StartAnimation()
		{
			if (gameObject.activeSelf)
			{
				Star01.gameObject.SetActive(true);
				Star02.gameObject.SetActive(true);
				Star03.gameObject.SetActive(true);

				var star2 = Star02.GetComponent<Image>();
				// All three star objects become active, but star Images above StarCount are
				// disabled, so a count of 1 shows only the first star.
				if (StarCount < 2)
				{
					star2.enabled = false;
				}

				var star3 = Star03.GetComponent<Image>();
				if (StarCount < 3)
				{
					star3.enabled = false;
				}

				anim.enabled = true;
				anim.speed = 1;
				//アニメーションスタート
				anim.Play("StarLight", 0, 0);
			}
		}

		public void StopAnimation()
		{
			anim.speed = 0;
			anim.enabled = false;
			callback.Invoke();
		}
	}
}
