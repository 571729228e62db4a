/*
 * Helpers shared by screens: camera blur, back-button scene routing and file names taken from
 * paths.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// 画面共通の処理
/// </summary>
public static class ComUtil
{
	/// <summary>
	/// メインカメラのぼかしを切り替える
	/// </summary>
	public static void SetBlur(bool blur)
	{
		Camera.main.GetComponent<Blur>().enabled = blur;
	}

	/// <summary>
	/// 戻るボタンで開くシーンを設定する
	/// </summary>
	public static void SetSceneOnBackButton(string scene)
	{
		var btn = GameObject.Find("ButtonBack").GetComponent<Button>();
		// Clearing the listeners first means repeated calls replace the target scene instead of
		// adding more loads.
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(() =>
		{
			SoundManager.PlaySE(SE.UI_TAP);
			SceneManager.LoadSceneAsync(scene);
		});
	}

	/// <summary>
	/// パスの最後の要素（保存したファイル名）
	/// </summary>
	public static string filename(string path)
	{
		// With no slash, LastIndexOf gives -1 + 1 = 0, so the whole path is returned. "a/b.png"
		// gives "b.png".
		return path.Substring(path.LastIndexOf('/') + 1);
	}
}
