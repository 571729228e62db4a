/*
 * Name-entry dialog: OK passes the InputField's text to okClick and close calls negativeClick.
 * Neither button is wired without an EditNameDialogModel.
 */
using UnityEngine;
using UnityEngine.UI;
using static Api;

namespace Menu
{
	public class EditNameDialog : BaseDialog 
	{
		private InputField InputName;
		private Button BtnOk;
		private Button BtnClose;

		protected override void OnCreate() {
			InputName = transform.FindChild("NameInput").GetComponent<InputField>();
			BtnOk = transform.FindChild("BtnOk").GetComponent<Button>();
			BtnClose = transform.FindChild("BtnClose").GetComponent<Button>();
		}

		protected override void OnUpdate ()
		{
			var model = Data as EditNameDialogModel;
			if(model == null){
				return;
			}

			BtnOk.onClick.AddListener(() => 
			{ 
				SoundManager.PlaySE(SE.UI_TAP);
				if( TapTimer.CanTap )
                {
					// The text is read when the button is tapped, not when OnUpdate runs.
					model.okClick.Invoke(InputName.text);
                }
			});
			BtnClose.onClick.AddListener(() => 
			{ 
				SoundManager.PlaySE(SE.UI_TAP);
				if( TapTimer.CanTap )
                {
					model.negativeClick.Invoke();
                }
				});
		}
	}
}
