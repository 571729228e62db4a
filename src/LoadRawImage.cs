/*
 * Downloads an image from IMG_SERVER plus a relative path into the attached RawImage using a
 * coroutine, showing a spinner object during the download.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画像サーバの画像を RawImage に読み込む
/// </summary>
public class LoadRawImage : MonoBehaviour
{
	/// <summary>
	/// 読込中は spinner を表示し、失敗したときは fallback を表示する
	/// </summary>
	public void Load(string url, Texture fallback, GameObject spinner)
	{
		StartCoroutine(LoadExec(url, fallback, spinner));
	}

	IEnumerator LoadExec(string url, Texture fallback, GameObject spinner)
	{
		var image = GetComponent<RawImage>();
		spinner.SetActive(true);
		var www = new WWW(Api.IMG_SERVER + url);
		yield return www;
		image.texture = string.IsNullOrEmpty(www.error) ? www.texture : fallback;
		// The white tint shows the chosen texture in its own colours, whether it is the download
		// or the fallback.
		image.color = Color.white;
		spinner.SetActive(false);
	}
}
