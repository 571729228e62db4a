/*
 * Shows a number as a row of digit sprites that shrinks away and is destroyed. ShowNumber makes a
 * fresh parent at basePosition and takes the sprites from the subclass's CreateSprite. It gives
 * them a shared scale (1.6 for an advantage target) and sorting order, lays them out with
 * SetPosition, then calls Animation. Animation squashes the parent's x scale to 0 with iTween, and
 * AnimationCallBack destroys the parent. SpriteArray holds only the latest call's sprites, and
 * SetPosition reads it, so it must be filled first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PuzzleGame
{
    /// <summary>
    /// スプライトを使って数字を表現する
    /// </summary>
    public abstract class SpriteNumber : MonoBehaviour
    {
        /// <summary>
        /// Applied as sortingOrder to every digit sprite.
        /// </summary>
        public int orderInLayer;

        /// <summary>
        /// Replaced on each ShowNumber call; earlier sprites stay under their own parents until
        /// destroyed.
        /// </summary>
        protected List<SpriteRenderer> SpriteArray = new List<SpriteRenderer>();

        protected abstract List<SpriteRenderer> CreateSprite(int num);

        /// <summary>
        /// 数字を表示して、終了時に削除する
        /// </summary>
        /// <param name="number"></param>
        /// <param name="parent"></param>
        /// <param name="basePosition">表示の基盤になるポジション</param>
        /// <param name="isAdvantageTarget">有利属性の対象か否か</param>
        public virtual void ShowNumber(int number, Transform parent, Vector3 basePosition, bool isAdvantageTarget = false)
        {
            var spriteParent = CreateParent(parent, basePosition);
            var scale = Vector3.one;
            if (isAdvantageTarget) scale = new Vector3(1.6f, 1.6f, 1f);

            // SpriteArrayにスプライトを追加する
            SpriteArray = CreateSprite(number);

            // 表示位置
            SpriteArray.ForEach(spr =>
            {
                spr.transform.SetParent(spriteParent);
                // Zeroed here; SetPosition then sets the real x of each sprite.
                spr.transform.localPosition = Vector3.zero;
                spr.transform.localScale = scale;
                spr.sortingOrder = orderInLayer;
            });
            SetPosition();
            // Layout runs before the animation, so the parent shrinks around already placed
            // digits.
            Animation(spriteParent.gameObject);
        }

        /// <summary>
        /// 数字を表示するための親オブジェクトを作成する
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        protected virtual Transform CreateParent(Transform parent, Vector3 basePosition)
        {
            // A GUID gives each number's parent a distinct name, so several numbers can be on
            // screen at once.
            var id = System.Guid.NewGuid().ToString();

            var newObject = new GameObject("Number_" + id);
            newObject.transform.SetParent(parent);
            newObject.transform.localPosition = basePosition;
            newObject.transform.localScale = Vector3.one;
            return newObject.transform;
        }

        /// <summary>
        /// 数字のそれぞれの位置を決定する
        /// </summary>
        protected virtual void SetPosition()
        {
            bool isEven = SpriteArray.Count % 2 == 0;
            // Odd counts round up: for one digit 0.5 gives 1, so index 0 is the sprite at x 0; for
            // three digits 1.5 gives 2 and index 1 sits at x 0; for five, 2.5 gives 3.
            var halfCount = Mathf.CeilToInt(SpriteArray.Count / 2f);

            // 1桁の場合、ActiveCountが少なくなりすぎるので、配列最大値を割るハーフまで補正
            halfCount = (halfCount < 1) ? 1 : halfCount;

            // Even count: indices below halfCount go to positive x, outward from index
            // halfCount-1, and the rest go to negative x. With four sprites of width 1, halfCount
            // is 2: index 1 is at 0.5, index 0 at 1.5, index 2 at -0.5 and index 3 at -1.5.
            if (isEven)
            {
                // [偶数]最大値に基づいて、中心から左寄りにスプライトを配置する
                var x = 0f;
                for (var i = (halfCount - 1); 0 <= i; i--)
                {
                    var spr = SpriteArray[i];
                    var halfSize = spr.bounds.size.x / 2f;
                    spr.transform.localPosition = new Vector3(x + halfSize, 0, 0);
                    // x advances to the sprite's outer edge, so the next sprite of a different
                    // width still sits edge to edge.
                    x = spr.transform.localPosition.x + halfSize;
                }
                // [偶数]中心から右寄りにスプライトを配置する
                x = 0f;
                for (var i = halfCount; i < SpriteArray.Count; i++)
                {
                    var spr = SpriteArray[i];
                    var halfSize = spr.bounds.size.x / 2f;
                    spr.transform.localPosition = new Vector3(x - halfSize, 0, 0);
                    x = spr.transform.localPosition.x - halfSize;
                }
                return;
            }

            // [奇数]halfCount - 1 は中心のスプライト
            var centerSpr = SpriteArray[halfCount - 1];
            // Odd count: with three sprites of width 1, index 1 is at 0. Left-side placement
            // starts at 0.5, putting index 0 at 1.0; right-side placement starts at -0.5, putting
            // index 2 at -1.0.
            centerSpr.transform.localPosition = new Vector3(0, 0, 0);
            {
                // [奇数] 左側
                var halfSize = centerSpr.bounds.size.x / 2f;
                var x = centerSpr.transform.localPosition.x + halfSize;
                for (var i = (halfCount - 2); 0 <= i; i--)
                {
                    var spr = SpriteArray[i];
                    var halfHalfSize = spr.bounds.size.x / 2f;
                    spr.transform.localPosition = new Vector3(x + halfHalfSize, 0, 0);
                    x = spr.transform.localPosition.x + halfHalfSize;
                }

                // [奇数] 右側
                x = centerSpr.transform.localPosition.x - halfSize;
                for (var i = halfCount; i < SpriteArray.Count; i++)
                {
                    var spr = SpriteArray[i];
                    var halfHalfSize = spr.bounds.size.x / 2f;
                    spr.transform.localPosition = new Vector3(x - halfHalfSize, 0, 0);
                    x = spr.transform.localPosition.x - halfHalfSize;
                }
            }
        }

        /// <summary>
        /// 数字を削除する際のアニメーション
        /// </summary>
        /// <param name="go"></param>
        protected virtual void Animation(GameObject go)
        {
            // The number stays at full size for 0.5 s, then its x scale falls to 0 over 0.5 s.
            // iTween sends AnimationCallBack to this component's GameObject with the number's
            // parent as argument.
            iTween.ScaleTo(go,
                iTween.Hash(
                    "x", 0,
                    "time", 0.5f,
                    "delay", 0.5f, // 削除時は、終了まで待って表示は削除
                    "easetype", iTween.EaseType.easeInExpo,
                    "oncompletetarget", this.gameObject,
                    "oncompleteparams", go,
                    "oncomplete", "AnimationCallBack")
            );
        }

        /// <summary>
        /// アニメーションが終了したら削除（コンポーネントとGameObjectのアニメーション）
        /// </summary>
        /// <param name="go"></param>
        protected virtual void AnimationCallBack(GameObject go)
        {
            // Destroying the parent also removes the digit sprites parented under it.
            Destroy(go);
        }
    }
}
