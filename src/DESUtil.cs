/*
 * Decrypts Base64 strings that the server encrypts with DES. It uses the fixed 8-byte KEY and IV
 * with the DES defaults of CBC and PKCS7 padding, then reads the plaintext as UTF-8.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// サーバーがDESで暗号化して返すIDの復号
/// </summary>
public static class DESUtil
{
	static readonly byte[] KEY = Encoding.ASCII.GetBytes("k3Hq8PzW");
	static readonly byte[] IV = Encoding.ASCII.GetBytes("m6Yt1RbX");

	/// <summary>
	/// Base64の暗号文を復号する
	/// </summary>
	public static string Decrypt(string text)
	{
		byte[] data = Convert.FromBase64String(text);
		using (DES des = DES.Create())
		{
			return Encoding.UTF8.GetString(des.CreateDecryptor(KEY, IV).TransformFinalBlock(data, 0, data.Length));
		}
	}
}
