/*
 * Recolors a random share of the player's board. Every block in rows StockLine up to PuzzleY whose
 * color matches the skill's baseComa is a candidate, and the chosen ones are turned into the
 * modifyComa color. SearchTarget picks the blocks, keeps them in TargetBlockArray and returns
 * their world positions. Ability later reads that same list, so SearchTarget has to run first or
 * nothing changes. Ability lays copy sprites over the chosen blocks, darkens them, swaps the real
 * colors underneath, then fades the copies out and destroys them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PuzzleGame
{
    /// <summary>
    /// エネミーブロックを変化させる
    /// </summary>
    /// <remarks>
    /// SE:基本無し
    /// </remarks>
    public class SkillBlockChange4Enemy : SkillAbility
    {
        /// <summary> 対象のブロック </summary>
        private List<StackBlock> TargetBlockArray = new List<StackBlock>();
 
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// 使用するエフェクト種類とターゲットを変える
        /// </remarks>
        /// <param name="puzzleCtrl"></param>
        /// <param name="player"></param>
        /// <param name="enemy"></param>
        public SkillBlockChange4Enemy(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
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
            EnemySkillAbillityData data = this.Enemy.Skill.abillity;

            // The stored number is cast to a BlockColor and used as the exact color to match.
            BlockColor color = (BlockColor)data.baseComa;

            List<StackBlock> blocks = new List<StackBlock>();
            StackBlock[,] stackBlocks = this.PuzzleCtrl.blocks;
            for (int x = 0; x < PuzzleController.PuzzleX; x++) {
                // Rows below StockLine are never scanned, so blocks there cannot be chosen.
                for (int y = PuzzleController.StockLine; y < PuzzleController.PuzzleY; y++) {
                    StackBlock block = stackBlocks[x, y];
                    if (block.color == color) {
                        blocks.Add (block);
                    }
                }
            }

            // A positive modifyCount is a fixed count capped at the number of matches: 12 matches
            // with modifyCount 5 give 5, and with modifyCount 20 give 12. Otherwise comaValueRate
            // is a percentage of the matches, e.g. 12 * 30 / 100 = 3.6, which PuzzleRound.ToInt
            // turns into a whole count.
            int targetCount = 0;
            if (data.modifyCount > 0) {
                targetCount = Mathf.Min (blocks.Count, data.modifyCount);
            } else {
                float count = blocks.Count * data.comaValueRate / 100.0f;
                targetCount = PuzzleRound.ToInt (count);
            }

            // When the count is zero the list is not replaced, so a fresh instance keeps its empty
            // list and Ability changes nothing.
            if (targetCount > 0) {
                // Shuffling before taking the first targetCount entries gives a random subset with
                // no block picked twice.
                ShuffleList<StackBlock>.Shuffle (blocks);
                this.TargetBlockArray = blocks.GetRange (0, targetCount);
            }

            return this.TargetBlockArray.Select ((StackBlock block) => {
                return block.gameObject.transform.position;
            }).ToList ();
        }

        /// <summary>
        /// スキル能力
        /// </summary>
        /// <returns></returns>
        override protected IEnumerator Ability()
        {
            BlockColor changeColor = (BlockColor)this.Enemy.Skill.abillity.modifyComa;

            List<GameObject> copylist = new List<GameObject>();
            // The copies are made before SetColor runs, so whatever they take from the blocks
            // reflects the old color.
            this.TargetBlockArray.ForEach ((StackBlock block) => {
                SpriteRenderer copy = block.CreateCopySprite ();
                copylist.Add(copy.gameObject);
            });
            for(int i = 1; i <= 5; ++i)
            {
                // Five steps from 0.45 down to 0.25 gray at full alpha, 0.1 seconds each, about
                // half a second in all.
                float colorValue = 0.5f - 0.05f * i;
                Color color = new Color (colorValue, colorValue, colorValue, 1.0f);
                copylist.ForEach ((GameObject block) => {
                    block.GetComponent<SpriteRenderer> ().color = color;
                });
                yield return new WaitForSeconds (0.1f);
            }

            // The real blocks change only after the darkening ends, while the copies are still
            // fully opaque.
            foreach (StackBlock block in this.TargetBlockArray) {
                block.SetColor (changeColor);
            }

            for(int i = 1; i <= 20; ++i)
            {
                // Gray stays at 0.25, where the darkening ended, while alpha drops from 0.95 to
                // 0.0 over twenty 0.05-second steps, so the copies are fully transparent at i = 20
                // and the new colors show.
                float alpha = 1.0f - 0.05f * i;
                Color color = new Color (0.25f, 0.25f, 0.25f, alpha);
                copylist.ForEach ((GameObject block) => {
                    block.GetComponent<SpriteRenderer> ().color = color;
                });
                yield return new WaitForSeconds (0.05f);
            }
            yield return new WaitForEndOfFrame ();

            // Each copy GameObject is destroyed; the board blocks themselves are kept.
            copylist.ForEach (Object.Destroy);
        }
    }
}
