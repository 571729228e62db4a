using System.Collections.Generic;
using DialogCreator;

namespace Menu{
	public class InfoDialogModel : BaseDialogModel {
		public List<InfoDialogItem.Data> itemDataList;

		#region static
		/// <summary>
		/// Model with an empty list; close clears blur and dismisses.
		/// </summary>
		public static InfoDialogModel NormalModel() {
			var model = new InfoDialogModel();

			model.negativeClick.AddListener( () => {
				ComUtil.SetBlur(false);
				DialogController.Instance.Dismiss();
			});
			model.itemDataList = new List<InfoDialogItem.Data>();
			
			return model;
		}
		#endregion
	}

}
