using UnityEngine.Events;

/// <summary>
/// ダイアログに渡すデータの基底クラス
/// </summary>
public class BaseDialogModel
{
	/// <summary>
	/// 肯定ボタン押下時のイベント
	/// </summary>
	public UnityEvent positiveClick = new UnityEvent();
	/// <summary>
	/// 否定ボタン押下時のイベント
	/// </summary>
	public UnityEvent negativeClick = new UnityEvent();
}
