/*
 * Puts a timed debuff on the player using the enemy's skill data. SearchTarget queues one point 60
 * units above the enemy object. Ability builds a DeBuffStatusData marked isNew with the skill's
 * turn and turnMax. It converts the atk, def and heal percentages into deltas against the player's
 * stats, adds the debuff to the player's StatusData and waits one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    /// <summary>
    /// スキル:バトル中に経過ターンを持つDEBUFF状態を形成
    /// </summary>
    /// <remarks>
    /// SE:選択不可
    /// </remarks>
    public class SkillDeBuff4Player : SkillAbility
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
        public SkillDeBuff4Player(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
        {
            EffectType = SkillEffectType.DEBUFF;
            LayerType  = SkillLayerType.UI_PLAYER;
        }

        /// <summary>
        /// ターゲット配列
        /// </summary>
        /// <returns></returns>
        override protected List<Vector3> SearchTarget()
        {
            // The offset is added to the enemy's world position.
            Vector3 pos = Enemy.EnemyObj.transform.position + new Vector3 (0.0f, 60.0f, 0.0f);
            //発動前に対象を取得して配列に入れておく事
            TargetPositionArray.Add(pos);

            return TargetPositionArray;
        }

        /// <summary>
        /// スキル能力
        /// </summary>
        /// <returns></returns>
        override protected IEnumerator Ability()
        {
            DeBuffStatusData debuf = this.Enemy.Skill.abillity.debuff;
            PlayerStatusData playerData = Player.StatusData;

            DeBuffStatusData data = new DeBuffStatusData();
            data.isNew = true;
            data.turn = debuf.turn;
            data.turnMax = debuf.turnMax;

            // Percent to delta: def 200 with debuff.def 50 gives 200 * 50 / 100 - 200 = -100. A
            // rate of 0 or less leaves that field unset.
            if (debuf.atk > 0) {
                data.atk = playerData.atk * debuf.atk / 100 - playerData.atk;
            }
            if (debuf.def > 0) {
                data.def = playerData.def * debuf.def / 100 - playerData.def;
            }

            if (debuf.heal > 0) {
                data.heal = playerData.heal * debuf.heal / 100 - playerData.heal;
            }
            this.Player.StatusData.AddDeBuff (data);
            yield return new WaitForSeconds (1.0f);
        }
    }
}
