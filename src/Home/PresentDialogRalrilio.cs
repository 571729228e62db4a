/*
 * Dialog with a button that opens an external page and a close button, each playing the tap sound
 * and acting only when TapTimer allows; Show sets its message.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Home
{
	public class PresentDialogRalrilio : MenuBase
	{
		void Awake ()
		{
			base.Awake ();

			// Show and PresentItem reach the dialog through this static, so the most recently
			// awakened dialog receives every message.
			instance = this;

			var btn = transform.FindChild ("ButtonRalrilioSite").GetComponent<Button> ();
			btn.onClick.AddListener (OnClick);

			btn = transform.FindChild ("ButtonClose").GetComponent<Button> ();
			btn.onClick.AddListener (OnClose);
		}

		void OnClick ()
		{
			SoundManager.PlaySE (SE.UI_TAP);

			if (TapTimer.CanTap) {
				Application.OpenURL ("http://prt.nu/0/spend");
			}
		}

		void OnClose ()
		{
			SoundManager.PlaySE (SE.UI_TAP);

			if (TapTimer.CanTap) {
				Close ();
			}
		}

		public static PresentDialogRalrilio instance;

		[SerializeField]
		Text TxtMsg;

		public void Show(string msg)
		{
			instance.gameObject.SetActive(true);

			instance.TxtMsg.text = msg;
		}

	}
}
