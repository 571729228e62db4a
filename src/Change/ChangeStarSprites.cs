/*
 * Serializable pair of sprites for a lit and an unlit rarity star.
 */
using System;
using UnityEngine;

namespace Change
{
	/// <summary>
	/// レア度の星画像.
	/// </summary>
	[Serializable]
	public class ChangeStarSprites
	{
		public Sprite StarOn;
		public Sprite StarOff;
	}
}
