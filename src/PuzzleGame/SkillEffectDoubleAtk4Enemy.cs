/*
 * Plays no visual: Play destroys the effect objects, waits one frame, then runs the callback and
 * reports this object through onFinish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillEffectDoubleAtk4Enemy : SkillEffect
	{
		protected override IEnumerator Play(System.Action callback)
		{
			EffectArray.ForEach(effect => Destroy(effect));
			yield return null;
			callback();
			onFinish.Invoke(gameObject);
		}

		protected override IEnumerator Animation()
		{
			yield break;
		}
	}
}
