/*
 * Declares a dialog model type with no members beyond those of BaseDialogModel.
 */
using UnityEngine;
using DialogCreator;

namespace Menu{
	public class GemInfoDialogModel : BaseDialogModel {
	}

}
