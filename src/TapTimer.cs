/*
 * Rejects taps that come within 0.2 seconds of the last accepted one, timed by real time since
 * startup.
 */
using UnityEngine;

/// <summary>
/// 連打防止. 前回受け付けたタップから一定時間経っていればタップを受け付ける.
/// </summary>
public static class TapTimer
{
	/// <summary>タップを受け付けない時間(秒)</summary>
	private const float INTERVAL = 0.2f;

	/// <summary>
	/// Starting at -INTERVAL lets a tap at time 0 pass: 0 - (-0.2) = 0.2, which is not below 0.2.
	/// </summary>
	private static float lastTap = -INTERVAL;

	/// <summary>タップ可能か. 可能ならその時刻を記録する.</summary>
	public static bool CanTap
	{
		get
		{
			float now = Time.realtimeSinceStartup;
			if (now - lastTap < INTERVAL)
			{
				return false;
			}
			lastTap = now;
			return true;
		}
	}
}
