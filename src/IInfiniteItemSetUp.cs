/*
 * Contract for receiving a post-setup notice, then per-item updates carrying an int and a
 * GameObject.
 */
using UnityEngine;

public interface IInfiniteItemSetUp
{
	void OnPostSetupItems();
	void OnUpdateItem(int itemCount, GameObject obj);
}
