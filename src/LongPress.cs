/*
 * Detects a long press by recording the time on pointer down and checking the elapsed time every
 * frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 長押しを検出する
/// </summary>
public class LongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	const float PRESS_TIME = 0.5f;

	/// <summary>
	/// 押したまま PRESS_TIME 秒たったときのイベント
	/// </summary>
	public UnityEvent onLongPress = new UnityEvent();

	bool pressing;
	float pressTime;

	public void OnPointerDown(PointerEventData eventData)
	{
		pressing = true;
		pressTime = Time.time;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		pressing = false;
	}

	void Update()
	{
		if (pressing && Time.time - pressTime >= PRESS_TIME)
		{
			// Cleared before invoking, so one hold fires only once. Releasing earlier through
			// OnPointerUp cancels the press.
			pressing = false;
			onLongPress.Invoke();
		}
	}
}
