/*
 * Quit menu with retire and return buttons over a background, scaled with iTween between half size
 * and full size. Awake finds and wires the buttons, then calls Close, so the menu starts hidden.
 * Show blurs the screen and grows both buttons to full size over 0.1 seconds. Close removes the
 * blur and background and shrinks the buttons, hiding each one only when its own shrink completes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PuzzleGame
{
	/**
	 * やめるボタン
	*/
	public class PuzzleMenu : MonoBehaviour
	{
		private GameObject Bg;
		private GameObject Retire;
		private GameObject Return;


		[Serializable]
		public class OnRetire : UnityEvent{};
		public OnRetire retire = new OnRetire ();

		[Serializable]
		public class OnReturn : UnityEvent{};
		public OnReturn uireturn = new OnReturn ();

		private void Awake()
		{
			Bg = transform.FindChild ("BG").gameObject;
			Bg.SetActive (false);

			Retire = transform.FindChild ("BtnRetire").gameObject;
			// Buttons start at half size, so the scale to one in Show grows them from there.
			Retire.transform.localScale = Vector3.one / 2f;
			var btnRetire = Retire.GetComponent<Button> ();
			btnRetire.onClick.AddListener (() => {
				SoundManager.PlaySE(SE.UI_TAP);
				// The tap sound plays on every press, but retiring happens only when TapTimer
				// allows a tap; it deletes the puzzle data before raising retire.
				if(TapTimer.CanTap){
					MonoSingleton<PuzzleManager>.Instance.PuzzleData.Delete();
					retire.Invoke();
				}
			});

			Return = transform.FindChild ("BtnReturn").gameObject;
			Return.transform.localScale = Vector3.one / 2f;
			var btnReturn = Return.GetComponent<Button> ();
			btnReturn.onClick.AddListener (() => {
				SoundManager.PlaySE(SE.UI_TAP);
				if(TapTimer.CanTap){
					Debug.Log("aaaa");
					Close();
				}
			});

			Close ();
		}

		public void Show()
		{
			ScreenBlur.Instance.ON ();
			Bg.SetActive (true);
			Retire.SetActive (true);
			Return.SetActive (true);

			iTween.ScaleTo (Retire, iTween.Hash ("x", 1f, "y", 1f, "z", 1f, "islocal", true, "time", 0.1f));
			iTween.ScaleTo (Return, iTween.Hash ("x", 1f, "y", 1f, "z", 1f, "islocal", true, "time", 0.1f));
		}

		public void Close()
		{
			ScreenBlur.Instance.OFF ();
			Bg.SetActive (false);
			iTween.ScaleTo (Retire, iTween.Hash ("x", 0.5f, "y", 0.5f, "z", 0.5f, "islocal", true, "time", 0.1f,
				"oncompleteparams", Retire, "oncomplete", new Action<object>((object obj)=>{
					Retire.SetActive(false);
				})));
			iTween.ScaleTo (Return, iTween.Hash ("x", 0.5f, "y", 0.5f, "z", 0.5f, "islocal", true, "time", 0.1f,
				"oncompleteparams", Return, "oncomplete", new Action<object>((object obj)=>{
					Return.SetActive(false);
				})));
		}
	}
}
