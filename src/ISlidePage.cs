/*
 * Contract letting a slide page report whether it is visible.
 */
using UnityEngine;

public interface ISlidePage
{
	bool IsVisible();
}
