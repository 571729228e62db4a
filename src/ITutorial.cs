/*
 * Contract for a tutorial view: set its text and type, play start and end coroutines that take a
 * callback, and expose its GameObject.
 */
using UnityEngine;
using System.Collections;

public interface ITutorial
{
	void SetText(string text);
	IEnumerator PlayStart(System.Action callback);
	IEnumerator PlayEnd(System.Action callback);
	GameObject GetGameObject();
	void SetTutorialType(Tutorial.TutorialType type);
	Tutorial.TutorialType GetTutorialType();
}
