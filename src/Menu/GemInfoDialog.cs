/*
 * Shows the user's paid and free gem counts from DataManager over a blurred background, and closes
 * on OK.
 */
using UnityEngine;
using DialogCreator;
using UnityEngine.UI;
using static Api;

namespace Menu
{
	public class GemInfoDialog : BaseDialog 
	{
		private Button BtnOk;
		private Text Payment;
		private Text Free;

		protected override void OnCreate()
		{
			ComUtil.SetBlur(true);
			Payment = transform.FindChild("Gem").FindChild("TextBuy").GetComponent<Text>();
			Free = transform.FindChild("Gem").FindChild("TextFree").GetComponent<Text>();
			BtnOk = transform.FindChild("BtnOk").GetComponent<Button>();
			
		}
		protected override void OnUpdate()
		{
		    // User data is reloaded when missing because the counts below read it directly. The
		    // gem map is indexed by the keys toll and free, and each count gets a counter suffix.
		    if (DataManager.mDataUser == null)
		    {
                DataManager.Reload(API.USER_GET);
            }

		    Payment.text = DataManager.mDataUser.response.gem["toll"] + "個";
		    Free.text = DataManager.mDataUser.response.gem["free"] + "個";

			GemInfoDialogModel model = this.Data as GemInfoDialogModel;
			BtnOk.onClick.RemoveAllListeners();
			BtnOk.onClick.AddListener(()=>{ 
				SoundManager.PlaySE(SE.UI_TAP);
				if( TapTimer.CanTap ){
					// Blur is switched off before closing. With no GemInfoDialogModel, the dialog
					// dismisses itself through DialogController.
					ComUtil.SetBlur(false);
					if(model == null){
						DialogController.Instance.Dismiss();
					}else{
						model.negativeClick.Invoke();
					}
				}
			});
		}
	}
}
