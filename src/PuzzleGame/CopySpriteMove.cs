/*
 * Contract for creating a copy sprite and moving a GameObject over time, with an optional
 * callback.
 */
using UnityEngine;
using System;

namespace PuzzleGame {
	public interface CopySpriteMove {
	    SpriteRenderer CreateCopySprite();
	    void Move(GameObject go, Vector3 pos, float time, Action<object> callback = null);
	}
}
