/*
 * Binds ChapterData entries to the recycled ChapterItem objects of an infinite scroll list. It
 * forwards every item's click to its own click event with the same chapter, user data and
 * stamina-half arguments.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Event{
	[RequireComponent(typeof(ScrollRectInfiniteSupport))]
	public class ChapterScrollController : InfiniteScrollController <ChapterData> {

		//クリックイベント
		public OnClick click = new OnClick();

		protected override void UpdateItem(int itemCount, GameObject obj)
		{
			// Indices outside 0 to Max-1 hide the recycled object instead of binding data to it.
			if (itemCount < 0 || itemCount >= Max)
			{
				obj.SetActive(false);
			}
			else
			{
				obj.SetActive(true);
				ChapterItem item = obj.GetComponent<ChapterItem>();
				// Objects are reused for different indices, so old listeners are cleared first;
				// otherwise a tap would fire the controller event once per earlier binding.
				item.click.RemoveAllListeners();
				item.click.AddListener(click.Invoke);
				item.UpdateItem(this.list[itemCount]);
			}
		}

		[Serializable]
		public class OnClick : UnityEvent<DataQuest_Response, Dictionary<string, DataUserQuest_Response>, bool> {
		}
	}
}
