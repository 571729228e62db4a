/*
 * Creates one animated effect under Parent; when played, it sounds its effect and waits until the
 * animation's completion event fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    public class SkillEffectBlock : SkillEffect
	{
		private bool AnimFinish;

		override protected IEnumerator Animation()
		{
			SoundManager.PlaySE(SE.PUZZLE_SKILL_4);
			GameObject effe = EffectArray[0];
			SkillAnim anim = effe.GetComponent<SkillAnim> ();
			anim.callback.AddListener (() => {
				AnimFinish = true;
			});
			// Only the listener sets the flag, so if the completion event never fires, this
			// coroutine keeps waiting.
			anim.StartAnimation ();

			while (!AnimFinish) {
				yield return null;
			}
		}

		override protected List<GameObject> CreateEffects(int count, Color color)
		{
			List<GameObject> effects = new List<GameObject>();
			GameObject effe = Instantiate(effect);
			effe.transform.SetParent(Parent);
			effe.transform.localPosition = Vector3.zero;
			effe.transform.localScale = Vector3.one;
			effects.Add(effe);
			return effects;
		}
	}
}
