/*
 * Detail dialog that sets a title and builds one InfoDetailDialogItem from the model's data in its
 * scroll content, over a blurred background.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Menu
{
	public class InfoDetailDialog : BaseDialog 
	{
		private Text Title;
    	public GameObject ListItem;
		private Button BtnClose;
        private Transform ScrollParent;

		protected override void OnCreate()
		{
			Title = transform.FindChild("InfoTitle").GetComponent<Text>();
            ScrollParent = transform.FindChild("ScrollView").FindChild("Content");
			BtnClose = transform.FindChild("BtnClose").GetComponent<Button>();
		}
		protected override void OnUpdate()
		{
			// Blur is turned on even when Data is not an InfoDetailDialogModel and the method
			// returns early.
			ComUtil.SetBlur(true);

			var model = this.Data as InfoDetailDialogModel;
			if(model == null){
				return;
			}
			Title.text = model.title;
            StartCoroutine(CreateListView(model.data));
			BtnClose.onClick.RemoveAllListeners();
			BtnClose.onClick.AddListener(()=>{ 
				SoundManager.PlaySE(SE.UI_TAP);
				if( TapTimer.CanTap ){
					// Without a negativeClick handler, the close button falls back to dismissing
					// through DialogController.
					if(model.negativeClick != null){
						model.negativeClick.Invoke();	
					}else{
						DialogCreator.DialogController.Instance.Dismiss();
					}
				}
			});
		}

        private IEnumerator CreateListView(InfoDetailDialogItem.Data data)
        {
            // The item is created at end of frame, after OnUpdate has returned. It is parented
            // under Content with unit scale and a zero local position.
            yield return new WaitForEndOfFrame();

            var go = Instantiate(ListItem);
            go.transform.SetParent(ScrollParent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            var item = go.GetComponent<InfoDetailDialogItem>();
            item.SetUp(data);
        }
	}
}
