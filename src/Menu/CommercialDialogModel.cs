/*
 * Builds a dialog model whose positive button turns the blur off and then dismisses the current
 * dialog through DialogController.
 */
using UnityEngine;
using DialogCreator;

namespace Menu{
	public class CommercialDialogModel : BaseDialogModel {
		public static CommercialDialogModel Create() {
			var model = new CommercialDialogModel();

			model.positiveClick.AddListener( () => {
				ComUtil.SetBlur(false);
				DialogController.Instance.Dismiss();
			});
			return model;
		}
	}

}
