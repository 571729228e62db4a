/*
 * Returns one shared T per type: the cached instance, else the first found in the scene, else a
 * new GameObject named after T.
 */
using UnityEngine;

/// <summary>
/// シーンに一つだけ置く MonoBehaviour の基底クラス
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	/// <summary>
	/// シーンのインスタンス。無ければ作る
	/// </summary>
	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<T>();
			if (instance == null)
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return instance;
		}
	}
}
