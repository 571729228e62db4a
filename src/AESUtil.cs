/*
 * Encrypts save data with AES using the fixed KEY and IV and the Aes defaults (CBC, PKCS7
 * padding). The string overloads wrap the byte overloads with UTF-8 and Base64, so
 * Decrypt(Encryipt(s)) gives back s.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 保存データの暗号化 (AES)。鍵とIVが固定なので同じ入力からは同じ暗号文になる
/// </summary>
public static class AESUtil
{
	static readonly byte[] KEY = Encoding.ASCII.GetBytes("r7Kp2xVq9LmT4wZb8NcY3hFd6JsG1aEu");
	static readonly byte[] IV = Encoding.ASCII.GetBytes("Q5vM8tRz2WkP7yXn");

	/// <summary>
	/// 文字列を暗号化してBase64で返す
	/// </summary>
	public static string Encryipt(string text)
	{
		return Convert.ToBase64String(Encryipt(Encoding.UTF8.GetBytes(text)));
	}

	/// <summary>
	/// Base64の暗号文を復号する。空文字は空文字のまま
	/// </summary>
	public static string Decrypt(string text)
	{
		// Empty input short-circuits to an empty string, whereas Encryipt("") yields one padded
		// 16-byte block, which is a 24-character Base64 string. Malformed Base64 throws
		// FormatException.
		return text.Length == 0 ? string.Empty : Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(text)));
	}

	public static byte[] Encryipt(byte[] data)
	{
		using (Aes aes = Aes.Create())
		{
			return aes.CreateEncryptor(KEY, IV).TransformFinalBlock(data, 0, data.Length);
		}
	}

	public static byte[] Decrypt(byte[] data)
	{
		using (Aes aes = Aes.Create())
		{
			return aes.CreateDecryptor(KEY, IV).TransformFinalBlock(data, 0, data.Length);
		}
	}
}
