using UnityEngine;
using DialogCreator;
using BaseDialog;

namespace Menu{
	/// <summary>
	/// Model with no data beyond the base.
	/// </summary>
	public class GemInfoDialogModel : BaseDialogModel {
	}

}
