/*
 * Holds the data for the information detail dialog. DebugModel builds one with an empty title and
 * date, and its negative button dismisses the current dialog.
 */
using DialogCreator;

namespace Menu{
	public class InfoDetailDialogModel : BaseDialogModel {
		public string title;
		public string startDate;
		public InfoDetailDialogItem.Data data;

		public static InfoDetailDialogModel DebugModel() {
			var model = new InfoDetailDialogModel();

			model.negativeClick.AddListener( () => {
				DialogController.Instance.Dismiss();
			});

			model.title = string.Empty;
			model.startDate = string.Empty;
			return model;
		}

	}
}
