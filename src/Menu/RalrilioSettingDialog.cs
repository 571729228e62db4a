/*
 * Dialog with two panels, Regist and Cancel, whose controls are found once in OnCreate. OnUpdate
 * picks a panel by whether the model holds a ralrilioId, deactivates the other one and fills the
 * chosen one with the rank and point total. Both panels report through settingClick: the register
 * form passes the typed ID and the cancel form passes the stored one. Each close button calls
 * negativeClick.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Linq;

namespace Menu
{
	public class RalrilioSettingDialog : BaseDialog 
	{
		private InputField InputRalrilioId;
		private Text RalrilioClass4Regist;
		private Text RalrilioPoint4Regist;
		private Button BtnRegist;
		private Button BtnClose4Regist;

		private Text RalrilioId;
		private Text RalrilioClass4Cancel;
		private Text RalrilioPoint4Cancel;
		private Button BtnCancel;
		private Button BtnClose4Cancel;

		protected override void OnCreate()
		{

			var regist = transform.FindChild("Regist");
			InputRalrilioId = regist.FindChild("InputPotaID").GetComponent<InputField>();
			RalrilioClass4Regist = regist.FindChild("Class").FindChild("TextClass").GetComponent<Text>();
			RalrilioPoint4Regist = regist.FindChild("Point").FindChild("TextPoint").GetComponent<Text>();
			BtnRegist = regist.FindChild("BtnRegist").GetComponent<Button>();
			BtnClose4Regist = regist.FindChild("BtnClose").GetComponent<Button>();

			var cancel = transform.FindChild("Cancel");
			RalrilioId = cancel.FindChild("RalrilioID").FindChild("TextId").GetComponent<Text>();
			RalrilioClass4Cancel = cancel.FindChild("Class").FindChild("TextClass").GetComponent<Text>();
			RalrilioPoint4Cancel = cancel.FindChild("Point").FindChild("TextPoint").GetComponent<Text>();
			BtnCancel = cancel.FindChild("BtnCancel").GetComponent<Button>();
			BtnClose4Cancel = cancel.FindChild("BtnClose").GetComponent<Button>();
		}
		/// <summary>
		/// An empty or null ralrilioId shows the register form; otherwise the cancel form is shown.
		/// Each hides the other panel.
		/// </summary>
		protected override void OnUpdate()
		{
			var model = Data as RalrilioSettingDialogModel;
			if (model != null)
			{

				if (string.IsNullOrEmpty(model.ralrilioId))
				{
					UpdateRegistForm(model);
				}
				else
				{
					UpdateCancelForm(model);
				}
			}
		}

		private void UpdateRegistForm(RalrilioSettingDialogModel model)
		{
			//CancelのObjectを停止
			var ob_cancel = transform.FindChild("Cancel").gameObject;
			ob_cancel.SetActive(false);

			//ポンタランクと利用金額を表示
			RalrilioClass4Regist.text = model.ralrilioRank;
			// N0 formats with group separators and no decimals, for example 12345 as 12,345 under
			// a culture that uses commas.
			RalrilioPoint4Regist.text = model.ralrilioPoint.ToString("N0");

			//Callback
			BtnRegist.onClick.AddListener(() =>
			{
				SoundManager.PlaySE(SE.UI_TAP);
				if (TapTimer.CanTap)
				{
					// The typed ID is read when the button is tapped.
					model.settingClick.Invoke(InputRalrilioId.text);
				}
			});
			BtnClose4Regist.onClick.AddListener(() =>
			{
				SoundManager.PlaySE(SE.UI_TAP);
				if (TapTimer.CanTap)
				{
					model.negativeClick.Invoke();
				}
			});
		}

		private void UpdateCancelForm(RalrilioSettingDialogModel model)
		{
			//RegistのObjectを停止
			var ob_regist = transform.FindChild("Regist").gameObject;
			ob_regist.SetActive(false);

			var ralrilioIdSb = new StringBuilder();

			//４文字ごとにスペースを入れる
			foreach (var model_data in model.ralrilioId.Select((str, index) => new { str, index }))
			{
				// Index 0 also gets a space, so the text starts with one: 12345678 becomes " 1234
				// 5678".
				if (model_data.index % 4 == 0) ralrilioIdSb.Append(" ");

				ralrilioIdSb.Append(model_data.str);
			}

			//表示
			RalrilioId.text = ralrilioIdSb.ToString();

			//ポンタランクと利用金額を表示
			RalrilioClass4Cancel.text = model.ralrilioRank;
			RalrilioPoint4Cancel.text = model.ralrilioPoint.ToString("N0");

			//Callback
			BtnCancel.onClick.AddListener(() =>
			{
				SoundManager.PlaySE(SE.UI_TAP);
				if (TapTimer.CanTap)
				{
					// The stored ID, not a typed one, goes to settingClick here.
					model.settingClick.Invoke(model.ralrilioId);
				}
			});
			BtnClose4Cancel.onClick.AddListener(() =>
			{
				SoundManager.PlaySE(SE.UI_TAP);
				if (TapTimer.CanTap)
				{
					model.negativeClick.Invoke();
				}
			});
		}
	}
}
