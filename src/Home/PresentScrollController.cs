/*
 * Binds each pooled scroll row's PresentItem to its PresentItemData entry, hiding any row whose
 * index falls outside zero to Max minus one.
 */
using UnityEngine;

namespace Home
{
	[RequireComponent(typeof(ScrollRectInfiniteSupport))]
	public class PresentScrollController : InfiniteScrollController<PresentItemData>
	{

		protected override void UpdateItem (int itemCount, GameObject obj)
		{
			if (itemCount < 0 || itemCount >= Max) {
				obj.SetActive (false);
			} else {
				obj.SetActive (true);
				var item = obj.GetComponent<PresentItem> ();
				item.UpdateItem (list [itemCount]);
			}
		}

	}
}
