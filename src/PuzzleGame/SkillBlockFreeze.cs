/*
 * Freezes a random set of the player's blocks. SearchTarget only appends one zero vector to the
 * inherited TargetPositionArray and returns it. Ability gathers the blocks in rows StockLine up to
 * PuzzleY, keeps those whose color sorts before ATK, shuffles them and takes up to modifyCount of
 * them. It then runs the overlay sequence: copy sprites darken, the real blocks become FREEZ, and
 * the copies fade and are destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PuzzleGame
{
    /// <summary>
    /// ブロック凍結スキル
    /// </summary>
    /// <remarks>
    /// SE:基本無し
    /// </remarks>
    public class SkillBlockFreeze : SkillAbility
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
        public SkillBlockFreeze(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
        {
            EffectType = SkillEffectType.BLOCK;
            LayerType  = SkillLayerType.GAME_PLAYER;
        }

        /// <summary>
        /// ターゲット配列
        /// </summary>
        /// <returns></returns>
        override protected List<Vector3> SearchTarget()
        {
            //発動前に対象を取得して配列に入れておく事
            TargetPositionArray.Add(Vector3.zero);

            // The list is appended to, not cleared, so each call leaves one more zero vector in
            // it.
            return TargetPositionArray;
        }

        /// <summary>
        /// スキル能力
        /// </summary>
        /// <returns></returns>
        override protected IEnumerator Ability()
        {
            EnemySkillData skill = this.Enemy.Skill;

            StackBlock[,] blocks = this.PuzzleCtrl.blocks;
            List<StackBlock> blockList = new List<StackBlock>();

            List<BlockColor> colors = new List<BlockColor>();
            for(int x = 0; x < PuzzleController.PuzzleX; x++) {
                for(int y = PuzzleController.StockLine; y < PuzzleController.PuzzleY; y++) {
                    StackBlock block = blocks [x, y];
                    blockList.Add (block);
                    colors.Add (block.color);
                }
            }

            // The comparison uses the enum's underlying order, so only colors declared before ATK
            // are candidates; ATK and everything after it are skipped.
            List<StackBlock> targetBlockArray = blockList.Where ((StackBlock block) => {
                return block.color < BlockColor.ATK;
            }).ToList ();

            ShuffleList<StackBlock>.Shuffle (targetBlockArray);

            // modifyCount is capped by the candidate count, so 6 requested from 4 candidates
            // freezes 4. A count of 0 freezes nothing, but the timed loops still wait about 1.5
            // seconds.
            int targetCount = skill.abillity.modifyCount;
            if (targetBlockArray.Count < targetCount) {
                targetCount = targetBlockArray.Count;
            }

            // Taking the head of the shuffled list gives distinct blocks in random order.
            List<StackBlock> freezList = targetBlockArray.GetRange (0, targetCount);

            List<GameObject> copylist = new List<GameObject>();
            foreach(StackBlock block in freezList) {
                copylist.Add(block.CreateCopySprite().gameObject);            
            }
            for(int i = 1; i <= 5; ++i)
            {
                float colorValue = 0.5f - 0.05f * i;
                Color color = new Color (colorValue, colorValue, colorValue, 1.0f);
                copylist.ForEach ((GameObject block) => {
                    block.GetComponent<SpriteRenderer> ().color = color;
                });
                yield return new WaitForSeconds (0.1f);
            }

            // Blocks switch to FREEZ after the darkening, while the copies are still opaque.
            foreach (StackBlock block in freezList) {
                block.SetColor (BlockColor.FREEZ);
            }

            // The copies fade from alpha 0.95 to 0 in twenty 0.05-second steps, at the 0.25 gray
            // where the darkening stopped.
            for(int i = 1; i <= 20; ++i)
            {
                float alpha = 1.0f - 0.05f * i;
                Color color = new Color (0.25f, 0.25f, 0.25f, alpha);
                copylist.ForEach ((GameObject block) => {
                    block.GetComponent<SpriteRenderer> ().color = color;
                });
                yield return new WaitForSeconds (0.05f);
            }
            yield return new WaitForEndOfFrame ();

            // Only the copies are destroyed; the frozen blocks stay.
            copylist.ForEach (Object.Destroy);
        }
    }
}
