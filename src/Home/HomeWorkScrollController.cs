/*
 * Binds each pooled scroll row to a HomeWorkItemData entry, hiding any row whose index falls
 * outside zero to Max minus one.
 */
using UnityEngine;

namespace Home
{
	[RequireComponent(typeof(ScrollRectInfiniteSupport))]
	public class HomeWorkScrollController : InfiniteScrollController<HomeWorkItemData>
	{

		protected override void UpdateItem (int itemCount, GameObject obj)
		{
			if (itemCount < 0 || itemCount >= Max) {
				obj.SetActive (false);
			} else {
				obj.SetActive (true);
				var item = obj.GetComponent<HomeWorkItem> ();
				item.UpdateItem (list [itemCount]);
			}
		}

	}
}
