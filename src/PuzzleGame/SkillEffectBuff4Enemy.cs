/*
 * Plays the enemy buff particles. CreateEffects makes one stopped ParticleSystem instance under
 * Parent. Animation moves it to the first target, plays it with a sound and waits one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    /// <summary>
    /// バフ系ステータスアップエフェクト
    /// </summary>
    public class SkillEffectBuff4Enemy : SkillEffect
    {
        /// <summary>
        /// エフェクト再生
        /// </summary>
        /// <returns>再生完了</returns>
        override protected IEnumerator Animation()
        {
            SoundManager.PlaySE(SE.PUZZLE_SKILL_5);
            ParticleSystem effe = EffectArray[0].GetComponent<ParticleSystem>();
            // The target is applied as a local position, relative to Parent.
            effe.gameObject.transform.localPosition = TargetList [0];
            effe.Play ();
            yield return new WaitForSeconds (1.0f);
        }

        protected override List<GameObject> CreateEffects(int count, Color color)
        {
            List<GameObject> effArray = new List<GameObject>();
            GameObject effe = Object.Instantiate(this.effect);
            effe.transform.SetParent(this.Parent);
            effe.transform.localPosition = Vector3.zero;
            effe.transform.localScale = Vector3.one;

            ParticleSystem eff = effe.GetComponent<ParticleSystem>();
            // Stopped here so nothing emits until Animation calls Play.
            eff.Stop ();
            effArray.Add(effe);

            return effArray;
        }
    }
}
