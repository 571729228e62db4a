/*
 * Scrolling list dialog. OnUpdate fills the content with one InfoDialogItem per model entry and
 * hooks close to negativeClick. ShowExec and SleepExec play the popup sounds and scale animations
 * and toggle the close button's interactable state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using static Api;

namespace Menu
{
	public class InfoDialog : BaseDialog 
	{
		public GameObject ListItem;
		public Button BtnClose;
        public ScrollRect Scroll;
        private Transform ScrollParent;
        /// <summary>
        /// Normalized vertical scroll position applied once the show animation ends, where 1 is the
        /// top and 0 the bottom.
        /// </summary>
        public float Poz = 1f;

	    protected override IEnumerator ShowExec()
	    {
            SoundManager.PlaySE(SE.UI_POPUP_OPEN);
            BtnClose.interactable = true;
	        yield return StartCoroutine(StartAnimation("ScaleIn"));
            // Layout is rebuilt first so the scroll position applies to the current content size.
            Canvas.ForceUpdateCanvases();
            Scroll.verticalNormalizedPosition = Poz;
	    }

		protected override void OnCreate()
		{
			ScrollParent = transform.FindChild("ScrollView").FindChild("Viewport").FindChild("Content");
		}

		protected override void OnUpdate()
		{
			ComUtil.SetBlur(true);
			var model = this.Data as InfoDialogModel;
			if(model == null){
				return;
			}
            StartCoroutine(CreateListView(model.itemDataList));
			BtnClose.onClick.RemoveAllListeners();
			BtnClose.onClick.AddListener(()=>{ 
				SoundManager.PlaySE(SE.UI_TAP);
				if( TapTimer.CanTap ){
					model.negativeClick.Invoke();
				}
			});
		}

	    protected override IEnumerator SleepExec()
	    {
            SoundManager.PlaySE(SE.UI_POPUP_CLOSE);
            // The close button is disabled during the close animation so it cannot be tapped
            // again.
            BtnClose.interactable = false;
	        yield return StartCoroutine(StartAnimation("ScaleOut"));
	    }

        private IEnumerator CreateListView(List<InfoDialogItem.Data> list)
        {
            // A null list adds nothing. Otherwise items are created at end of frame, and each gets
            // a reference back to this dialog.
            if (list == null) yield break;
            yield return new WaitForEndOfFrame();
            
            list.ForEach(itemData =>
            {
                var go = Instantiate(ListItem);
                go.transform.SetParent(ScrollParent);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                var item = go.GetComponent<InfoDialogItem>();
                item.Dialog = this;
                item.SetUp(itemData);
            });
        }
	}
}
