/*
 * Heal effect for the enemy, built from a single particle object. CreateEffects makes one stopped
 * instance under Parent, and Animation plays a sound and that particle, then waits one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public class SkillEffectHeal4Enemy : SkillEffect
	{
		protected override IEnumerator Animation()
		{
			SoundManager.PlaySE(SE.PUZZLE_SKILL_2);
			// Animation uses only the first entry, which is the single object that CreateEffects
			// creates.
			EffectArray[0].GetComponent<ParticleSystem>().Play();
			yield return new WaitForSeconds(1.0f);
		}

		protected override List<GameObject> CreateEffects(int count, Color color)
		{
			var effectList = new List<GameObject>();
			var effectMain = Instantiate(effect);
			effectMain.transform.SetParent(Parent);
			// The particle sits 0.5 units above the parent in local space, at unit scale.
			effectMain.transform.localPosition = new Vector3(0, 0.5f, 0);
			effectMain.transform.localScale = Vector3.one;
			var particleMain = effectMain.GetComponent<ParticleSystem>();
			// The particle is stopped at creation so that it only plays when Animation starts it;
			// count and color are not used.
			particleMain.Stop();
			effectList.Add(effectMain);
			return effectList;
		}
	}
}
