/*
 * Creates count stopped heal particle instances under Parent; when played, it starts the first one
 * and waits a fixed second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame {
public class SkillEffectHeal : SkillEffect
{
	override protected IEnumerator Animation()
	{
		SoundManager.PlaySE(SE.PUZZLE_SKILL_2);

		EffectArray[0].GetComponent<ParticleSystem>().Play();

		yield return new WaitForSeconds(1f);
	}

	override protected List<GameObject> CreateEffects(int count, Color color)
	{
		List<GameObject> effects = new List<GameObject>();

		// Example: a count of 3 gives three instances, and a count of zero or less gives an empty
		// list.
		while (count > 0) {
			GameObject effe = Instantiate(effect);
			effe.transform.SetParent(Parent);
			effe.transform.localPosition = Vector3.zero;
			effe.transform.localScale = Vector3.one;
			ParticleSystem particle = effe.GetComponent<ParticleSystem>();
			particle.Stop();
			effects.Add(effe);
			count--;
		}
		return effects;
	}
}
}
