/*
 * Shows a combo count as digit sprites under this object's own sprite, then hides it after a set
 * delay. ShowNumber and ShowCombo rebuild the digits in a new child object on each call. Animation
 * then either slides that child into place, if the combo is already visible, or turns the combo
 * sprite on and lifts the whole object. Update counts the shared 1.5-second timer down and, at
 * zero, destroys the digits, hides the sprite and moves the object back to a fixed position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PuzzleGame
{
	/**
	 * Combo表示用
	*/
	public class ComboScore : SpriteNumber
	{
		private SpriteRenderer combo;
		private GameObject numberObj;

		private bool isAnimation;
		private float timer;

		private void Awake()
		{
			combo = GetComponent<SpriteRenderer> ();
			combo.enabled = false;
		}

		private void Update()
		{
			if (isAnimation) {
				timer -= Time.deltaTime;
				if(timer < 0f) {
					timer = 0f;
					isAnimation = false;

					Destroy (numberObj);
					combo.enabled = false;
					// Returning to a fixed spot means the 0.1 lift applied on the next first
					// appearance always starts from the same place.
					transform.localPosition = new Vector3 (2.3f, 5f, 0f);
					return;
				}
			}
		}

		public override void ShowNumber(int number, Transform parent, Vector3 basePosition, bool isAdvantageTarget = false)
		{
			ShowCombo (number);
		}

		public void ShowCombo(int number)
		{
			if (combo.enabled) {
				Destroy (numberObj);
			}

			Vector3 basePos = new Vector3 (0f, -0.45f, 0f);
			// When a combo is already visible, the new digits start at -0.45 and Animation slides
			// them down to -0.51; on a first appearance they are placed at -0.51 directly.
			Transform spriteParent = CreateParent (transform, combo.enabled ? basePos : new Vector3 (0f, -0.51f, 0f));
			numberObj = spriteParent.gameObject;
			SpriteArray = CreateSprite (number);

			SpriteArray.ForEach (spr => {
				spr.transform.SetParent(spriteParent);
				spr.transform.localPosition = Vector3.zero;
				spr.transform.localScale = Vector3.one;
				spr.sortingOrder = orderInLayer;
			});

			SetPosition ();
			Animation (spriteParent.gameObject);
		}

		protected override List<SpriteRenderer> CreateSprite(int num)
		{
			List<SpriteRenderer> rendrerList = new List<SpriteRenderer> ();

			// The sign is dropped, and digits are built last to first: 123 gives sprites for 3, 2
			// and 1, named Num_2, Num_1 and Num_0.
			string numStr = num.ToString().Replace("-", string.Empty);
			int length = numStr.Length;
			for (int i = 0; i < length; i++) {
				GameObject obj = new GameObject ("Num_" + (length - (1 + i)) );     // 絵の並ぶ向きのに合わせてオブジェクト生成直後の名前を入れ替え
				int t = int.Parse (numStr [numStr.Length - 1 - i].ToString ());
				SpriteRenderer renderer = obj.AddComponent<SpriteRenderer> ();
				renderer.sprite = PuzzleResourceManager.Instance.GetNumberSprite4Combo(t);
				rendrerList.Add (renderer);
			}

			return rendrerList;
		}

		protected override void Animation (GameObject go)
		{
			if (combo.enabled) {
				iTween.MoveTo (go, iTween.Hash ("y", -0.51f, "islocal", true, "time", 0.2f));
			} else {
				combo.enabled = true;
				iTween.MoveTo (gameObject, iTween.Hash ("y", gameObject.transform.localPosition.y + 0.1f, "islocal", true, "time", 0.2f));
			}

			isAnimation = true;
			timer = 1.5f;
		}
	}
}
