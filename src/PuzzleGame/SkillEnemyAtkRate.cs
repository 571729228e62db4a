/*
 * Deals damage equal to a percentage of the player's hp value. SearchTarget replaces the list with
 * one point 2.5 units above the enemy. Ability computes the damage, applies it through
 * Player.Damage and waits one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    /// <summary>
    /// スキル: 割合ダメージ攻撃
    /// </summary>
    /// <remarks>
    /// - SE:攻撃音
    /// - モーション:攻撃モーション
    /// </remarks>
    public class SkillEnemyAtkRate : SkillAbility
    {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// 使用するエフェクト種類とターゲットを変える
        /// </remarks>
        /// <param name="puzzleCtrl"></param>
        /// <param name="player"></param>
        /// <param name="enemy"></param>
        public SkillEnemyAtkRate(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
        {
            EffectType = SkillEffectType.ATK;
            LayerType  = SkillLayerType.UI_PLAYER;
        }

        /// <summary>
        /// ターゲット配列
        /// </summary>
        /// <returns></returns>
        override protected List<Vector3> SearchTarget()
        {
            TargetPositionArray.Clear();

            TargetPositionArray.Add(Enemy.EnemyObj.transform.position + new Vector3 (0, 2.5f, 0));

            return TargetPositionArray;
        }

        /// <summary>
        /// スキル能力
        /// </summary>
        /// <returns></returns>
        override protected IEnumerator Ability()
        {
            float rate = this.Enemy.Skill.abillity.damageRate / 100.0f;
            // The result is rounded up: hp 480 at damageRate 25 gives 120, and hp 481 gives
            // 120.25, which becomes 121. An hp of 0 gives 0.
            int damage = Mathf.CeilToInt (Player.StatusData.hp * rate);
            Player.Damage (damage);
            yield return new WaitForSeconds (1.0f);
        }
    }
}
