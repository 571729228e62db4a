/*
 * Shows up to three status icons above the current enemy: buff, debuff and sealed skills. Update
 * checks the assigned Status every frame. When a condition starts, it shows its icon and scales it
 * in from scale 2 to 1. When the condition ends, it scales the icon out. Clear hides everything at
 * once when the enemy leaves.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PuzzleGame
{
	public class EnemyStatusAilment : MonoBehaviour {
		/// <summary>
		/// EnemyStatus assigns this when an enemy spawns and Clear resets it. Update reads it
		/// directly, so changes to the data show up on the next frame.
		/// </summary>
		public EnemyStatusData Status { get; set; }
		
		private Image ImgStatus01;
		private Image ImgStatus02;
		private Image ImgStatus03;
			
		void Awake(){
			this.ImgStatus01 = transform.FindChild("StatusIcon01").GetComponent<Image>();
			this.ImgStatus01.color = Color.clear;
			// Dividing by 0.5 gives a starting scale of 2, so the first ScaleIn shrinks the icon
			// down to its normal size.
			this.ImgStatus01.transform.localScale = Vector3.one / 0.5f;
			
			this.ImgStatus02 = transform.FindChild("StatusIcon02").GetComponent<Image>();
			this.ImgStatus02.color = Color.clear;
			this.ImgStatus02.transform.localScale = Vector3.one / 0.5f;
			
			this.ImgStatus03 = transform.FindChild("StatusIcon03").GetComponent<Image>();
			this.ImgStatus03.color = Color.clear;
			this.ImgStatus03.transform.localScale = Vector3.one / 0.5f;
			
			this.ImgStatus01.gameObject.SetActive(false);
			this.ImgStatus02.gameObject.SetActive(false);
			this.ImgStatus03.gameObject.SetActive(false);
		}
		
		void Update(){
			if (Status == null) {
				this.ImgStatus01.gameObject.SetActive(false);
				this.ImgStatus02.gameObject.SetActive(false);
			}else{
				if(Status.buff != null
				   && Status.buff.Count > 0){
					// The activeSelf check makes the icon set up and scale in only once when the
					// condition starts, not every frame.
					if(!this.ImgStatus01.gameObject.activeSelf){
						this.ImgStatus01.gameObject.SetActive(true);
						this.ImgStatus01.color = Color.white;
						
						// Each icon uses a fixed texture index from the resource manager: 2 for
						// buff, 1 for debuff and 0 for seal.
						this.ImgStatus01.sprite = MonoSingleton<PuzzleResourceManager>.Instance.GetParamsTex(2);
						ScaleIn(ImgStatus01);
					}
				}else{
					if(this.ImgStatus01.gameObject.activeSelf){
						ScaleOut(ImgStatus01);
					}
				}
				
				if(Status.debuff != null
				   && Status.debuff.Count > 0){
					if(!this.ImgStatus02.gameObject.activeSelf){
						this.ImgStatus02.gameObject.SetActive(true);
						this.ImgStatus02.color = Color.white;
						
						this.ImgStatus02.sprite = MonoSingleton<PuzzleResourceManager>.Instance.GetParamsTex(1);
						ScaleIn(ImgStatus02);
					}
				}else{
					if(this.ImgStatus02.gameObject.activeSelf){
						ScaleOut(ImgStatus02);
					}
				}
				
				if(Status.sealedSkillTurn > 0){
					if(!this.ImgStatus03.gameObject.activeSelf){
						this.ImgStatus03.gameObject.SetActive(true);
						this.ImgStatus03.color = Color.white;
						
						this.ImgStatus03.sprite = MonoSingleton<PuzzleResourceManager>.Instance.GetParamsTex(0);
						ScaleIn(ImgStatus03);
					}
				}else{
					if(this.ImgStatus03.gameObject.activeSelf){
						ScaleOut(ImgStatus03);
					}
				}
			}
		}

		private void ScaleIn(Image img){
			// Tweens the local scale to 1 over 0.5 s; the growing-then-shrinking effect depends on
			// the scale 2 set before.
			iTween.ScaleTo (
				img.gameObject,
				iTween.Hash (
					"x",1f,
					"y",1f,
					"z",1f,
					"time",0.5f,
					"islocal",true
					));
		}
		
		/// <summary>
		/// Grows back to the starting scale 2, then hides the icon on completion, so the next
		/// activation scales in again.
		/// </summary>
		private void ScaleOut(Image img){
			iTween.ScaleTo (
				img.gameObject,
				iTween.Hash (
					"x",2f,
					"y",2f,
					"z",2f,
					"time",0.5f,
					"islocal",true,
					"oncompleteparams", img,
					"oncomplete", new System.Action<object>(obj => {
						Image im = obj as Image;
						im.sprite = null;
						im.color = Color.clear;
						im.gameObject.SetActive(false);
					})
					));
		}
		
		public void Clear(){
			// The icons are turned off at once without the scale-out tween. Each icon keeps
			// whatever scale it had when hidden.
			this.Status = null;
			this.ImgStatus01.gameObject.SetActive(false);
			this.ImgStatus02.gameObject.SetActive(false);
			this.ImgStatus03.gameObject.SetActive(false);
		}
	}
}
