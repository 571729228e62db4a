/*
 * Shows a skill description with a scale-in animation. Awake hides the label at zero scale with
 * the animator off, ScaleInAnimation restarts the clip, and OnAnimationFinished hides the label
 * again, clears the text and invokes callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PuzzleGame {
public class SkillLabel : MonoBehaviour {

	private Animator anim;
	private Text Desc;
	private Image Bord;

	public Callback callback = new Callback();

	/// <summary>
	/// A concrete subclass so that Unity can serialize the event.
	/// </summary>
	[System.Serializable] public class Callback : UnityEvent {}

	void Awake() {
		anim = GetComponent<Animator>();
		anim.speed = 0;
		anim.enabled = false;
		Desc = transform.FindChild("Text").GetComponent<Text>();
		Bord = GetComponent<Image>();
		transform.localScale = Vector3.zero;
	}

	public void SetDescription(string value) {
		Desc.text = value;
	}

	public void ScaleInAnimation() {
		Bord.enabled = true;
		transform.localScale = Vector3.zero;
		anim.enabled = true;
		anim.speed = 1;
		anim.Play("ScaleIn", 0, 0f);
	}

	public void OnAnimationFinished() {
		Bord.enabled = false;
		transform.localScale = Vector3.zero;
		SetDescription(string.Empty);
		anim.speed = 0;
		anim.enabled = false;
		callback.Invoke();
	}
}
}
