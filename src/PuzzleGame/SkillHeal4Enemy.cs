using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    /// <summary>
    /// スキル:エネミー回復
    /// </summary>
    /// <remarks>
    /// - SE:回復
    /// - モーション:敵-待機
    /// - エフェクト 敵 : 回復（キラキラ）
    /// </remarks>
    public class SkillHeal4Enemy : SkillAbility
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
        public SkillHeal4Enemy(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
        {
            EffectType = SkillEffectType.HEAL;
            LayerType  = SkillLayerType.GAME_ENEMY;
        }

        /// <summary>
        /// ターゲット配列
        /// </summary>
        /// <returns></returns>
        override protected List<Vector3> SearchTarget()
        {
            TargetPositionArray.Add(Vector3.zero);

            return TargetPositionArray;
        }

        /// <summary>
        /// スキル能力
        /// </summary>
        /// <returns></returns>
        override protected IEnumerator Ability()
        {
            float healrate = Enemy.Skill.abillity.healRate / 100.0f;
            // Heal is a share of max hp, rounded up and at least 1: hpMax 250 at rate 10 gives 25.
            int heal = Mathf.Max (1, Mathf.CeilToInt (Enemy.StatusData.hpMax * healrate));

            Enemy.Heal(heal);
            yield return new WaitForSeconds (1.0f);
        }
    }
}
