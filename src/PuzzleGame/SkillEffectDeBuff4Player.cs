/*
 * Plays the player debuff effect and drives its own finish order. Play waits for Animation,
 * invokes the callback, waits one more second, destroys the effect objects and reports the
 * finished GameObject through onFinish. Animation starts the SkillAnim with a sound; its callback
 * sets AnimFinish and destroys the effect, and the coroutine then waits another second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    /// <summary>
    /// バフ系ステータスダウンエフェクト
    /// </summary>
    public class SkillEffectDeBuff4Player : SkillEffect
    {
        /// <summary> アニメーション終了フラグ </summary>
        private bool AnimFinish;

        protected override IEnumerator Play(System.Action callback)
        {
            yield return base.StartCoroutine(Animation());
            // The callback fires after the animation plus Animation's own one-second wait, and the
            // cleanup follows a further second later.
            callback.Invoke();
            yield return new WaitForSeconds(1.0f);
            EffectArray.ForEach(Object.Destroy);
            onFinish.Invoke(gameObject);
        }

        /// <summary>
        /// エフェクト再生
        /// </summary>
        /// <returns>再生完了</returns>
        override protected IEnumerator Animation()
        {
            SoundManager.PlaySE(SE.PUZZLE_SKILL_6);

            GameObject effe = EffectArray[0];
            SkillAnim anim = effe.GetComponent<SkillAnim>();
            anim.callback.AddListener(() => {
                AnimFinish = true;
                Object.Destroy(effe);
            });
            anim.StartAnimation();
            while (!AnimFinish) {
                yield return null;
            }
            yield return new WaitForSeconds (1.0f);
        }

        protected override List<GameObject> CreateEffects(int count, Color color)
        {
            List<GameObject> effArray = new List<GameObject>();
            GameObject effe = Object.Instantiate(this.effect);
            effe.transform.SetParent(this.Parent);
            effe.transform.localPosition = Vector3.zero;
            effe.transform.localScale = Vector3.one;

            effArray.Add(effe);

            return effArray;
        }
    }
}
