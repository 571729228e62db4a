/*
 * Fills in one detail entry of a dialog. Awake finds the Banner, ProgressSpinner, Description and
 * Button children, so it must run before SetUp. SetUp then loads the banner image, sets the text
 * and wires the detail button. It hides the banner or the button when the matching URL is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
	public class InfoDetailDialogItem : MonoBehaviour {
		public struct Data{
			public string	imgUrl;
			public string	description;
			public string detailUrl;
			public Data( string imgUrl, string description, string detailUrl ){
				this.imgUrl = imgUrl;
				this.description = description;
				this.detailUrl = detailUrl;
			}
		}

		private Data ItemData;
		private Image Banner;
		private GameObject Progress;
		private Text Descript;
		private Button BtnDetail;
	
		void Awake(){
			Banner = transform.FindChild("Banner").GetComponent<Image>();
			Banner.color = Color.clear;
			Progress = Banner.transform.FindChild("ProgressSpinner").gameObject;

			Descript = transform.FindChild("Description").GetComponent<Text>();

			BtnDetail = transform.FindChild("Button").GetComponent<Button>();
		}

		public void SetUp( Data itemDate ){
			ItemData = itemDate;

			if( string.IsNullOrEmpty(ItemData.imgUrl) ){
				Banner.gameObject.SetActive(false);
			}
			else{
				LoadRawImage loadComponent = Banner.GetComponent<LoadRawImage>();
                // Passes a fallback texture loaded from Resources, along with the spinner object,
                // to LoadRawImage.Load.
                Texture defTexture = Resources.Load<Texture>("Menu/info_img_dummy");
				loadComponent.Load( ItemData.imgUrl, defTexture, Progress );
			}

			Descript.text = ItemData.description;

			if( string.IsNullOrEmpty(ItemData.detailUrl) ){
				BtnDetail.gameObject.SetActive(false);
			}
			else{
				// The lambda reads ItemData when the button is tapped, so it opens the detailUrl
				// from the most recent SetUp.
				BtnDetail.onClick.AddListener(() => {
					SoundManager.PlaySE(SE.UI_TAP);
					Application.OpenURL( ItemData.detailUrl );
				});
			}
		}
	}
}
