/*
 * Dialog with a scrolling body and a close button that forwards to the model's positiveClick.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
	public class CommercialDialog : BaseDialog 
	{
		private Button BtnClose;
    	private Scrollbar Scroll;

		protected override void OnCreate()
		{
			BtnClose = transform.FindChild("BtnClose").GetComponent<Button>();
			Scroll = transform.FindChild("Scroll View").FindChild("Scrollbar").GetComponent<Scrollbar>();
			// Starts the scrollbar at value 1 each time the dialog is created.
			Scroll.value = 1f;
		}
		protected override void OnUpdate()
		{
			var model = Data as CommercialDialogModel;
			if(model == null){
				return;
			}
			// Clearing first keeps a single handler however often OnUpdate runs. The tap sound
			// plays even when TapTimer rejects the tap.
			BtnClose.onClick.RemoveAllListeners();
			BtnClose.onClick.AddListener(() => 
			{ 
				SoundManager.PlaySE(SE.UI_TAP);
				if( TapTimer.CanTap ){
					model.positiveClick.Invoke();
				}
			});
		}
	}
}
