/*
 * Plays an attack animation under the enemy base and heal particles under Parent at the same time,
 * then runs the same sequence as the other finishing effects: callback, a one-second wait and
 * cleanup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame {
public class SkillEffectAtkAndHeal : SkillEffect
{
	private bool AnimFinish;

	public GameObject effect2;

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

		GameObject effe = EffectArray[0];
		SkillAnim anim = effe.GetComponent<SkillAnim> ();
		// Unlike in the attack-only effect, this listener does not destroy the effect; Play
		// removes both effects after its one-second wait.
		anim.callback.AddListener (() => {
			AnimFinish = true;
		});

		anim.StartAnimation ();
		SoundManager.PlaySE(SE.PUZZLE_SKILL_3);
		ParticleSystem healEffect = EffectArray[1].GetComponent<ParticleSystem>();
		healEffect.Play();

		while (!AnimFinish) {
			yield return null;
		}
	}

	override protected List<GameObject> CreateEffects(int count, Color color)
	{
		List<GameObject> effects = new List<GameObject>();
		GameObject effe = Instantiate(effect);
		// Index 0 is the attack effect under the enemy base and index 1 the heal particles;
		// Animation relies on this order.
		effe.transform.SetParent(SkillController.Instance.EnemyBase);
		effe.transform.localPosition = Vector3.zero;
		effe.transform.localScale = Vector3.one;
		effects.Add(effe);
		effe = Instantiate(effect2);
		effe.transform.SetParent(Parent);
		effe.transform.localPosition = Vector3.zero;
		effe.transform.localScale = Vector3.one;
		ParticleSystem healEffect = effe.GetComponent<ParticleSystem>();
		healEffect.Stop();
		effects.Add(effe);

		return effects;
	}
}
}
