/*
 * Keeps one persistent full-screen fader that fades to a colour, loads a scene, then fades back.
 * LoadLevel takes the shared instance, found in the scene or created from a Resources prefab, and
 * runs TransScene on it. TransScene sets isFading and steps fadeAlpha each frame. While isFading
 * is set, OnGUI draws a rectangle over the whole screen. The object survives scene loads, so the
 * coroutine keeps running across the load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class FadeCamera : MonoBehaviour
{
	public Color fadeColor = Color.black;
	
	private float fadeAlpha;
	private bool isFading;
	
	private static FadeCamera instance;
	
	/// <summary>
	/// 初期化
	/// </summary>
	private static FadeCamera Instance{
		get{
			// インスタンス取得
			if(instance == null){
				// 検索
				instance = (FadeCamera)FindObjectOfType(typeof(FadeCamera));
				// プレハブから生成
				if(instance == null){
					// Used only when no FadeCamera exists in any loaded scene; the new object is
					// then renamed to its own tag.
					GameObject obj = Instantiate(Resources.Load("Common/FadeCamera") as GameObject);
					obj.name = obj.tag;
					instance = obj.GetComponent<FadeCamera>();
				}
			}
			return instance;
		}
	}
	
	/// <summary>
	/// 重複したインスタンスを破棄し、シーンをまたいで保持
	/// </summary>
	public void Awake(){
		// Any FadeCamera other than the cached one destroys itself, so only one object draws the
		// fade.
		if(this != Instance){
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// アプリ終了時
	/// </summary>
	private void OnApplicationQuit(){
		// Clears the static reference so the getter does not hand back an object destroyed at
		// shutdown.
		instance = null;
	}
	
	public void OnGUI(){
		if (isFading)
		{
			// Only the alpha of fadeColor changes each pass; its RGB from the inspector is kept.
			fadeColor.a = fadeAlpha;
			GUI.color = fadeColor;
			GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), Texture2D.whiteTexture);
		}
	}
	
	/// <summary>
	/// シーンを読みます
	/// </summary>
	/// <param name="scene">読みたいシーン</param>
	/// <param name="interval">時間間隔</param>
	public static void LoadLevel(string scene, float interval)
	{
		FadeCamera fade = Instance;
		fade.StartCoroutine(fade.TransScene(scene, interval));
	}
	
	public IEnumerator TransScene(string scene, float interval)
	{
		isFading = true;
		float time = 0;
		while (time <= interval)
		{
			// time/interval runs from 0 up; with interval 0.5 and time 0.25, alpha is 0.5. The
			// loop exits once time passes interval.
			fadeAlpha = Mathf.Lerp(0, 1, time / interval);
			time += Time.deltaTime;
			yield return 0;
		}

		// The scene loads while the screen is covered, and the loop below fades it back in.
		SceneManager.LoadScene(scene);
		
		time = 0;
		while (time <= interval)
		{
			fadeAlpha = Mathf.Lerp(1, 0, time / interval);
			time += Time.deltaTime;
			yield return 0;
		}
		isFading = false;
	}
}
