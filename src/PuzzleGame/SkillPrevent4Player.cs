using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    /// <summary>
    /// スキル:パズルスキル使用阻害
    /// </summary>
    /// <remarks>
    /// - SE:"使用阻害"
    /// - エフェクト 敵 : 使用阻害時演出
    /// </remarks>
    public class SkillPrevent4Player : SkillAbility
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
        public SkillPrevent4Player(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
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
            // When isSeal is false the player is sealed for zero turns.
            int sealedTurn = this.Enemy.Skill.abillity.isSeal ? this.Enemy.Skill.abillity.turn : 0;
            this.Player.SealedSkill (sealedTurn);
            yield break;
        }
    }
}
