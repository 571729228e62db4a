/*
 * Dialog model carrying ralrilioId, ralrilioRank and ralrilioPoint values, plus a settingClick
 * event with a string argument.
 */
using UnityEngine;
using DialogCreator;

namespace Menu{
	public class RalrilioSettingDialogModel : BaseDialogModel {

		[System.Serializable] public class OnSettingClick : UnityEngine.Events.UnityEvent<string>{}
		public OnSettingClick settingClick = new OnSettingClick();

		public string ralrilioId;
		public string ralrilioRank;
		public int ralrilioPoint = 0;
	}

}
