/*
 * Reshuffles the whole player board when the skill's shaffle flag is set, and does nothing
 * otherwise. SearchTarget only appends a zero vector. Ability records every block from StockLine
 * up, with its color and any non-NORMAL status, and lays a copy sprite over it. After the copies
 * darken, each block gets a fresh color from a BlockFeeder and NORMAL status. The old JAMMER count
 * and the old non-NORMAL statuses are then dealt back onto randomly chosen blocks, and the copies
 * fade and are destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PuzzleGame
{
    /// <summary>
    /// エネミーブロックを入れ替える
    /// </summary>
    /// <remarks>
    /// SE:基本無し
    /// </remarks>
    public class SkillBlockShuffle4Enemy : SkillAbility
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
        public SkillBlockShuffle4Enemy(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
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

            return TargetPositionArray;
        }

        /// <summary>
        /// スキル能力
        /// </summary>
        /// <returns></returns>
        override protected IEnumerator Ability()
        {
            EnemySkillData skill = this.Enemy.Skill;
            // When the flag is false the coroutine ends at once, with no animation.
            if (skill.abillity.shaffle)
            {
                StackBlock[,] blocks = PuzzleCtrl.blocks;

                List<StackBlock> targetBlockArray = new List<StackBlock>();
                List<BlockColor> colors = new List<BlockColor>();
                List<GameObject> copylist = new List<GameObject>();
                List<BlockStatus> statusList = new List<BlockStatus>();
                for (int x = 0; x < PuzzleController.PuzzleX; x++)
                {
                    for (int y = PuzzleController.StockLine; y < PuzzleController.PuzzleY; y++)
                    {
                        StackBlock block = blocks[x, y];
                        targetBlockArray.Add(block);
                        colors.Add(block.color);
                        // Only non-NORMAL statuses are kept, so the list length is how many blocks
                        // get a status back later.
                        if (block.status != BlockStatus.NORMAL) {
                            statusList.Add (block.status);
                        }

                        // Every scanned block gets a copy, not just the ones that will change.
                        SpriteRenderer spr = block.CreateCopySprite();
                        copylist.Add(spr.gameObject);
                    }
                }

                // Darkening here uses 0.05-second steps, so it takes about a quarter second.
                for (int i = 1; i <= 5; ++i)
                {
                    float colorValue = 0.5f - 0.05f * i;
                    Color color = new Color(colorValue, colorValue, colorValue, 1.0f);
                    copylist.ForEach((GameObject copyBlock) => {
                        copyBlock.GetComponent<SpriteRenderer>().color = color;
                    });
                    yield return new WaitForSeconds(0.05f);
                }

                // Shuffling first makes the feeder visit the blocks in random order.
                ShuffleList<StackBlock>.Shuffle(targetBlockArray);

                var feeder = new BlockFeeder(PuzzleCtrl);
                foreach (StackBlock target in targetBlockArray) {
                    // Each block is reset to NORMAL with a color chosen for its place coordinates,
                    // which clears the statuses recorded above.
                    target.SetColorAndStatus(feeder.GetNextColorShaffle(target.place.x, target.place.y), BlockStatus.NORMAL);
                }

                // Counts how many JAMMER blocks existed before the reset; e.g. 3 jammers means 3
                // random blocks are set back to JAMMER.
                Queue<BlockColor> jammers = new Queue<BlockColor> (colors.Where ((BlockColor c) => {
                    return c == BlockColor.JAMMER;
                }).ToList ());
                if (jammers.Count > 0) {
                    // A new shuffle picks the jammer blocks. The count cannot exceed the list size
                    // because the jammers came from these same blocks.
                    ShuffleList<StackBlock>.Shuffle (targetBlockArray);
                    List<StackBlock> jammerList = targetBlockArray.GetRange (0, jammers.Count);
                    foreach (StackBlock block in jammerList) {
                        block.SetColor (jammers.Dequeue());
                    }
                }

                //直接弄らず、Queue に突っ込む
                Queue<BlockStatus> statusQueue = new Queue<BlockStatus> (statusList);
                // Statuses are dealt after another shuffle, so a block may receive a status and
                // also be a jammer. SetColorAndStatus is passed the block's current color, which
                // keeps the feeder or jammer color.
                if (statusQueue.Count > 0) {
                    ShuffleList<StackBlock>.Shuffle (targetBlockArray);
                    List<StackBlock> statuses = targetBlockArray.GetRange (0, statusQueue.Count);
                    foreach (StackBlock block in statuses) {
                        block.SetColorAndStatus(block.color, statusQueue.Dequeue());
                    }
                }

                // The copies fade out over twenty 0.05-second steps before they are destroyed.
                for (int i = 1; i <= 20; ++i)
                {
                    float alpha = 1.0f - 0.05f * i;
                    Color color = new Color(0.25f, 0.25f, 0.25f, alpha);
                    copylist.ForEach((GameObject copyBlock) =>
                    {
                        copyBlock.GetComponent<SpriteRenderer>().color = color;
                    });
                    yield return new WaitForSeconds(0.05f);
                }
                copylist.ForEach(Object.Destroy);
            }
        }
    }
}
