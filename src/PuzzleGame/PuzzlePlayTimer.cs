/*
 * Per-turn countdown gauge whose length is a base time plus an extension that lasts a number of
 * turns. Max returns max plus Add, and Update drains Now by the frame time, setting the gauge fill
 * to Now over Max. At each time-up, one remaining extension turn is counted down; when the count
 * reaches zero, Add is cleared and the normal sprites return. SaveTime and Reset carry max, Add
 * and Turn over to the next timer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace PuzzleGame
{
	/**
	 * 秒数ゲージのやつ
	*/
	public class PuzzlePlayTimer : MonoBehaviour
	{
		private Image Frame;
		private Image Gauge;
		private Image Center;

		private bool IsActive { get; set; }
		private int Turn;
		private float Add;
		private float max;
		/// <summary>
		/// For example, a max of 5 with an Add of 3 gives a Max of 8 seconds.
		/// </summary>
		private float Max {
			get { 
				return max + Add;	
			} 
			set {
				max = value;
			}
		}
		private float Now { get; set; }
		public bool IsTimeUp { get; set; }

		private void Awake()
		{
			Frame = GetComponent<Image> ();
			Gauge = transform.FindChild ("Gauge").GetComponent<Image> ();
			Center = transform.FindChild ("Center").GetComponent<Image> ();
		}

		public void SetUp()
		{
			Max = 5f;
			Now = Max;
			Gauge.fillAmount = Now / Max;
			IsTimeUp = false;
			IsActive = false;
		}

		public void Reset(float maxTime, float addTime, int turn)
		{
			// maxTime comes from SaveTime and already holds the extension; it is taken off, as Add
			// adds it back.
			Max = maxTime - addTime;
			// Add is replaced before Now is set, so the gauge starts full at base plus extension.
			Add = addTime;
			Now = Max;
			Gauge.fillAmount = Now / Max;
			Turn = turn;
			IsTimeUp = false;
			IsActive = false;
		}

		public void StartTimer()
		{
			if (!IsActive) {
				IsActive = true;
			}
		}

		public void StopTimer()
		{
			if (IsActive) {
				IsActive = false;
				// Stopping an active timer also empties the gauge.
				Now = 0f;
				Gauge.fillAmount = 0f;
			}
		}

		private void Update()
		{
			if (IsActive) {
				Now -= Time.deltaTime;
				Gauge.fillAmount = Now / Max;
				IsTimeUp = Now < 0f;

				if (IsTimeUp) {
					// With Turn at 2, the first time-up leaves 1 and keeps sprites 4 to 6; the
					// second reaches 0, drops Add and switches back to sprites 0 to 2.
					if (Turn > 0) {
						Turn--;

						if (Turn == 0) {
							Add = 0f;
							Center.sprite = PuzzleResourceManager.Instance.GetTimeTex (0);
							Frame.sprite = PuzzleResourceManager.Instance.GetTimeTex (1);
							Gauge.sprite = PuzzleResourceManager.Instance.GetTimeTex (2);
						} else {
							Center.sprite = PuzzleResourceManager.Instance.GetTimeTex (4);
							Frame.sprite = PuzzleResourceManager.Instance.GetTimeTex (5);
							Gauge.sprite = PuzzleResourceManager.Instance.GetTimeTex (6);
						}
					}
					Now = 0f;
					StopTimer ();
				}
			}
		}

		/**
		 * [まとめる:回復]
		*/
		public void Heal()
		{
			Now = Max;
			Gauge.fillAmount = Now / Max;
			IsTimeUp = false;
		}

		/**
		 * [まとめる:時間延長]
		*/
		public IEnumerator TimeExtention(float time, int turn)
		{
			Add = time;
			Turn = turn;
			Now = Max;

			// Two blink cycles, each switching between the two sprite sets at half-second steps,
			// take two seconds in all and end on sprites 4 to 6.
			float count = 2f;
			while (count > 0f) {

				Center.sprite = PuzzleResourceManager.Instance.GetTimeTex (4);
				Frame.sprite = PuzzleResourceManager.Instance.GetTimeTex (5);
				Gauge.sprite = PuzzleResourceManager.Instance.GetTimeTex (6);
				yield return new WaitForSeconds (.5f);

				Center.sprite = PuzzleResourceManager.Instance.GetTimeTex (0);
				Frame.sprite = PuzzleResourceManager.Instance.GetTimeTex (1);
				Gauge.sprite = PuzzleResourceManager.Instance.GetTimeTex (2);
				yield return new WaitForSeconds (.5f);

				count--;
			}

			Center.sprite = PuzzleResourceManager.Instance.GetTimeTex (4);
			Frame.sprite = PuzzleResourceManager.Instance.GetTimeTex (5);
			Gauge.sprite = PuzzleResourceManager.Instance.GetTimeTex (6);
		}

		public void SaveTime(out float maxTime, out float addTime, out int turn)
		{
			maxTime = this.Max;
			addTime = this.Add;
			turn = this.Turn;
		}
	}

}
