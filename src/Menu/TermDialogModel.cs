/*
 * Builds a dialog model whose positive button dismisses the current dialog and then turns blur
 * back on.
 */
using UnityEngine;
using DialogCreator;

namespace Menu{
	public class TermDialogModel : BaseDialogModel {
		public static TermDialogModel Create() {
			var model = new TermDialogModel();
			
			model.positiveClick.AddListener( () => {
				DialogController.Instance.Dismiss();
				ComUtil.SetBlur(true);
			});
			return model;
		}
	}

}
