/*
 * Wires a shared navigation bar whose buttons play a tap sound and load scenes asynchronously.
 * Awake reads the active scene into a static state, caps the frame rate, and registers each button
 * in a static list so Interactable can toggle them together. A tab loads its scene only when it
 * differs from the current state, so tapping the current tab only plays the sound, while the back
 * button always loads Home.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class InitNavigationAndStatus : MonoBehaviour {

	private enum State {
		NONE = -1,
		HOME = 0,
		CHANGE,
		LOT,
		SHOP,
		FRIEND,
		MENU,
    }

	/// <summary>
	/// Static, so the value survives scene loads; Awake overwrites it from the active scene name.
	/// </summary>
	private static State CurrentState = State.HOME;
	/// <summary>
	/// Static list shared by every instance; cleared in Awake and OnDisable so buttons from a
	/// previous scene are not kept.
	/// </summary>
	private static List<Button> btns = new List<Button>();

	private void Awake() {
		CurrentState = GetCurrentState();
		btns.Clear();

		// vSync must be off for targetFrameRate to take effect, here 30 frames per second.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;

		var buttons = GameObject.Find("Navigation");
		var trans = buttons.GetComponent<Transform>();

		// Home
		Button btn = trans.FindChild("ButtonHome").GetComponent<Button>();
		if(btn != null) {
			btns.Add(btn);
			btn.onClick.AddListener(()=> {
				SoundManager.PlaySE(SE.UI_TAP);
				// Setting the state before the async load makes a second tap during loading skip
				// starting another load.
				if(CurrentState != State.HOME) {
					CurrentState = State.HOME;
					SceneManager.LoadSceneAsync("Home");
				}
			});
		}
		// Change
		btn = trans.FindChild("ButtonChange").GetComponent<Button>();
		if(btn != null) {
			btns.Add(btn);
			btn.onClick.AddListener(()=> {
				SoundManager.PlaySE(SE.UI_TAP);
				if(CurrentState != State.CHANGE) {
					CurrentState = State.CHANGE;
					// Resets the shared Change data to page 1 and scroll position 1.0, with
					// IsTabClick set, before that scene loads.
					Change.SelectedChangeData.Page = 1;
					Change.SelectedChangeData.ScrollPoz = 1.0f;
					Change.SelectedChangeData.IsTabClick = true;
					SceneManager.LoadSceneAsync("Change");
				}
			});
		}
		// Lot
		btn = trans.FindChild("ButtonLot").GetComponent<Button>();
		if(btn != null) {
			btns.Add(btn);
			btn.onClick.AddListener(()=> {
				SoundManager.PlaySE(SE.UI_TAP);
				if(CurrentState != State.LOT) {
					CurrentState = State.LOT;
					SceneManager.LoadSceneAsync("Lot");
				}
			});
		}
		// Shop
		btn = trans.FindChild("ButtonShop").GetComponent<Button>();
		if(btn != null) {
			btns.Add(btn);
			btn.onClick.AddListener(()=> {
				SoundManager.PlaySE(SE.UI_TAP);
				if(CurrentState != State.SHOP) {
					CurrentState = State.SHOP;
					SceneManager.LoadSceneAsync("Shop");
				}
			});
		}
		// Friend
		btn = trans.FindChild("ButtonFriend").GetComponent<Button>();
		if(btn != null) {
			btns.Add(btn);
			btn.onClick.AddListener(()=> {
				SoundManager.PlaySE(SE.UI_TAP);
				if(CurrentState != State.FRIEND) {
					CurrentState = State.FRIEND;
					SceneManager.LoadSceneAsync("Friend");
				}
			});
		}
		// Menu
		btn = trans.FindChild("ButtonMenu").GetComponent<Button>();
		if(btn != null) {
			btns.Add(btn);
			btn.onClick.AddListener(()=> {
				SoundManager.PlaySE(SE.UI_TAP);
				if(CurrentState != State.MENU) {
					CurrentState = State.MENU;
					SceneManager.LoadSceneAsync("Menu");
				}
			});
		}

        // Back
		buttons = GameObject.Find("ButtonBack");
		// The back button is optional; if no object with that name exists, nothing is registered.
		if(buttons != null) {
			btn = buttons.GetComponent<Button>();
			if(btn != null) {
				btns.Add(btn);
				btn.onClick.AddListener(()=> {
					SoundManager.PlaySE(SE.UI_TAP);
					SceneManager.LoadSceneAsync("Home");
				});
			}
		}

        ComUtil.SetBlur(false);
    }

    private void Start() {
        SoundManager.PlayBGM(BGM.COMMON, true);
    }

    private void OnDisable() {
		// すべてのボタンを外す
		btns.Clear();
	}

	public void Interactable(bool interactable) {
		btns.ForEach((Button btn) => {
			btn.interactable = interactable;
		});
	}

	/// <summary>
	/// Any scene not listed gives NONE, so from such a scene every tab button loads its scene.
	/// </summary>
	private State GetCurrentState() {
		var sceneName = SceneManager.GetActiveScene().name;
		switch(sceneName) {
        case "Home":
            return State.HOME;
        case "Change":
            return State.CHANGE;
        case "Lot":
            return State.LOT;
        case "Shop":
            return State.SHOP;
        case "Friend":
            return State.FRIEND;
        case "Menu":
            return State.MENU;
		default:
			return State.NONE;
		}
	}
}
