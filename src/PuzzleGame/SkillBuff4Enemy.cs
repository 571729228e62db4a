/*
 * Gives the enemy a timed buff built from its skill data. Ability copies turn and turnMax into a
 * new BuffStatusData marked isNew. It turns the atk and def percentages into deltas against the
 * enemy's stats, adds the buff to the enemy's StatusData and waits one second. SearchTarget only
 * appends a zero vector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    /// <summary>
    /// スキル:バトル中に経過ターンを持つBUFF状態を形成
    /// </summary>
    /// <remarks>
    /// SE:選択不可
    /// </remarks>
    public class SkillBuff4Enemy : SkillAbility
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
        public SkillBuff4Enemy(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
        {
            EffectType = SkillEffectType.BUFF;
            LayerType  = SkillLayerType.GAME_ENEMY;
        }

        /// <summary>
        /// ターゲット配列
        /// </summary>
        /// <returns></returns>
        override protected List<Vector3> SearchTarget()
        {
            //発動前に対象を取得して配列に入れておく事
            TargetPositionArray.Add(Vector3.zero);

            return TargetPositionArray;
        }

        /// <summary>
        /// スキル能力
        /// </summary>
        /// <returns></returns>
        override protected IEnumerator Ability()
        {
            BuffStatusData buff = this.Enemy.Skill.abillity.buff;
            EnemyStatusData enemyData = Enemy.StatusData;

            BuffStatusData data = new BuffStatusData();
            data.isNew = true;
            data.turn = buff.turn;
            data.turnMax = buff.turnMax;

            // A percentage becomes a delta: atk 100 with buff.atk 150 gives 100 * 150 / 100 - 100
            // = 50, and a rate of 80 gives -20. A rate of 0 or less leaves the field at its
            // default.
            if (buff.atk > 0) {
                data.atk = enemyData.atk * buff.atk / 100 - enemyData.atk;
            }

            if (buff.def > 0) {
                data.def = enemyData.def * buff.def / 100 - enemyData.def;
            }
            this.Enemy.StatusData.AddBuff (data);
            yield return new WaitForSeconds (1.0f);
        }
    }
}
