using UnityEngine;

/// <summary>
/// 画面フェードの対象外にする目印.
/// </summary>
public class ScreenFadeCancel : MonoBehaviour
{
}
