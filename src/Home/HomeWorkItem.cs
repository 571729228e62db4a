/*
 * Defines a list row and the mission data it shows. HomeWorkItemData holds one mission's fields
 * and two events. It is built from an in-progress response or from a cleared one; a cleared one
 * gets its count filled and is marked complete. HomeWorkItem renders its data and, depending on
 * whether the count has reached its target, points its own click and its button at the receive
 * event or the detail event, passing itself.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Home
{
	[RequireComponent(typeof(Button))]
	public class HomeWorkItem : InfiniteItem<HomeWorkItemData>
	{
		private Button BtnSelf;

		[SerializeField]
		private Text Title;

		[SerializeField]
		private Text Reward;

		[SerializeField]
		private Text LimitTime;

		[SerializeField]
		private Text Counter;

		[SerializeField]
		private Button BtnReceive;

		[SerializeField]
		private Image CompleteMark;
		[SerializeField]
		private Sprite[] BtnImages = new Sprite[2];

		public HomeWorkItemData ItemData
		{
			get{ return this.Data; }
		}

		protected override void Awake()
		{
			// The Button is guaranteed by RequireComponent.
			BtnSelf = GetComponent<Button>();
		}

		protected override void UpdateUI ()
		{
			NotifyUpdate ();
		}

		public void NotifyUpdate()
		{
			// Titles longer than 16 characters are cut to 16 plus "..."; a 20-character title
			// shows its first 16 characters and three dots.
			if (Data.Title.Length > 16) {
				this.Title.text = Data.Title.Substring (0, 16) + "...";
			} else {
				this.Title.text = Data.Title;
			}
			this.Reward.text = "報酬:" + Data.Reward;
			this.LimitTime.text = "期限:" + Data.LimitTime;
			this.Counter.text = Data.CountNow + "/" + Data.CountMax;
			this.CompleteMark.enabled = Data.IsComplete;

			// UpdateUI can run again on the same row, so old listeners are removed before new ones
			// are added.
			BtnSelf.onClick.RemoveAllListeners ();
			BtnReceive.onClick.RemoveAllListeners ();

			if (Data.IsReceivable) 
			{
				// BtnImages[0] is the receive look and [1] the detail look; receivable rows also
				// hide the limit text.
				BtnReceive.image.sprite = BtnImages[0];
				BtnReceive.onClick.AddListener (OnReceive);
				BtnSelf.onClick.AddListener (OnReceive);
				this.LimitTime.text = string.Empty;
			} 
			else 
			{
				BtnReceive.image.sprite = BtnImages[1];
				BtnReceive.onClick.AddListener (OnDetail);
				BtnSelf.onClick.AddListener (OnDetail);
			}
		}

		private void OnDetail()
		{
			SoundManager.PlaySE (SE.UI_TAP);

			if (TapTimer.CanTap) 
				Data.onDetail.Invoke (this);
		}

		private void OnReceive()
		{
			SoundManager.PlaySE (SE.UI_TAP);

			if (TapTimer.CanTap) 
				Data.onRecieve.Invoke (this);
		}
	}

	public class HomeWorkItemData : InfiniteItemData
	{
		public int			 ID{get;set;}
		public string 		 Title{ get; set; }
		public string		 Reward{ get; set; }
		public string		 LimitTime{ get; set; }

		public int 			CountMax{get; set;}
		public int 			CountNow{get; set;}

		public string URL{get;set;}

		public bool IsReceivable
		{
			// True once the count reaches the target, e.g. 3/3 or 4/3 but not 2/3; cleared entries
			// set both counts equal, so they always qualify.
			get{ return CountNow >= CountMax; }
		}

		public bool IsComplete{ get; set;}

		public OnClickDetail			onDetail = new OnClickDetail ();
		public OnClickReceive			onRecieve = new OnClickReceive ();

		public class OnClickDetail : UnityEvent<HomeWorkItem> { }
		public class OnClickReceive : UnityEvent<HomeWorkItem> { }

		public static HomeWorkItemData Create(DataMission.DataMission_Response_Rogress data)
		{
			// Instances are created through ScriptableObject.CreateInstance rather than a
			// constructor.
			HomeWorkItemData itemData = ScriptableObject.CreateInstance<HomeWorkItemData>();

			itemData.ID = data.id;
			itemData.Title = data.detail;
			itemData.Reward = data.reward;
			itemData.LimitTime = data.end_at;

			itemData.CountMax = data.clear_count;
			itemData.CountNow = data.count;

			itemData.URL = data.url;
			return itemData;
		}

		/// <summary>
		/// Cleared missions set no limit time or URL, so both stay null and the detail dialog hides
		/// its link.
		/// </summary>
		public static HomeWorkItemData Create(DataMission.DataMission_Response_Clear data)
		{
			HomeWorkItemData itemData = ScriptableObject.CreateInstance<HomeWorkItemData>();

			itemData.ID = data.id;
			itemData.Title = data.detail;
			itemData.Reward = data.reward;

			itemData.CountMax = data.clear_count;
			itemData.CountNow = data.clear_count;
			itemData.IsComplete = true;

			return itemData;
		}
	}

}
