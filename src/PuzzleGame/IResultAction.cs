/*
 * Contract for a result screen step: set it up from data, open, act and close it as coroutines,
 * and report whether it is none or finished.
 */
using System.Collections;
using UnityEngine;

namespace PuzzleGame {

	public interface IResultAction {
		void SetActive(bool active);
		void SetUp(PuzzleResultProgressionData data);
		bool IsNone();
		bool IsFinish();
		IEnumerator Open();
		IEnumerator Close();
		IEnumerator StartAction(bool open);
		void AnimationFinished();
	}

}
