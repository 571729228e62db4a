/*
 * Shows HP as digit sprites across the child images and animates changes. Child 0 shows the ones
 * digit, and the following children show higher digits. UpdateGauge clamps the new value to 0..Max
 * and counts the display from the old value to the new one over 0.5 s.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
namespace PuzzleGame
{
	public class PlayerHpCounter : MonoBehaviour {
		private Sprite[] SpriteNumArray;
		private Image[] HpImgArray;
		
		public int Max { get; set; }
		public int Now { get; set; }
		
		void Awake() {
			this.SpriteNumArray = Resources.LoadAll<Sprite>("Puzzle/Tps/hp_number");
			int childNum = this.transform.childCount;
			this.HpImgArray = new Image[childNum];
			for(int i = 0; i < childNum; i++) {
				Image img = this.transform.GetChild(i).GetComponent<Image>();
				img.sprite = this.SpriteNumArray[0];
				this.HpImgArray[i] = img;
			}
		}
		
		public void SetUp(int max, int now) {
			this.Max = max;
			this.Now = now;
			this.SetNum(this.Now);
		}
		
		public void UpdateGauge(int num){
			// Stopping any running tween keeps an earlier animation from overwriting the display.
			// The new one starts from the last stored Now, not from the value currently on screen.
			iTween.Stop(this.gameObject);
			
			int from = this.Now;
			this.Now += num;
			this.Now = Mathf.Max(0, this.Now);
			this.Now = Mathf.Min(this.Max, this.Now);
			
			iTween.ValueTo(
				this.gameObject,
				iTween.Hash(
					"from", from,
					"to", this.Now,
					"time", 0.5f,
					"onupdatetarget", this.gameObject,
					"onupdate", "UpdateHandler",
					"oncompletetarget", this.gameObject,
					"oncomplete", "CompleteHandler"
					));
		}
		
		private void UpdateHandler(int num) {
			SetNum(num);
		}
		
		private void CompleteHandler() {
			this.SetNum(this.Now);
		}
		
		private void SetNum(int num) {
			String str = num.ToString();
			
			int length = str.Length;
			// If the number has more digits than there are images, every image shows the sprite
			// used for digit 9.
			if(length > this.HpImgArray.Length) {
				foreach(Image img in this.HpImgArray) {
					img.sprite = this.SpriteNumArray[9];
				}
				return;
			}
			
			int imgIdx = 0;
			// The digits are read from right to left. For example, 345 on four images gives 5, 4,
			// 3 and then 0 padding.
			for(int i = length-1; i >= 0; i--) {
				int n = int.Parse(str[i].ToString());
				
				this.HpImgArray[imgIdx].sprite = this.SpriteNumArray[n];
				
				imgIdx++;
			}
			
			for(int i = imgIdx; i < this.HpImgArray.Length; i++) {
				this.HpImgArray[i].sprite = this.SpriteNumArray[0];
			}
		}
	}
}
