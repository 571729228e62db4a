/*
 * Base list cell: UpdateItem stores the given data, then subclasses redraw in UpdateUI.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class InfiniteItem<T> : UIBehaviour where T : InfiniteItemData {
	protected T Data { get; set; }

	public void UpdateItem (T data) {
		Data = data;
		UpdateUI();
	}

	protected abstract void UpdateUI();
}
