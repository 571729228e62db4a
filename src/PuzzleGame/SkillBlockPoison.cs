/*
 * Sets the poison damage on the puzzle controller and turns a random set of the player's blocks
 * into POISON blocks. SearchTarget only appends a zero vector to the inherited list. Ability
 * gathers blocks from row StockLine up to PuzzleY, keeps those whose color sorts before ATK,
 * shuffles them and takes up to modifyCount of them. It then darkens copy sprites, recolors the
 * real blocks, and fades and destroys the copies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PuzzleGame
{
    /// <summary>
    /// スキル：敵が使った時、ブロックを攻撃にダメージが発生する毒ブロックに変化させる
    /// </summary>
    /// <remarks>
    /// SE:基本無し
    /// </remarks>
    public class SkillBlockPoison : SkillAbility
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
        public SkillBlockPoison(PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy) : base(puzzleCtrl, player, enemy)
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

            // Appends without clearing, so repeated calls grow the list by one zero vector each.
            return TargetPositionArray;
        }

        /// <summary>
        /// スキル能力
        /// </summary>
        /// <returns></returns>
        override protected IEnumerator Ability()
        {
            EnemySkillData skill = this.Enemy.Skill;

            // The damage value is stored on the controller before any block is chosen, so it is
            // set even when no block ends up poisoned.
            this.PuzzleCtrl.PoisonDamage = skill.abillity.poison;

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

            // Only colors ordered before ATK in the enum can be poisoned.
            List<StackBlock> targetBlockArray = blockList.Where ((StackBlock block) => {
                return block.color < BlockColor.ATK;
            }).ToList ();

            ShuffleList<StackBlock>.Shuffle (targetBlockArray);

            // The count is capped at the candidates available: modifyCount 10 with 7 candidates
            // poisons 7, and 0 poisons none.
            int targetCount = skill.abillity.modifyCount;
            if (targetBlockArray.Count < targetCount) {
                targetCount = targetBlockArray.Count;
            }

            // The head of the shuffled list gives a random set of distinct blocks.
            List<StackBlock> poisonList = targetBlockArray.GetRange (0, targetCount);
            List<GameObject> copylist = new List<GameObject>();
            foreach(StackBlock block in poisonList) {
                copylist.Add(block.CreateCopySprite().gameObject);
            }

            for(int i = 1; i <= 5; ++i)
            {
                // Five darkening steps from 0.45 to 0.25 gray, 0.1 seconds apart.
                float colorValue = 0.5f - 0.05f * i;
                Color color = new Color (colorValue, colorValue, colorValue, 1.0f);
                copylist.ForEach ((GameObject block) => {
                   block.GetComponent<SpriteRenderer> ().color = color;
                });
                yield return new WaitForSeconds (0.1f);
            }

            // The swap to POISON happens while the copies are fully opaque, before the fade
            // starts.
            foreach (StackBlock block in poisonList) {
                block.SetColor (BlockColor.POISON);
            }

            for(int i = 1; i <= 20; ++i)
            {
                // A twenty-step fade, alpha 0.95 down to 0, 0.05 seconds apart.
                float alpha = 1.0f - 0.05f * i;
                Color color = new Color (0.25f, 0.25f, 0.25f, alpha);
                copylist.ForEach ((GameObject block) => {
                    block.GetComponent<SpriteRenderer> ().color = color;
                });
                yield return new WaitForSeconds (0.05f);
            }
            yield return new WaitForEndOfFrame ();

            // Destroys only the overlay copies.
            copylist.ForEach (Object.Destroy);
        }
    }
}
