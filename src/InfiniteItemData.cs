/*
 * Data asset base exposing a read-only visibility flag, false by default.
 */
using UnityEngine;

public class InfiniteItemData : ScriptableObject {
	protected bool isVisible = false;
	public bool IsVisible { get { return isVisible; } }
}
