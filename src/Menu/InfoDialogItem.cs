/*
 * Represents one row of the information list. Awake caches the child components, hooks up the row
 * button, and loads the category sprites once into a static array that all rows share. SetUp fills
 * in the title, label and start date. A tap requests the detail from the server and disables the
 * list dialog's close button until the reply arrives. On success it opens a detail modal; on
 * failure it opens an empty one. Dialog must be set before any tap.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Menu {
	public class InfoDialogItem : MonoBehaviour {
		public struct Data{
			public int	id;
			public string	title;
			public int	category;
			public string	startDate;
			public Data( int id, string title, int category, string startDate ){
				this.id = id;
				this.title = title;
				this.category = category;
				this.startDate = startDate;
			}
		}

		public InfoDialog Dialog { get; set; }

		private Data ItemData;
		private Button BtnInfo;
		private Text Title;
		private Image Category;
		private static Sprite[] CategorySprits = null;
		private Text StartDate;

		void Awake(){
			BtnInfo = GetComponent<Button>();
			BtnInfo.onClick.AddListener(ShowDetailDialog);
			Title = transform.FindChild("Title").GetComponent<Text>();
			Category = transform.FindChild("Category").GetComponent<Image>();
			StartDate = transform.FindChild("StartDate").GetComponent<Text>();

            if ( CategorySprits == null ) {
				CategorySprits = Resources.LoadAll<Sprite>("Menu/Tps/il_label");
			}
		}

		public void SetUp( Data itemDate ){
			ItemData = itemDate;
			Title.text = ItemData.title;

			// Category is 1-based, so category 1 maps to sprite 0. A category of 0, a negative
			// value or a value past the sprite count leaves no sprite, and the label is made
			// transparent.
			int labelIndex = ItemData.category - 1;
			Category.sprite = ( labelIndex >= 0 && CategorySprits.Length > labelIndex ) ? CategorySprits[ labelIndex ] : null;
			if( Category.sprite == null) {
				Category.color = Color.clear;
			}
			StartDate.text = ItemData.startDate;
		}

		private void ShowDetailDialog() {
            SoundManager.PlaySE(SE.UI_TAP);
			// When TapTimer.CanTap is false, the tap sound still plays but no request is sent.
			if (TapTimer.CanTap) {
				Dialog.BtnClose.interactable = false;
				WebConnect web = WebConnect.Create (Api.API.INFOM_GET_DETAIL, WebConnect.Type.GET);
                web.success.AddListener(OnInfoSuccess);
                web.error.AddListener(OnInfoError);
                web.RequestOption(ItemData.id, string.Empty);
			}
		}

        private void OnInfoSuccess( string key, object data ) {
			Dialog.BtnClose.interactable = true;
        	// Keeps the largest id seen. For example, if 5 is stored, item 7 writes 7, while item
        	// 3 leaves 5 in place.
        	int latestId = PlayerPrefs.GetInt("LATEST_INFO_ID", 0);
			if( latestId < ItemData.id ) {
				PlayerPrefs.SetInt("LATEST_INFO_ID", ItemData.id);
				PlayerPrefs.Save();
			}
			DataInfoDetail_Response Data = DataManager.mDataInfoDetail.response;

			var dialogModel = new InfoDetailDialogModel();
			dialogModel.title = Data.title;
			dialogModel.startDate = Data.start_at;
			dialogModel.data.imgUrl = Data.image_path;
			dialogModel.data.description = Data.message;
			dialogModel.data.detailUrl = ( Data.link_flag > 0 )? Data.url: string.Empty;

			dialogModel.negativeClick.AddListener( () => {
				DialogCreator.DialogController.Instance.Dismiss();
			});

			// Saves the list's scroll position on the InfoDialog before the detail modal opens on
			// top of it.
			Dialog.Poz = Dialog.Scroll.verticalNormalizedPosition;
			Transform parentTransform = GameObject.Find("CanvasBaseFront").transform;
			DialogCreator.DialogController.Instance.ShowModal<InfoDetailDialogModel>( 1, parentTransform, dialogModel );
		}

        private void OnInfoError( string key, WebConnect web ) {
			Dialog.BtnClose.interactable = true;
			Transform parentTransform = GameObject.Find("CanvasBaseFront").transform;
			DialogCreator.DialogController.Instance.ShowModal<InfoDetailDialogModel>( 1, parentTransform, InfoDetailDialogModel.DebugModel() );
		}
	}
}
