/*
 * Base class for animated menu panels. Awake hides the panel and the shared black backdrop, and
 * wires an optional ButtonClose child to Close. OnEnable shows the backdrop and the blur, and
 * Close plays a ScaleOut animation. OnAnimationFinished, when called at an animation's end, uses
 * state to tell a finished close from a finished open. It then raises the matching callback, which
 * is one-shot or kept depending on the Clear flags.
 */
using UnityEngine;
using UnityEngine.UI;
using DialogCreator;

public class MenuBase : MonoBehaviour {
	public delegate void FinishClose();
	public delegate void FinishOpen();
	
	public event FinishClose OnFinishClose;
	public event FinishOpen OnFinishOpen;

	public bool ClearClose = false;
	public bool ClearOpen = false;

	protected GameObject goBlack;
	protected bool state = false;

	// Use this for initialization
	protected virtual void Awake () 
	{
		// The panel stays hidden until something activates it, and that activation runs OnEnable.
		gameObject.SetActive(false);

		goBlack = GameObject.Find("CanvasBaseFront").transform.Find("PanelBackBlack").gameObject;
		if(goBlack != null)
			goBlack.SetActive(false);

		Transform transformButtonClose = transform.FindChild("ButtonClose");
		if(transformButtonClose != null)
		{
			Button btnClose = transform.FindChild("ButtonClose").GetComponent<Button>();
			if(btnClose != null)
			{
				btnClose.onClick.AddListener(()=>{ 
					SoundManager.PlaySE(SE.UI_TAP);
					Close();
				});
			}
		}
	}

	protected virtual void OnEnable () 
	{
		state = false;

		if(goBlack != null)
			goBlack.SetActive(true);
		SoundManager.PlaySE(SE.UI_POPUP_OPEN);

		ComUtil.SetBlur(true);
	}

	void Start () {
	}

	void Update () {
	}
	
	public virtual void Close()
	{
		state = true;

		SoundManager.PlaySE(SE.UI_POPUP_CLOSE);

		Animator animator = transform.GetComponent<Animator>();
		goBlack.SetActive(false);
		animator.Play("ScaleOut", 0, 0);
	}

	protected void OnAnimationFinished()
	{
		if(state)
		{
			ComUtil.SetBlur(false);

			transform.gameObject.SetActive(false);

			if(OnFinishClose != null)
			{
				OnFinishClose();
				if(ClearClose)
					OnFinishClose = null;
			}

			state = false;
		}
		else
		{
			if(OnFinishOpen != null)
			{
				OnFinishOpen();
				if(ClearOpen)
					OnFinishOpen = null;
			}

			state = true;
		}
	}
	
	public void AddFinishClose(FinishClose dele, bool clear = true)
	{
		// Assignment replaces any handler registered earlier rather than adding to it.
		OnFinishClose = null;
		OnFinishClose = dele;
		ClearClose = clear;
	}
	
	public void AddFinishOpen(FinishOpen dele, bool clear = true)
	{
		OnFinishOpen = null;
		OnFinishOpen = dele;
		ClearOpen = clear;
	}
}
