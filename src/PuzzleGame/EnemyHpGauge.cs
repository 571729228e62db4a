/*
 * Drives an enemy HP bar made of three images: the background on this object plus the "Bar" and
 * "Icon" children. Init loads one sprite sheet per part, and SetUp picks the sprite matching the
 * enemy's attribute before passing the HP values to the base gauge. Heals and damage go to the
 * inherited animator as signed amounts. Two coroutines fade all three images together.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
namespace PuzzleGame
{
	public class EnemyHpGauge : GaugeController {
		private Image Empty;
		private Image Gauge;
		private Image Icon;

		private Sprite[] SpriteEmptyArray;
		private Sprite[] SpriteGaugeArray;
		private Sprite[] SpriteIconArray;

		protected override void Init(){
			this.SpriteEmptyArray = Resources.LoadAll<Sprite>("Puzzle/Tps/enemy_gauge_empty");
			this.SpriteGaugeArray = Resources.LoadAll<Sprite>("Puzzle/Tps/puzzle_enemy_gauge");
			this.SpriteIconArray = Resources.LoadAll<Sprite>("Puzzle/Tps/enemy_gauge_icon");

			this.Empty = this.gameObject.GetComponent<Image>();
			this.Gauge = this.transform.FindChild("Bar").GetComponent<Image>();
			this.Icon = this.transform.FindChild("Icon").GetComponent<Image>();
		}

		public void SetUp(EnemyStatusData data) {
			// The attribute's integer value is used directly as an index into each sheet, so every
			// attribute needs a sprite at that position in all three sheets; otherwise this throws
			// an index-out-of-range exception.
			this.Empty.sprite = this.SpriteEmptyArray[(int)data.attr];
			this.Gauge.sprite = this.SpriteGaugeArray[(int)data.attr];
			this.Icon.sprite = this.SpriteIconArray[(int)data.attr];

			this.SetUp(data.hpMax, data.hp);
		}

		public override void CountUp(int value){
			anim.UpdateGauge(value);
		}

		public override void CountDown(int value){
			// Damage is sent as a negative amount, so the animator only ever receives signed
			// changes.
			anim.UpdateGauge(-1 * value);
		}

		/// <summary>
		/// Lowers alpha from 1.0 to 0.1 in ten steps 0.02 s apart (about 0.2 s), then sets the
		/// colour fully clear. It must be run with StartCoroutine to have any effect.
		/// </summary>
		public IEnumerator FadeOut() {
			for(int i = 10; i > 0; i--) {
				this.Empty.color = new Color(1f, 1f, 1f, i * 0.1f);
				this.Gauge.color = new Color(1f, 1f, 1f, i * 0.1f);
				this.Icon.color = new Color(1f, 1f, 1f, i * 0.1f);
				yield return new WaitForSeconds(0.02f);
			}
			this.Empty.color = Color.clear;
			this.Gauge.color = Color.clear;
			this.Icon.color = Color.clear;
		}

		public IEnumerator FadeIn() {
			// This mirrors FadeOut, raising alpha from 0.1 to 1.0, then setting plain white so the
			// sprites show untinted.
			for(int i = 1; i <= 10; i++) {
				this.Empty.color = new Color(1f, 1f, 1f, i * 0.1f);
				this.Gauge.color = new Color(1f, 1f, 1f, i * 0.1f);
				this.Icon.color = new Color(1f, 1f, 1f, i * 0.1f);
				yield return new WaitForSeconds(0.02f);
			}
			this.Empty.color = Color.white;
			this.Gauge.color = Color.white;
			this.Icon.color = Color.white;
		}
	}
}
