/*
 * Base for modal dialogs. Show calls the OnCreate and OnUpdate hooks directly and then waits on
 * the ShowExec coroutine. Dismiss runs DismissExec, whose default waits on SleepExec and then
 * destroys the dialog. CreateModalBg and DestroyDialog work as a pair: a dialog placed on the
 * generated background is removed together with it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ダイアログの基底クラス
/// 表示は OnCreate、OnUpdate、ShowExec の順、閉じるときは DismissExec
/// </summary>
public class BaseDialog : MonoBehaviour
{
	const string MODAL_BG = "ModalBg";

	/// <summary>
	/// 開閉演出のアニメーター
	/// </summary>
	protected Animator Anim { get; set; }

	/// <summary>
	/// ダイアログに渡されたデータ
	/// </summary>
	public BaseDialogModel Data { get; set; }

	/// <summary>
	/// 親の全面を覆い、背後へのタップを止める透明な背景を作る
	/// </summary>
	public static Transform CreateModalBg(Transform parent)
	{
		var bg = new GameObject(MODAL_BG);
		var rt = bg.AddComponent<RectTransform>();
		rt.SetParent(parent, false);
		rt.anchorMin = Vector2.zero;
		rt.anchorMax = Vector2.one;
		rt.sizeDelta = Vector2.zero;
		rt.anchoredPosition = Vector2.zero;
		var image = bg.AddComponent<Image>();
		image.color = Color.clear;
		// A clear image that is still a raycast target absorbs taps. Making it the last sibling
		// puts it above the parent's existing UI.
		image.raycastTarget = true;
		rt.SetAsLastSibling();
		return rt;
	}

	/// <summary>
	/// 表示
	/// </summary>
	public IEnumerator Show()
	{
		OnCreate();
		OnUpdate();
		yield return StartCoroutine(ShowExec());
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public IEnumerator Dismiss()
	{
		yield return StartCoroutine(DismissExec());
	}

	protected virtual void OnCreate() { }

	protected virtual void OnUpdate() { }

	protected virtual IEnumerator ShowExec()
	{
		yield break;
	}

	protected virtual IEnumerator SleepExec()
	{
		yield break;
	}

	protected virtual IEnumerator DismissExec()
	{
		yield return StartCoroutine("SleepExec");
		DestroyDialog();
	}

	/// <summary>
	/// ダイアログを破棄する。モーダル背景の上にあれば背景ごと破棄する
	/// </summary>
	protected void DestroyDialog()
	{
		var parent = transform.parent;
		Destroy(parent != null && parent.name == MODAL_BG ? parent.gameObject : gameObject);
	}

	/// <summary>
	/// アニメーションを再生し、終わるまで待つ
	/// </summary>
	protected IEnumerator StartAnimation(string state)
	{
		if (Anim == null)
			Anim = GetComponent<Animator>();
		Anim.enabled = true;
		Anim.speed = 1f;
		Anim.Play(state, 0, 0f);
		// Skips one frame so the state info reflects the newly played state. The loop then waits
		// until normalizedTime reaches 1.
		yield return null;
		while (Anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
			yield return null;
	}
}
