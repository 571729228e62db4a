/*
 * Feeds a data list into recycled cells managed by a ScrollRectInfiniteSupport on the same object.
 * Init starts that component's setup, and OnPostSetupItems then subscribes to its item updates and
 * sizes the content for all items. Each update fills the cell at that index from the list, or
 * hides the cell if the index is outside the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class InfiniteScrollController<T> : UIBehaviour, IInfiniteItemSetUp where T : InfiniteItemData {
	protected List<T> list = new List<T>();
	
	public void UpdateDataList(List<T> dataList) {
		list.Clear();
		if(dataList != null) {
			list.AddRange(dataList);
		}
	}

	protected int Max{ get { return list.Count; } }


	// ----- InfiniteItemSetUp -----
	public void Init () {
		ScrollRectInfiniteSupport infiniteSupport = GetComponent<ScrollRectInfiniteSupport>();
		StartCoroutine(infiniteSupport.Init());
	}
	
	public void OnPostSetupItems () {
		ScrollRectInfiniteSupport infiniteSupport = GetComponent<ScrollRectInfiniteSupport>();
		infiniteSupport.onUpdateItem.AddListener(OnUpdateItem);
		GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Elastic;
		
		// コンテンツのサイズを調整
		RectTransform rt = GetComponent<RectTransform>();
		Vector2 v2 = rt.sizeDelta;
		// Each item takes ItemScale in height, e.g. 100 per item times 25 items gives 2500.
		v2.y = infiniteSupport.ItemScale * Max;
		rt.sizeDelta = v2;
	}
	
	public void OnUpdateItem (int itemCount, GameObject obj) {
		UpdateItem(itemCount, obj);
	}


	protected virtual void UpdateItem (int itemCount, GameObject obj) {
		if(itemCount < 0 || itemCount >= Max) {
			obj.SetActive(false);
			return;
		}

		obj.SetActive(true);
		var item = obj.GetComponent<InfiniteItem<T>>();
		item.UpdateItem(list[itemCount]);
	}
}
