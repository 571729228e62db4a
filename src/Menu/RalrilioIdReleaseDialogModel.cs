/*
 * Dialog model holding a ralrilioId and a releaseClick event that passes a string to attached
 * listeners.
 */
using UnityEngine;
using DialogCreator;

namespace Menu{
	public class RalrilioIdReleaseDialogModel : BaseDialogModel {
		[System.Serializable] public class OnReleaseClick : UnityEngine.Events.UnityEvent<string>{}
		public OnReleaseClick releaseClick = new OnReleaseClick();

		public string ralrilioId;
	}

}
