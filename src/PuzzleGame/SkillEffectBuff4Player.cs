/*
 * Creates one stopped particle effect under Parent; when played, it moves the effect to the first
 * target position, starts it and waits a fixed second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame {
public class SkillEffectBuff4Player : SkillEffect
{
	override protected IEnumerator Animation()
	{
		SoundManager.PlaySE(SE.PUZZLE_SKILL_5);

		ParticleSystem effe = EffectArray[0].GetComponent<ParticleSystem>();
		effe.transform.localPosition = TargetList[0];
		effe.Play();

		yield return new WaitForSeconds(1f);
	}

	override protected List<GameObject> CreateEffects(int count, Color color)
	{
		List<GameObject> effects = new List<GameObject>();
		GameObject effe = Instantiate(effect);
		effe.transform.SetParent(Parent);
		effe.transform.localPosition = Vector3.zero;
		effe.transform.localScale = Vector3.one;
		ParticleSystem particle = effe.GetComponent<ParticleSystem>();
		// Stopped on creation, so nothing shows until Animation calls Play.
		particle.Stop();
		effects.Add(effe);
		return effects;
	}
}
}
