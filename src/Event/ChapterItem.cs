/*
 * Renders one chapter row of an infinite scroll list from a ChapterData entry and reports taps on
 * it. UpdateUI runs SetTopic, SetClearOrNew and SetEndDate in that order. SetTopic can overwrite
 * the chapter's end_at_text with the next midnight, and SetEndDate then parses that text into a
 * remaining-time label. The stamina-half flag worked out in SetTopic stays on the item and is sent
 * with the chapter and user quest data through the click event.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace Event {
	public class ChapterItem : InfiniteItem <ChapterData> {
		[SerializeField]
		private Button Content;
		[SerializeField]
		private Text Title;
		[SerializeField]
		private Text Topic;
		[SerializeField]
		private Text Day;
		[SerializeField]
		private Image Clear;
		[SerializeField]
		private Image New;

		//クリックイベント
		public OnClick click = new OnClick();

		/// <summary>
		/// Recomputed by SetTopic on every UI update; true only when today's bonus entry has type
		/// 3.
		/// </summary>
		private bool IsStaminaHalf { get; set; }
		private bool IsTouchDown { get; set; }
		private bool IsTouchUp { get; set; }

		protected override void Awake()
		{
			base.Awake ();

			Content.onClick.AddListener (OnContentClick);
		}

		public void OnContentClick()
		{
			if (TapTimer.CanTap)
			{
				SoundManager.PlaySE(SE.UI_TAP);
				DataQuest_Response chapter = Data.Data;
				Dictionary<string, DataUserQuest_Response> userData = Data.UserData;
				
				// The flag passed here is the one left by the last UpdateUI, not recomputed at tap
				// time.
				click.Invoke(chapter, userData,IsStaminaHalf);
			}
		}

		protected override void UpdateUI()
		{
			DateTime nowTime = DateTime.Now;
			
			//データ
			DataQuest_Response chapterData = Data.Data;
			Dictionary<string, DataUserQuest_Response> userData = Data.UserData;

			//クエスト名
			this.Title.text = chapterData.name;

			//トピック
			SetTopic(chapterData, nowTime);
			
			//クリア・New
			SetClearOrNew(userData);

			//終了日時
			SetEndDate(chapterData, nowTime);
		}
		
		private void SetTopic(DataQuest_Response chapterData, DateTime now)
		{
			Topic.text = string.Empty;
			this.IsStaminaHalf = false;

			if (chapterData.bonus_time != null && chapterData.bonus_time.Count > 0) 
			{
				// DayOfWeek gives Sunday as 0, so it is moved to 7: Monday to Saturday stay 1 to 6
				// and Sunday becomes 7.
				int week = (int)now.DayOfWeek;
				if (week == 0)
				{
					week = 7;
				}
				
				var list = chapterData.bonus_time.Where(d => d.day == week).ToList();
				// If several bonus entries share today's day value, only the first one is used.
				DataQuest_Response_Bonus_time todayBonus = list.Count > 0 ? list.First() : null;
				this.IsStaminaHalf = todayBonus != null && todayBonus.type == 3;
				
				Topic.text = todayBonus != null ? todayBonus.description : string.Empty;
				
				//トピックがあれば終了日時を翌日の00:00にする
				if (!string.IsNullOrEmpty(Topic.text))
				{
					// This writes into the chapter data object itself, so the changed end text
					// outlives this call. Month and day are not zero-padded, which the "yyyy/M/d
					// HH:mm" format in SetEndDate accepts.
					DateTime tomorrow = now.AddDays(1);
					chapterData.end_at_text = tomorrow.Year
						+ "/" + tomorrow.Month
						+ "/" + tomorrow.Day
						+ " 00:00";
				}
			}
		}
		
		private void SetClearOrNew(Dictionary<string, DataUserQuest_Response> userData)
		{
			// Counts user quest entries that have a non-empty score_name. Clear shows only when
			// every entry has one. An empty dictionary gives 0 == 0, so it also shows Clear and
			// never reaches the First call below.
			var target = userData.Where(data => data.Value.score_name.Length > 0);
			if (target == null)
			{
				this.Clear.enabled = false;
				this.New.enabled = false;
			}
			else
			{
				this.Clear.enabled = false;
				this.New.enabled = false;
				
				int size = target.Count();
				bool isClear = size == userData.Count;
				if (isClear)
				{
					this.Clear.enabled = true;
				}
				else
				{
					// Only the dictionary's first entry is checked for is_new when not every entry
					// is cleared.
					this.New.enabled |= userData.First().Value.is_new > 0;
				}
			}
		}

		private void SetEndDate(DataQuest_Response chapterData, DateTime now)
		{
			this.Day.text = string.Empty;
			// HH is the 24-hour clock and hh the 12-hour one; M/d also accept one-digit month and
			// day.
			string[] formats = new []
			{
				"yyyy/MM/dd HH:mm",
				"yyyy/MM/dd hh:mm",
				"yyyy/M/d HH:mm",
				"yyyy/M/d hh:mm"
			};
			
			if( false == string.IsNullOrEmpty( chapterData.end_at_text ) )
			{
				
				DateTime end;
				// A null format provider means the current culture; text that fits none of the
				// formats leaves Day empty.
				if (DateTime.TryParseExact(chapterData.end_at_text, formats, null, System.Globalization.DateTimeStyles.None, out end))
				{
					TimeSpan diff = end - now;
					
					// The largest non-zero unit wins. For example, 1 day 5 h left gives "あと1日", 3
					// h 20 m gives "あと3時間" and 45 m gives "あと45分". Under a minute left, or a time
					// already past, leaves the label empty.
					if (diff.Days > 0)
					{
						this.Day.text = "あと" + diff.Days + "日";
					}
					else if (diff.Hours > 0)
					{
						this.Day.text = "あと" + diff.Hours + "時間";
					}
					else if (diff.Minutes > 0)
					{
						this.Day.text = "あと" + diff.Minutes + "分";
					}
				}
			}
		}

		/// <summary>
		/// Carries the chapter, its user quest dictionary and the stamina-half flag.
		/// </summary>
		[Serializable]
		public class OnClick : UnityEvent<DataQuest_Response, Dictionary<string, DataUserQuest_Response>, bool> {
		}
	}
}
