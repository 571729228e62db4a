/*
 * Plays one animation 1.5 units above Parent, then waits for its completion event and one more
 * second before running the callback. After another second it destroys the effects and reports
 * itself finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    public class SkillEffectDeBuff4Enemy : SkillEffect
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
			SoundManager.PlaySE(SE.PUZZLE_SKILL_6);

			GameObject effe = EffectArray[0];
			SkillAnim anim = effe.GetComponent<SkillAnim> ();
			anim.callback.AddListener (() => {
				AnimFinish = true;
				Destroy (effe);
			});
			anim.StartAnimation ();

			while (!AnimFinish) {
				yield return null;
			}
			// Delays the callback in Play by one second after the animation reports completion.
			yield return new WaitForSeconds(1f);
		}

		override protected List<GameObject> CreateEffects(int count, Color color)
		{
			List<GameObject> effects = new List<GameObject>();
			GameObject effe = Instantiate(effect);
			effe.transform.SetParent(Parent);
			effe.transform.localPosition = new Vector3(0, 1.5f, 0);
			effe.transform.localScale = Vector3.one;
			var cloud = effe.transform.GetComponent<SpriteRenderer>();
			// The sprite starts fully transparent.
			cloud.color = new Color(1, 1, 1, 0);
			effects.Add(effe);

			return effects;
		}
	}
}
