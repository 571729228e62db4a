/*
 * Confirmation dialog for a draw, filled from a LotDialogModel. OnCreate looks up the buttons and
 * counter texts and records each counter's text as its format string. OnUpdate takes the title,
 * description and cost line from GetTemple, shows the held-currency counter that matches the draw
 * type, and rebinds Play and Close to the model's positive and negative callbacks.
 */
using UnityEngine.UI;

namespace Lot
{
	public class LotDialog : BaseDialog
	{
		private Button BtnPlay;

		private Button BtnClose;

		private Text HaveCountHapper;

		private Text HaveCountGem;

		private string HaveCountHapperFormat;

		private string HaveCountGemFormat;

		protected override void OnCreate ()
		{
			// These child names must exist under the dialog, or the lookup fails.
			this.BtnPlay = base.transform.FindChild ("BtnPlay").GetComponent<Button> ();
			this.BtnClose = base.transform.FindChild ("BtnClose").GetComponent<Button> ();
			this.HaveCountHapper = base.transform.FindChild ("HaveCountHapper").GetComponent<Text> ();
			this.HaveCountGem = base.transform.FindChild ("HaveCountGem").GetComponent<Text> ();
			// Each text holds its format until the first update fills it, so a reused dialog keeps
			// the format it read first.
			this.HaveCountHapperFormat = this.HaveCountHapperFormat ?? this.HaveCountHapper.text;
			this.HaveCountGemFormat = this.HaveCountGemFormat ?? this.HaveCountGem.text;
		}

		protected override void OnUpdate ()
		{
			// A null or different model type skips the whole update, so the texts and button
			// handlers stay as they were.
			LotDialogModel model = this.Data as LotDialogModel;

			if (model != null) {
				
				var title = base.transform.FindChild ("Title").GetComponent<Text> ();
				var desc = base.transform.FindChild ("Desc").GetComponent<Text> ();
				var count = base.transform.FindChild ("Count").GetComponent<Text> ();

				LotDialog.TextTamplete textTamplate = this.GetTemple (model.lotType, model.description, model.useCount);

				title.text = textTamplate.title;
				desc.text = textTamplate.desc;
				count.text = textTamplate.count;

				// Only the counter for the currency being spent is enabled; a free draw hides
				// both.
				switch (model.lotType) {
				case LotDialogModel.TYPE_LOT.FREE:
					{
						HaveCountGem.enabled = false;
						HaveCountHapper.enabled = false;
						break;
					}
				case LotDialogModel.TYPE_LOT.GEM1:
					{
						// The format receives the label, the count with N0 grouping and the unit;
						// for example, 12345 becomes 12,345 under a culture that groups with
						// commas.
						HaveCountGem.text = string.Format (HaveCountGemFormat, "ほうせき", model.haveCount.ToString ("N0"), "個");
						HaveCountGem.enabled = true;
						HaveCountHapper.enabled = false;
						break;
					}
				case LotDialogModel.TYPE_LOT.GEM10:
					{
						HaveCountGem.text = string.Format (HaveCountGemFormat, "ほうせき", model.haveCount.ToString ("N0"), "個");
						HaveCountGem.enabled = true;
						HaveCountHapper.enabled = false;
						break;
					}
				case LotDialogModel.TYPE_LOT.HAPPAR1:
					{
						HaveCountHapper.text = string.Format (HaveCountHapperFormat, "ハッパー", model.haveCount.ToString ("N0"), "枚");
						HaveCountHapper.enabled = true;
						HaveCountGem.enabled = false;
						break;
					}
				case LotDialogModel.TYPE_LOT.HAPPAR10:
					{
						HaveCountHapper.text = string.Format (HaveCountHapperFormat, "ハッパー", model.haveCount.ToString ("N0"), "枚");
						HaveCountHapper.enabled = true;
						HaveCountGem.enabled = false;
						break;
					}
				}

				// The dialog can be reused, so earlier handlers are removed to keep a previous
				// model's callbacks from firing.
				this.BtnPlay.onClick.RemoveAllListeners ();
				this.BtnPlay.onClick.AddListener (delegate {
					SoundManager.PlaySE (SE.UI_TAP);

					if (TapTimer.CanTap) {
						model.positiveClick.Invoke ();
					}

				});
				this.BtnClose.onClick.RemoveAllListeners ();
				this.BtnClose.onClick.AddListener (delegate {
					SoundManager.PlaySE (SE.UI_TAP);

					if (TapTimer.CanTap) {
						model.negativeClick.Invoke ();
					}
				});
			}
		}

		/// <summary>
		/// Picks the title and cost line for each draw type, passing desc through unchanged; happer
		/// costs are coloured green and gem costs blue. For example, HAPPAR10 with count 3000 gives
		/// the count line "10回：" followed by "3,000枚" in green. FREE falls to the default branch,
		/// which ignores count and shows the once-a-day free text.
		/// </summary>
		private LotDialog.TextTamplete GetTemple (LotDialogModel.TYPE_LOT type, string desc, int count)
		{
			switch (type) {
			case LotDialogModel.TYPE_LOT.HAPPAR1:
				{
					return new LotDialog.TextTamplete {
						title = "1回 ハッパーくじびき",
						desc = desc,
						count = "1回：<color=\"#52A752\">" + count.ToString ("N0") + "枚</color>"
					};
				}
			case LotDialogModel.TYPE_LOT.HAPPAR10:
				{
					return new LotDialog.TextTamplete {
						title = "10回 ハッパーくじびき",
						desc = desc,
						count = "10回：<color=\"#52A752\">" + count.ToString ("N0") + "枚</color>"
					};
				}
			case LotDialogModel.TYPE_LOT.GEM1:
				{
					return new LotDialog.TextTamplete {
						title = "1回 ほうせきくじびき",
						desc = desc,
						count = "1回：<color=\"#0099FD\">" + count.ToString ("N0") + "個</color>"
					};
				}
			case LotDialogModel.TYPE_LOT.GEM10:
				{
					return new LotDialog.TextTamplete {
						title = "10回 ほうせきくじびき",
						desc = desc,
						count = "10回：<color=\"#0099FD\">" + count.ToString ("N0") + "個</color>"
					};
				}
			default:
				{
					return new LotDialog.TextTamplete {
						title = "1回 ハッパーくじびき",
						desc = desc,
						count = "<color=\"#52A752\">1日1回無料！</color>"
					};
				}
			}
		}

		/// <summary>
		/// Holds the three strings that OnUpdate copies into the Title, Desc and Count texts.
		/// </summary>
		private struct TextTamplete
		{
			public string title;
			public string desc;
			public string count;
		}
	}
}
