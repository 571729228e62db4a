/*
 * Each frame, moves this object to its parent's last sibling slot whenever it has drifted
 * elsewhere.
 */
using UnityEngine;

/// <summary>
/// 常に一番下にくるようにするオブジェクトにアタッチ
/// </summary>
public class AlwaysLastObject : MonoBehaviour 
{
	void Update()
	{
		int now = transform.GetSiblingIndex();
		int high = transform.parent.childCount - 1;

		if ( now != high )
		{
			transform.SetAsLastSibling();
		}
	}
}
