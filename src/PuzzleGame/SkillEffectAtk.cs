/*
 * Plays one attack animation under Parent and waits for it to report completion. It then runs the
 * callback and, after one second, destroys the effects and reports itself finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    public class SkillEffectAtk : SkillEffect
	{
		private bool AnimFinish;

		override protected IEnumerator Play(Action callback)
		{
			yield return StartCoroutine(Animation());
			callback();
			yield return new WaitForSeconds(1f);
			EffectArray.ForEach(Destroy);
			onFinish.Invoke(gameObject);
		}

		override protected IEnumerator Animation()
		{
			SoundManager.PlaySE(SE.PUZZLE_SKILL_1);

			GameObject effe = EffectArray[0];
			SkillAnim anim = effe.GetComponent<SkillAnim> ();
			// The animation's completion event both ends the wait below and destroys the effect.
			anim.callback.AddListener (() => {
				AnimFinish = true;
				Destroy (effe);
			});
			anim.StartAnimation ();

			while (!AnimFinish) {
				yield return null;
			}
		}

		override protected List<GameObject> CreateEffects(int count, Color color)
		{
			List<GameObject> effects = new List<GameObject>();
			// Makes a single instance whatever count and color are.
			GameObject effe = Instantiate(effect);
			effe.transform.SetParent(Parent);
			effe.transform.localPosition = Vector3.zero;
			effe.transform.localScale = Vector3.one;
			effects.Add(effe);
			return effects;
		}
	}
}
