/*
 * Creates one animated effect under the controller's time layer, sounds its effect, starts the
 * animation and waits until its completion event fires, which also destroys the effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    public class SkillEffectTime : SkillEffect
	{
		private bool AnimFinish;

		override protected IEnumerator Animation()
		{
			SoundManager.PlaySE(SE.PUZZLE_SKILL_7);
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
		}

		override protected List<GameObject> CreateEffects(int count, Color color)
		{
			List<GameObject> effects = new List<GameObject>();
			GameObject effe = Instantiate(effect);
			// Parented to the time layer instead of to Parent, as most other skill effects are.
			effe.transform.SetParent(SkillController.Instance.TimeLayerBase);
			effe.transform.localPosition = Vector3.zero;
			effe.transform.localScale = Vector3.one;
			effects.Add(effe);
			return effects;
		}
	}
}
