using UnityEngine;

namespace Change
{
	/// <summary>
	/// レア度の星画像.
	/// </summary>
	public class ChangeStarSprites : ScriptableObject
	{
		public Sprite StarOn;
		public Sprite StarOff;
	}
}
