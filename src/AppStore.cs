/*
 * Opens the app's store page through a market: scheme URL.
 */
using UnityEngine;

/// <summary>
/// ストアのアプリページを開く
/// </summary>
public static class AppStore
{
	const string URL = "market://details?id=com.example.puzzle";

	public static void Open()
	{
		Application.OpenURL(URL);
	}
}
