/*
 * Makes the enemy hit the player twice with a scaled normal attack. SearchTarget adds nothing and
 * returns the list as it already stands. Ability waits one second and computes the damage once. It
 * then plays the attack animation and applies half the doubled total, twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    /// <summary>
    /// スキル: ２回攻撃
    /// </summary>
    /// <remarks>
    /// SE:選択不可
    /// </remarks>
    public class SkillDoubleAtk4Enemy : SkillAbility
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
        public SkillDoubleAtk4Enemy(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
        {
            EffectType = SkillEffectType.NONE;
            LayerType  = SkillLayerType.GAME_ENEMY;
        }

        /// <summary>
        /// ターゲット配列
        /// </summary>
        /// <returns></returns>
        override protected List<Vector3> SearchTarget()
        {
            return TargetPositionArray;
        }

        /// <summary>
        /// スキル能力
        /// </summary>
        /// <returns></returns>
        override protected IEnumerator Ability()
        {
            yield return new WaitForSeconds (1.0f);

            float rate = this.Enemy.Skill.abillity.wAtkRate / 100.0f;
            int damage = AtkCalc.Damage4EnemyAtk (this.Enemy.StatusData, this.Player.StatusData);

            // Scaled damage is rounded up with a floor of 1, then doubled. For example, base 45 at
            // wAtkRate 120 gives 54, a total of 108, and each hit deals 54.
            damage = Mathf.Max (1, Mathf.CeilToInt (damage * rate)) * 2;

            // Yielding the started coroutine waits for the animation to finish before damage is
            // applied.
            yield return this.Enemy.StartCoroutine (this.Enemy.AtkAnimaton ());
            this.Enemy.playerDamage.Invoke (damage / 2);

            yield return this.Enemy.StartCoroutine (this.Enemy.AtkAnimaton ());
            this.Enemy.playerDamage.Invoke (damage / 2);

            yield return null;
        }
    }
}
