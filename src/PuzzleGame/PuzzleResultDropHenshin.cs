/*
 * Result-screen slot for one dropped henshin. SetUp must run first: it gets the Animator, clears
 * the images, loads the shared star and frame sprite sheets once, and fills the icon from master
 * data for the given DropItem. StartAnimation plays "Open"; StopAnimation destroys the Wait image,
 * disables the Animator and raises callback. ShowIcon fades the slot, icon and frame from 0.7 to
 * 0.5 grey, then shows the New, SkillUp or Exchange badge. A long press on the icon opens the
 * detail screen only while CanLongPress is set.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PuzzleGame
{
	/**
	 * Result画面の変身ドロップ表示
	*/
	public class PuzzleResultDropHenshin : MonoBehaviour
	{
		private DataUserchange_Response userHenshinData;
		private DataChange_Response henshinData;
		private Animator anim;

		[SerializeField] private Image Slot;
		[SerializeField] private Image Icon;
		[SerializeField] private Image Frame;
		[SerializeField] private Image Wait;
		[SerializeField] private Image SkillUp;
		[SerializeField] private Image New;
		[SerializeField] private Image Exchange;

		/// <summary>
		/// Static, so each sheet is loaded once and shared by every instance.
		/// </summary>
		private static Sprite[] SpriteStarArray = null;
		private static Sprite[] SpriteFrameArray = null;

		[SerializeField] private ChangeDetailScreen Detail;

		public DataUserchange_Response UserHenshinData {
			get { 
				return userHenshinData;
			}
		}

		public DataChange_Response HenshinData {
			get {
				return henshinData;
			}
		}

		public bool IsNewCharacter
		{
			get;
			set;
		}

		public string NextLv
		{
			get;
			set;
		}

		public int Happer
		{
			get;
			set;
		}

		public bool CanLongPress
		{
			get;
			set;
		}

		public void StartAnimation()
		{
			anim.speed = 0f;
			anim.enabled = true;
			anim.speed = 1f;
			anim.Play ("Open", 0, 0f);
		}

		public void StopAnimation()
		{
			Destroy (Wait.gameObject);
			anim.speed = 0f;
			anim.enabled = false;
			callback.Invoke ();
		}

		public void ShowIcon()
		{
			if (anim.enabled) {
				anim.Stop ();
				anim.enabled = false;
			}

			iTween.ValueTo (Slot.gameObject, iTween.Hash (
				"from", 0.7f, "to", 0.5f, "time", 1f,
				"onupdate", new Action<object>((object obj) => {
					float val = float.Parse(obj.ToString());
					Slot.color = new Color(val, val, val, 1f);
				})
			));
			iTween.ValueTo (Icon.gameObject, iTween.Hash (
				"from", 0.7f, "to", 0.5f, "time", 1f,
				"onupdate", new Action<object>((object obj) => {
					float val = float.Parse(obj.ToString());
					Icon.color = new Color(val, val, val, 1f);
				})
			));
			iTween.ValueTo (Frame.gameObject, iTween.Hash (
				"from", 0.7f, "to", 0.5f, "time", 1f,
				"onupdate", new Action<object>((object obj) => {
					float val = float.Parse(obj.ToString());
					Frame.color = new Color(val, val, val, 1f);
				}),
				"oncomplete", new Action<object>((object obj) => {
					if(IsNewCharacter) {
						New.enabled = true;
					}else{
						SkillUp.enabled = true ;
					}
					if(Happer > 0){
						New.enabled = false;
						SkillUp.enabled = false ;
						Exchange.enabled = true ;
					}
				})
			));
		}

		public void SetUp(DropItem drop)
		{
			anim = GetComponent<Animator>();
			anim.speed = 0;

			// With fully transparent colours, the images stay hidden until an animation or
			// ShowIcon sets their colour.
			Slot.color = Color.clear;
			Icon.color = Color.clear;
			Frame.color = Color.clear;
			SkillUp.enabled = false;
			New.enabled = false;
			Exchange.enabled = false;

			LongPress btn = Icon.GetComponent<LongPress>();
			// Each SetUp call adds one more listener to the icon's long press.
			btn.onLongPress.AddListener (() => {
				OnLongClick();
			});

			if(SpriteStarArray == null){
				SpriteStarArray = Resources.LoadAll<Sprite>("Puzzle/Tps/result_list_bg");
			}

			if(SpriteFrameArray == null){
				SpriteFrameArray = Resources.LoadAll<Sprite>("Puzzle/Tps/icon_frames");
			}

			henshinData = HenshinMaster.GetChangeData (drop.henshinId);
			userHenshinData = HenshinMaster.GetUserChangeData (drop.userHenshinId);
            IsNewCharacter = drop.isNew;

            Icon.sprite = DLImage.GetSprite(henshinData.thumbnail_path, 512, 512);
			// Rarity 3 gives index 2; rarity 1 gives index 0, and anything above 6 is capped at
			// index 5.
			int star = Mathf.Min(5, henshinData.rarity - 1);
			Slot.sprite = SpriteStarArray[star];
			// element_id is used directly as the index into the frame sheet.
			Frame.sprite = SpriteFrameArray [henshinData.element_id];

			NextLv = drop.skillLv;
			Happer = drop.happer;
		}

		public class Callback : UnityEvent{};
		public Callback callback = new Callback ();

		[Serializable]
		public class DetailStart : UnityEvent{};
		public DetailStart detailStartAction = new DetailStart ();
		[Serializable]
		public class DetailEnd : UnityEvent{};
		public DetailEnd detailEndAction = new DetailEnd ();

		private void OnLongClick()
		{
		    if (CanLongPress)
		    {
		        Detail.Show(henshinData.id, () => detailStartAction.Invoke(), () => detailEndAction.Invoke());
		    }
		}
	}
}
