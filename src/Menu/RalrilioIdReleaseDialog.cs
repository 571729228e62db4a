/*
 * Confirmation dialog: its release button passes the model's stored ralrilioId to releaseClick,
 * and its close button calls negativeClick.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
	public class RalrilioIdReleaseDialog : BaseDialog 
	{
		private Button BtnOk;
		private Button BtnClose;

		protected override void OnCreate()
		{
			BtnOk = transform.FindChild("BtnRelease").GetComponent<Button>();
			BtnClose = transform.FindChild("BtnClose").GetComponent<Button>();
			
		}
		protected override void OnUpdate()
		{
			var model = Data as RalrilioIdReleaseDialogModel;
			if(model == null){
				return;
			}
			// Handlers are cleared before being added, so repeated OnUpdate calls leave one per
			// button. Nothing is wired without a RalrilioIdReleaseDialogModel.
			BtnOk.onClick.RemoveAllListeners();
			BtnOk.onClick.AddListener(() => 
			{ 
				SoundManager.PlaySE(SE.UI_TAP);
				if( TapTimer.CanTap ){
					model.releaseClick.Invoke(model.ralrilioId);
				}
			});

			BtnClose.onClick.RemoveAllListeners();
			BtnClose.onClick.AddListener(() => 
			{ 
				SoundManager.PlaySE(SE.UI_TAP);
				if( TapTimer.CanTap ){
					model.negativeClick.Invoke();
				}
			});
		}
	}
}
