/*
 * Yes/No dialog view for StaminaAlertGemBuyDialogModel. OnCreate finds child buttons named BtnNo
 * and BtnYes, and OnUpdate rewires them so taps invoke the model's positive or negative event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DialogCreator;

namespace Event{
	public class StaminaAlertGemBuyDialog : BaseDialog 
	{
	
		private Button BtnNo;
		private Button BtnYes;
		//クリックイベント

		protected override void OnCreate()
		{
			
			BtnNo = transform.FindChild("BtnNo").GetComponent<Button>();
			BtnYes = transform.FindChild("BtnYes").GetComponent<Button>();

		}

		protected override void OnUpdate()
		{
			StaminaAlertGemBuyDialogModel m = Data as StaminaAlertGemBuyDialogModel;
			if (m != null) 
			{
				// Listeners are cleared first so repeated OnUpdate calls don't stack handlers. The
				// tap sound plays even when TapTimer blocks the tap, and if Data is not this model
				// the buttons keep their earlier listeners.
				BtnYes.onClick.RemoveAllListeners();
				BtnYes.onClick.AddListener(() => 
				                           {
					SoundManager.PlaySE(SE.UI_TAP);
					if(TapTimer.CanTap){
						m.positiveClick.Invoke();
					}
				});
				
				BtnNo.onClick.RemoveAllListeners();
				BtnNo.onClick.AddListener(() => 
				                          {
					SoundManager.PlaySE(SE.UI_TAP);
					if(TapTimer.CanTap){
						m.negativeClick.Invoke();
					}
				});

			}

		}
	}
}
