/*
 * Drives the recycled stage rows for StageList. For every row index the scroller asks about,
 * UpdateItem hides rows outside the data range, or binds the row's StageItem to list[itemCount]
 * and forwards that row's click through this controller's single click event.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Event
{
    /// <summary>
    /// ステージリストコントローラー
    /// </summary>
    [RequireComponent(typeof(ScrollRectInfiniteSupport))]
    public class StageScrollController : InfiniteScrollController<StageData>
    {
        [Serializable]
        public class OnClick : UnityEvent<DataQuest_Response_Quests>
        {
        }

        public OnClick click = new OnClick();

        /// <summary>
        /// 作成したアイテムをデータが格納される前に表示したくない場合は falseにする
        /// </summary>
        protected override void UpdateItem(int itemCount, GameObject obj)
        {
            // Valid indexes are 0 through Max - 1. For example, with Max 4, index 4 or -1 hides
            // the pooled object.
            if (itemCount < 0 || itemCount >= Max)
            {
                obj.SetActive(false);
                return;
            }
            obj.SetActive(true);

            StageItem item = obj.GetComponent<StageItem>();
            // Rows are reused for different indexes, so old listeners are removed first. Without
            // this, one tap would fire click once for every time the row had been bound.
            item.click.RemoveAllListeners();
            item.click.AddListener(click.Invoke);
            item.UpdateItem(list[itemCount]);
        }
    }
}
