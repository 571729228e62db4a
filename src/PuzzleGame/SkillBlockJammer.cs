/*
 * Turns a random set of the player's blocks into JAMMER blocks. SearchTarget only appends a zero
 * vector to the inherited list and returns it. Ability collects the blocks from row StockLine up
 * to PuzzleY, keeps those whose color sorts before ATK, and shuffles them. It takes at most
 * modifyCount of them, darkens copy sprites over them, recolors the real blocks, then fades and
 * destroys the copies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PuzzleGame
{
    /// <summary>
    /// ブロック妨害スキル
    /// </summary>
    /// <remarks>
    /// SE:基本無し
    /// </remarks>
    public class SkillBlockJammer : SkillAbility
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
        public SkillBlockJammer(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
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

            // Each call appends another zero vector, since the list is never cleared here.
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

            // Candidates are colors whose enum value is below ATK; ATK and later values are left
            // alone.
            List<StackBlock> targetBlockArray = blockList.Where ((StackBlock block) => {
                return block.color < BlockColor.ATK;
            }).ToList ();

            ShuffleList<StackBlock>.Shuffle (targetBlockArray);

            // The count is clamped to the number of candidates, e.g. modifyCount 8 with 5
            // candidates changes 5. With 0, no block changes, though the animation waits still
            // run.
            int targetCount = skill.abillity.modifyCount;
            if (targetBlockArray.Count < targetCount) {
                targetCount = targetBlockArray.Count;
            }

            // The first entries of the shuffled list form a random pick with no repeats.
            List<StackBlock> jammerList = targetBlockArray.GetRange (0, targetCount);

            List<GameObject> copylist = new List<GameObject>();
            foreach(StackBlock block in jammerList) {
                copylist.Add(block.CreateCopySprite().gameObject);
            }
            for(int i = 1; i <= 5; ++i)
            {
                // The copies go from 0.45 to 0.25 gray in five 0.1-second steps.
                float colorValue = 0.5f - 0.05f * i;
                Color color = new Color (colorValue, colorValue, colorValue, 1.0f);
                copylist.ForEach ((GameObject block) => {
                    block.GetComponent<SpriteRenderer> ().color = color;
                });
                yield return new WaitForSeconds (0.1f);
            }

            // Recoloring happens between the darkening and the fade, so the change takes place
            // under opaque copies.
            foreach (StackBlock block in jammerList) {
                block.SetColor (BlockColor.JAMMER);
            }

            for(int i = 1; i <= 20; ++i)
            {
                // The alpha falls by 0.05 per step and reaches 0 at i = 20, one second in total.
                float alpha = 1.0f - 0.05f * i;
                Color color = new Color (0.25f, 0.25f, 0.25f, alpha);
                copylist.ForEach ((GameObject block) => {
                    block.GetComponent<SpriteRenderer> ().color = color;
                });
                yield return new WaitForSeconds (0.05f);
            }
            yield return new WaitForEndOfFrame ();

            // Removes the overlay copies once they are invisible.
            copylist.ForEach (Object.Destroy);
        }
    }
}
