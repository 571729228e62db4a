/*
 * Keeps a small pool of rows cloned from a template under a vertical scroll view's content, and
 * moves them as the content scrolls, so that only the visible range has row objects. Init builds
 * the pool once and lets IInfiniteItemSetUp components add listeners. It then forces a refresh.
 * After that, Update refreshes only when the top row index changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 縦スクロールの Content に付ける。見える分の行だけを作り、スクロールに合わせて使い回す
/// </summary>
public class ScrollRectInfiniteSupport : MonoBehaviour
{
	[Serializable]
	public class UpdateItemEvent : UnityEvent<int, GameObject> { }

	/// <summary>
	/// 行のひな形
	/// </summary>
	[SerializeField]
	RectTransform ItemBase = null;

	/// <summary>
	/// 行を表示し直すときのイベント（データの番号、行オブジェクト）
	/// </summary>
	public UpdateItemEvent onUpdateItem = new UpdateItemEvent();

	/// <summary>
	/// 行の高さ
	/// </summary>
	public int ItemScale { get; private set; }

	List<RectTransform> items = new List<RectTransform>();
	int top;

	/// <summary>
	/// 行を用意して IInfiniteItemSetUp に知らせ、今の位置の行を表示する
	/// </summary>
	public IEnumerator Init()
	{
		// レイアウトが決まってから大きさを測る
		yield return new WaitForEndOfFrame();

		if (items.Count == 0)
		{
			ItemScale = (int)ItemBase.sizeDelta.y;
			ItemBase.gameObject.SetActive(false);
			var view = (RectTransform)GetComponentInParent<ScrollRect>().transform;
			// One extra row covers rows cut off at the edges, e.g. a 500-high view with 100-high
			// rows gives ceil(5)+1 = 6 rows.
			int count = Mathf.CeilToInt(view.rect.height / ItemScale) + 1;
			for (int i = 0; i < count; i++)
			{
				var item = Instantiate(ItemBase, transform, false);
				item.gameObject.SetActive(true);
				items.Add(item);
			}
		}

		// Init を繰り返してもリスナーが重ならないようにする
		onUpdateItem.RemoveAllListeners();
		// Listeners were just cleared, so setup components must add theirs here, before the first
		// refresh.
		foreach (var setUp in GetComponents<IInfiniteItemSetUp>())
			setUp.OnPostSetupItems();

		UpdateItems(true);
	}

	void Update()
	{
		if (items.Count > 0)
			UpdateItems(false);
	}

	/// <summary>
	/// 先頭の行が変わったら、行を新しい位置に並べ直して表示し直す
	/// </summary>
	void UpdateItems(bool force)
	{
		// E.g. a content offset of 250 with 100-high rows gives top row 2; the template height
		// must be nonzero.
		int first = Mathf.FloorToInt(((RectTransform)transform).anchoredPosition.y / ItemScale);
		if (!force && first == top)
			return;
		top = first;
		for (int i = 0; i < items.Count; i++)
		{
			int index = first + i;
			// Also wraps negative indexes: index -1 with 6 rows picks ((-1 % 6) + 6) % 6 = 5.
			var item = items[(index % items.Count + items.Count) % items.Count];
			item.anchoredPosition = new Vector2(item.anchoredPosition.x, -ItemScale * index);
			onUpdateItem.Invoke(index, item.gameObject);
		}
	}
}
