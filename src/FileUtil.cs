/*
 * Static helpers that save and load files in a folder as raw bytes, UTF-8 text or a texture, and
 * delete them. Paths are joined as folder + "/" + name. Each Load method returns null when the
 * file is missing. The private constructor stops instances from being made.
 */
using System.IO;
using System.Text;
using UnityEngine;

public sealed class FileUtil
{
	private FileUtil()
	{
	}

	public static void Save(string filePath, string fileName, string data)
	{
		var bytes = UTF8Encoding.UTF8.GetBytes(data);
		SaveBytes(filePath, fileName, bytes);
	}

	public static void SaveBytes(string filePath, string fileName, byte[] data)
	{
		//フォルダ作成
		DirectoryInfo directory = new DirectoryInfo(filePath);

		if(!directory.Exists){
			// Create also makes any missing parent folders, so a nested save path works on first
			// use.
			directory.Create();
		}
        //ファイル書き込み
		var path = filePath+"/"+fileName;
        // An existing file with the same name is overwritten.
        File.WriteAllBytes(path, data);
	}

	public static byte[] LoadBytes(string filePath, string fileName)
	{
		var path = filePath+"/"+fileName;
		if (!File.Exists (path)) {
			return null;
		}

		return File.ReadAllBytes (path);
	}

	public static string Load(string filePath, string fileName)
	{
		var bytes = LoadBytes (filePath, fileName);
		if (bytes == null) {
			return null;
		}

		return UTF8Encoding.UTF8.GetString (bytes);
	}

	public static Texture2D Load(string filePath, string fileName, int width, int height)
	{
		var bytes = LoadBytes (filePath, fileName);
		if (bytes == null) {
			return null;
		}

		var tex = new Texture2D (width, height);
		// LoadImage decodes PNG or JPG bytes and resizes the texture to the image, so width and
		// height only set its starting size.
		tex.LoadImage (bytes);
		return tex;
	}

	public static void Delete(string filePath, string fileName)
	{
		var path = filePath+"/"+fileName;
		var fi = new FileInfo (path);
		if (fi.Exists) {
			// 読み取り専用属性に設定されていたら解除
			if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
				// Deleting a read-only file throws, so the attribute is cleared first.
				fi.Attributes = FileAttributes.Normal;
			}
			fi.Delete();
		}
	}
}
