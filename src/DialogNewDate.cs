/*
 * Keeps the latest awakened instance so static Show can activate its game object.
 */
using UnityEngine;

public class DialogNewDate : MenuBase
{
	public static DialogNewDate instance;

	// Use this for initialization
	void Awake()
	{
		instance = this;
		base.Awake();
	}

    public static void Show()
	{
		instance.gameObject.SetActive(true);
	}
}
