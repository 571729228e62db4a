/*
 * Builds sprites from images saved under persistentDataPath, found only by the last segment of the
 * given path.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// ダウンロード済みの画像（persistentDataPath にファイル名で保存）からスプライトを作る
/// </summary>
public static class DLImage
{
	public static Sprite GetSprite(string path, int width, int height)
	{
		return GetSprite(path, new Vector2(0.5f, 0.5f), width, height);
	}

	/// <summary>
	/// ファイルが無ければ空のスプライトを返す
	/// </summary>
	public static Sprite GetSprite(string path, Vector2 pivot, int width, int height)
	{
		string name = ComUtil.filename(path);
		Texture2D texture = File.Exists(Application.persistentDataPath + "/" + name)
			? DataManager.LoadImage(name, width, height)
			: new Texture2D(width, height);
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), pivot);
	}
}
