/*
 * Shows one character's skill-level change and an OK button on the result screen. SetUp fills the
 * icon, frame and texts from a SkillUpModel; BtnActive then arms the button with a callback for
 * the player's confirmation.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PuzzleGame
{
	public class ResultSkillUp : MonoBehaviour
	{
		[SerializeField]
		private Image Icon;

		[SerializeField]
		private Image Frame;

		[SerializeField]
		private Text RalrilioName;

		[SerializeField]
		private Text TxtSkillRank;

		[SerializeField]
		private Text TxtSkillLvBefore;

		[SerializeField]
		private Text TxtSkillLvAfter;

		[SerializeField]
		private Button BtnOk;

		private static Sprite[] SpriteFrameArray = null;

		#region API
		/// <summary>
		/// for view.
		/// </summary>
		public struct SkillUpModel
		{
			public string fileName;

			public string ralrilioName;

			public string ralrilioRank;

			public int ralrilioAttr;

			public string skillLvBefore;

			public string skillLvAfter;
		}

		public void SetUp(SkillUpModel model)
		{
			if(SpriteFrameArray == null)
			{
				// Loaded once and kept in a static array that every instance shares.
				SpriteFrameArray = Resources.LoadAll<Sprite>("Puzzle/Tps/icon_frames");
			}

			this.Icon.sprite = DLImage.GetSprite(model.fileName, 512, 512);
			// ralrilioAttr is used directly as an index, so it must lie in 0 to length-1 of the
			// loaded frames, or this throws.
			this.Frame.sprite = SpriteFrameArray[model.ralrilioAttr];
			this.RalrilioName.text = model.ralrilioName;
			this.TxtSkillRank.text = model.ralrilioRank;
			this.TxtSkillLvBefore.text = model.skillLvBefore;
			this.TxtSkillLvAfter.text = model.skillLvAfter;
		}
		/// <summary>
		/// ok押したら動く用。
		/// </summary>
		/// <param name="callback"></param>
		public void BtnActive(System.Action callback)
		{
			this.BtnOk.gameObject.SetActive(true);
			// Clears earlier listeners so each activation runs only the newest callback.
			this.BtnOk.onClick.RemoveAllListeners();
			this.BtnOk.onClick.AddListener(() =>
				{
					// The tap sound plays on every press, but the callback runs and the button
					// hides only when TapTimer.CanTap allows it.
					SoundManager.PlaySE(SE.UI_TAP);
					if (TapTimer.CanTap)
					{
						callback();
						this.BtnOk.gameObject.SetActive(false);
					}
				});
		}
		#endregion
	}
}
