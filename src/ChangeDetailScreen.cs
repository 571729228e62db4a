using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// へんしん詳細画面. へんしん一覧、ガチャ結果、パズル結果から開く.
/// </summary>
public class ChangeDetailScreen : MonoBehaviour
{
	[SerializeField] private Button BtnClose;

	private Action closeAction;

	private void Awake()
	{
		BtnClose.onClick.AddListener(OnClose);
		gameObject.SetActive(false);
	}

	/// <summary>指定のへんしんを表示する. 開いた時と閉じた時の処理はnullでもよい.</summary>
	public void Show(int changeId, Action onOpen, Action onClose)
	{
		closeAction = onClose;
		gameObject.SetActive(true);
		if (onOpen != null) onOpen();
	}

	private void OnClose()
	{
		SoundManager.PlaySE(SE.UI_TAP);
		gameObject.SetActive(false);
		if (closeAction != null) closeAction();
	}
}
