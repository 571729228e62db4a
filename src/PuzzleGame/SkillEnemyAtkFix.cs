/*
 * Deals a fixed-amount attack reduced by the player's damage-cut buffs. SearchTarget clears the
 * list and queues two points: the zero vector and a spot 2.5 units above the enemy. Ability turns
 * damageRate into the base damage and subtracts the flat and percentage cuts summed over the
 * player's buffs. It passes the result to Player.Damage and waits one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PuzzleGame
{
    /// <summary>
    /// スキル: 固定ダメージ攻撃
    /// </summary>
    /// <remarks>
    /// - SE:攻撃音
    /// - モーション:攻撃モーション
    /// </remarks>
    public class SkillEnemyAtkFix : SkillAbility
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
        public SkillEnemyAtkFix(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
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

            TargetPositionArray.Add(Vector3.zero);
            TargetPositionArray.Add(Enemy.EnemyObj.transform.position + new Vector3 (0, 2.5f, 0));

            return TargetPositionArray;
        }

        /// <summary>
        /// スキル能力
        /// </summary>
        /// <returns></returns>
        override protected IEnumerator Ability()
        {
            EnemySkillData skill = this.Enemy.Skill;
            // Integer division drops the remainder, so damageRate 1250 gives 12.
            int skillAtk = skill.abillity.damageRate / 100;
            var dmgCutList = this.Player.StatusData.buff.Where ((BuffStatusData data) => {
                return data.damageCut > 0;
            });
            int damageCut = dmgCutList.Sum ((BuffStatusData data) => {
                return data.damageCut;
            });
            var dmgCutRateList = this.Player.StatusData.buff.Where ((BuffStatusData data) => {
                return data.damageCutRate > 0;
            });

            // Each buff's percentage is applied to skillAtk and truncated separately before
            // summing. With skillAtk 500, one buff with damageCut 30 and one with damageCutRate 20
            // cut 30 + 100, leaving damage 370.
            int damageCutRate = dmgCutRateList.Sum ((BuffStatusData data) => {
                return data.damageCutRate * skillAtk / 100;
            });

            int damage = skillAtk - (damageCut + damageCutRate);
            Player.Damage (damage);
            yield return new WaitForSeconds (1.0f);
        }
    }
}
