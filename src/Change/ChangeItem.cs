/*
 * One cell in the change list. SetUp binds a ChangeRecord and sets the star background, frame and
 * icon, or the empty look when the record is not owned. Update runs every frame: it counts how
 * long the cell has been pressed and refreshes the equipped or new badge and the favorite mark
 * from DataManager and PlayerPrefs. A short tap on an owned item opens ChangeItemDialog with a
 * blur behind it. Holding an owned item for more than 0.3 s invokes the record's detailAction.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine.EventSystems;

namespace Change
{
	/// <summary>
	/// ChangeItem.
	/// </summary>
	public class ChangeItem : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
	{
		/// <summary>
		/// Indexed by changeStar; index 0 is used for items that are not owned.
		/// </summary>
		[SerializeField]
		private Sprite[] StarImages = new Sprite[7];
		[SerializeField]
		private Sprite[] FrameImages = new Sprite[5];
		/// <summary>
		/// Index 0 is the equipped badge and index 1 is the new badge.
		/// </summary>
		[SerializeField]
		private Sprite[] StatusImages = new Sprite[2];
		[SerializeField]
		private Transform DialogParent;
		[SerializeField]
		private Button BtnSelf;
		[SerializeField]
		private Image IconFrame;
		[SerializeField]
		private Image Icon;
		[SerializeField]
		private Sprite IconNone;
		[SerializeField]
		private Image Status;
		[SerializeField]
		private Image Favorite;

		public Sprite GetFrame {
			get {
				return IconFrame.sprite;
			}
		}

		public Sprite GetIcon {
			get {
				return Icon.sprite;
			}
		}

		public ChangeRecord Data { get; set; }

		private float downTime = 0;

		/// <summary>
		/// 長押し判定フラグ
		/// </summary>
		private bool IsLongClick {
			get {
				return downTime > 0.3f;
			}
		}

		/// <summary>
		/// タップ中フラグ
		/// </summary>
		private bool IsPointerDown { get; set; }

		// Update is called once per frame
		void Update ()
		{
			// downTime grows only while a press that began on an interactable button is held;
			// OnPointerUp resets it.
			if (IsPointerDown)
			{
				// 長押し秒数アップ
				downTime += Time.deltaTime;
			}
			if (IsLongClick) {
				// 一定以上の秒間長押ししたら
				if (TapTimer.CanTap) {
					SoundManager.PlaySE(SE.UI_TAP);
					// Resetting here lets a held press fire again after each further 0.3 s:
					// holding for 1 s triggers at about 0.3, 0.6 and 0.9 s, as long as
					// TapTimer.CanTap stays true.
					downTime = 0;
					if (Data.IsOwn) {
						Data.detailAction.Invoke (Data);
					}
				}
			}

			if (Data != null) {
				bool IsNew = PlayerPrefs.GetInt (Data.changeID.ToString (), 0) == 0;
				// Equipped takes priority over new, so an equipped item that has never been opened
				// still shows StatusImages[0].
				if (IsEquipChange ()) {
					// 装備中
					Status.enabled = true;
					Status.sprite = StatusImages [0];
					Status.SetNativeSize ();
				} else if (IsNew && Data.IsOwn) {
					// new
					Status.enabled = true;
					Status.sprite = StatusImages [1];
					Status.SetNativeSize ();
				} else {
					Status.enabled = false;
				}

				// お気に入り
				if (IsFavorite(Data.changeID)) {
					Favorite.enabled = true;
				} else {
					Favorite.enabled = false;
				}
			}
		}

		/// <summary>
		/// セットアップ.
		/// </summary>
		/// <param name="data">Data.</param>
		public void SetUp(ChangeRecord data)
		{
			Data = data;
			if (Data.IsOwn) {
				BtnSelf.image.sprite = StarImages [Data.changeStar];
				IconFrame.enabled = true;
				IconFrame.sprite = FrameImages [Data.frameNum];
				Icon.sprite = DLImage.GetSprite (Data.iconPath, 110, 110);
				Status.enabled = true;
				BtnSelf.interactable = true;
			} else {
				BtnSelf.image.sprite = StarImages [0];
				IconFrame.enabled = false;
				Icon.sprite = IconNone;
				Status.enabled = false;
			}
		}

		private bool IsEquipChange()
		{
			if (DataManager.mDataUser == null) {
				return false;
			}
			if (DataManager.mDataUser.response == null) {
				return false;
			}
			return DataManager.mDataUser.response.user_change_id == Data.userChangeID;
		}

		private bool IsFavorite(int changeID)
		{
			// お気に入りローカル保存取得
			string favoriteString = PlayerPrefs.GetString("favorite_key", string.Empty);
			if (favoriteString.Equals(string.Empty)) {
				return false;
			}
			// お気に入りリスト取得
			List<int> favoriteList = JsonMapper.ToObject<List<int>>(favoriteString);
			if (favoriteList.Contains(changeID)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// 押したとき
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnPointerClick (PointerEventData eventData)
		{
			SoundManager.PlaySE (SE.UI_TAP);

			// タップ可能でかつ所持してたら
			if (TapTimer.CanTap && Data.IsOwn) {
				// Blur is turned on before the dialog opens and turned off by the callback passed
				// to ShowDialog.
				ComUtil.SetBlur (true);
				// ダイアログ開く
				ChangeItemDialog.ShowDialog (
					DialogParent,
					this,
					() => {
						ComUtil.SetBlur (false);
					}
				);
			}
		}

		/// <summary>
		/// 押し始めたとき
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnPointerDown (PointerEventData eventData)
		{
			if (BtnSelf.IsInteractable ()) {
				IsPointerDown = true;
			}
		}

		/// <summary>
		/// 離したとき
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnPointerUp (PointerEventData eventData)
		{
			IsPointerDown = false;
			downTime = 0;
		}
	}
}
