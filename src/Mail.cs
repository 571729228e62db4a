using UnityEngine;

/// <summary>
/// メールアプリを開く
/// </summary>
public static class Mail
{
	const string CONTACT = "support@example.com";

	/// <summary>
	/// 宛先と本文（エスケープ済み）を入れて開く
	/// </summary>
	public static void Open(string to, string body)
	{
		Application.OpenURL("mailto:" + to + "?body=" + body);
	}

	/// <summary>
	/// 問い合わせ先を宛先にして開く
	/// </summary>
	public static void OpenContact()
	{
		Application.OpenURL("mailto:" + CONTACT);
	}
}
