/*
 * One selectable character slot. SetUp stores the record and callback and shows the frame and
 * icon. A pointer click looks up the user-owned entry for that character and reports that entry's
 * id through the callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;

namespace Event {
	public class FavoriteItem : MonoBehaviour, IPointerClickHandler {

		[SerializeField]
		private Button BtnSelf;
		[SerializeField]
		private Image IconFrame;
		[SerializeField]
		private Image Character;
		[SerializeField]
		private Sprite[] FrameImages = new Sprite[5];

		private Action<int?> Act;

		public Sprite GetFrame { get { return IconFrame.sprite; } }
		public Sprite GetIcon { get { return Character.sprite; } }
		public Change.ChangeRecord Data { get; set; }
		private bool IsPointerDown { get; set; }

		public void SetUp(Change.ChangeRecord data, Action<int?> act) {
			Data = data;
			Act = act;

			IconFrame.enabled = true;
			// frameNum indexes FrameImages directly, so it must lie within the array; with the
			// default of five sprites that is 0 to 4.
			IconFrame.sprite = FrameImages[Data.frameNum];
			Character.sprite = DLImage.GetSprite(Data.iconPath, 110, 110);
			BtnSelf.interactable = true;
		}

		public void OnPointerClick(PointerEventData eventData) {
			SoundManager.PlaySE(SE.UI_TAP);
			// First throws if the user owns no entry with this change id. The callback receives
			// the user entry id, not the change id.
			var user = DataManager.mDataUserChange.response.First(uc => uc.change_id == Data.changeID);
			Act(user.id);
		}
	}
}
