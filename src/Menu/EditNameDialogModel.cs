/*
 * Dialog model with an okClick event that passes a string to any listeners the caller attaches.
 */
using UnityEngine;
using DialogCreator;

namespace Menu{
	public class EditNameDialogModel : BaseDialogModel {
		[System.Serializable] public class OnOkClick : UnityEngine.Events.UnityEvent<string>{}
		public OnOkClick okClick = new OnOkClick();
	}

}
