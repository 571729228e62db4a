/*
 * Plays the block skill effect. CreateEffects makes one instance of the effect prefab under
 * Parent, ignoring count and color. Animation plays a sound, starts that instance's SkillAnim and
 * waits until its callback sets AnimFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    /// <summary>
    /// ブロック系エフェクト
    /// </summary>
    public class SkillEffectBlock4Enemy : SkillEffect
    {
        /// <summary> アニメーション終了フラグ </summary>
        private bool AnimFinish;

        /// <summary>
        /// エフェクト再生
        /// </summary>
        /// <returns>再生完了</returns>
        override protected IEnumerator Animation()
        {
            SoundManager.PlaySE(SE.PUZZLE_SKILL_4);
            SkillAnim anim = EffectArray[0].GetComponent<SkillAnim>();
            anim.callback.AddListener(() => {
                AnimFinish = true;
            });
            anim.StartAnimation();
            // Polls once per frame; the coroutine ends only after the SkillAnim callback fires.
            while (!AnimFinish) {
                yield return null;
            }

            yield break;
        }

        protected override List<GameObject> CreateEffects(int count, Color color)
        {
            List<GameObject> effArray = new List<GameObject>();

            GameObject effe = Object.Instantiate(this.effect);
            effe.transform.SetParent(this.Parent);
            // Resets the instance to zero position and unit scale relative to Parent.
            effe.transform.localPosition = Vector3.zero;
            effe.transform.localScale = Vector3.one;

            effArray.Add(effe);

            return effArray;
        }
    }
}
