/*
 * Holds a puzzle block's colour, status and sprite, and shows or hides the block through its
 * Renderer; SetColor swaps in the sprite for a colour from the shared resource manager.
 */
using UnityEngine;

namespace PuzzleGame
{
	public class Block : MonoBehaviour
	{
		public PuzzleController controller;

		public BlockColor color;

		public BlockColor prevColor;

		public BlockStatus status;

		protected SpriteRenderer spr;

		public const float BlockSizeX = 1.05f;
		public const float BlockSizeY = 0.9f;
		public const int NormalColorNum = 6;

		/// <summary>
		/// Fetches the SpriteRenderer again on every call, caches it in spr and resets the tint to
		/// gray.
		/// </summary>
		public virtual void SetColor(BlockColor changeColor)
		{
			this.color = changeColor;
			this.spr = this.gameObject.GetComponent<SpriteRenderer>();
			this.spr.color = Color.gray;
			this.spr.sprite = MonoSingleton<PuzzleResourceManager>.Instance.GetBlockSprite(changeColor);
		}

		public void SetVisible(bool visible)
		{
			GetComponent<Renderer>().enabled = visible;
		}

		public bool IsVisible()
		{
			return GetComponent<Renderer>().enabled;
		}

	}
}
