/*
 * Holds the puzzle scene's sprites in fixed arrays, which the Load coroutine fills from Resources
 * folders, and hands them out by index through the getters. Load has to finish before a getter is
 * used; the scene's setup coroutines wait for it before building the board.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace PuzzleGame
{
    public class PuzzleResourceManager : MonoSingleton<PuzzleResourceManager>
    {
        /// <summary>
        /// Fixed sizes: a folder with more sprites than its array throws in LoadTex, while fewer
        /// leaves the remaining slots null. Only EnemyTex is sized from what was loaded.
        /// </summary>
        readonly Sprite[] BlockTex = new Sprite[9];
        Sprite[] EnemyTex;
        readonly Sprite[] ComboNumTex = new Sprite[10];
        readonly Sprite[] AtkNumTex = new Sprite[10];
        readonly Sprite[] PuzzleMsgTex = new Sprite[7];
        readonly Sprite[] TimeTex = new Sprite[7];
        readonly Sprite[] ParamsTex = new Sprite[3];

        void Start()
        {
        }

        public IEnumerator Load()
        {
            yield return StartCoroutine(LoadTex());
        }

        IEnumerator LoadTex()
        {
            // One folder is loaded per frame, with a yield between folders to spread the work.
            // Sprites are stored in the order LoadAll returns them, so an index means a position
            // in that order.
            Sprite[] sprites = Resources.LoadAll<Sprite>("Puzzle/Tps/blocks");
            for (int i = 0; i < sprites.Length; i++)
            {
                BlockTex[i] = sprites[i];
            }

            yield return null;

            sprites = Resources.LoadAll<Sprite>("Puzzle/Tps/combo_number");
            for (int i = 0; i < sprites.Length; i++)
            {
                ComboNumTex[i] = sprites[i];
            }

            yield return null;

            sprites = Resources.LoadAll<Sprite>("Puzzle/Tps/score_number");
            for (int i = 0; i < sprites.Length; i++)
            {
                AtkNumTex[i] = sprites[i];
            }

            yield return null;

            sprites = Resources.LoadAll<Sprite>("Puzzle/Tps/enemies");
            EnemyTex = new Sprite[sprites.Length];
            for (int i = 0; i < sprites.Length; i++)
            {
                EnemyTex[i] = sprites[i];
            }

            yield return null;

            sprites = Resources.LoadAll<Sprite>("Puzzle/Tps/puzzle_text");
            for (int i = 0; i < sprites.Length; i++)
            {
                PuzzleMsgTex[i] = sprites[i];
            }

            yield return null;

            sprites = Resources.LoadAll<Sprite>("Puzzle/Tps/puzzle_time");
            for (int i = 0; i < sprites.Length; i++)
            {
                TimeTex[i] = sprites[i];
            }

            yield return null;

            sprites = Resources.LoadAll<Sprite>("Puzzle/Tps/puzzle_battle_status");
            for (int i = 0; i < sprites.Length; i++)
            {
                ParamsTex[i] = sprites[i];
            }
        }

        public Sprite GetBlockSprite(BlockColor color)
        {
            // NONE gives no sprite; any other color indexes BlockTex by its enum value, so those
            // values must stay below 9.
            if (color == BlockColor.NONE)
            {
                return null;
            }
            return BlockTex[(int)color];
        }

        public Sprite GetNumberSprite4Combo(int num)
        {
            // num is a single digit, since the array has 10 slots and values outside 0 to 9 throw.
            return ComboNumTex[num];
        }

        public Sprite GetNumberSprite4Atk(int num)
        {
            return AtkNumTex[num];
        }

        [Obsolete]
        public Sprite GetEnemy(int id)
        {
            // EnemyTex is null until Load has run, so calling this earlier throws.
            return EnemyTex[id];
        }

        public Sprite GetMsgTex(int num)
        {
            return PuzzleMsgTex[num];
        }

        public Sprite GetTimeTex(int num)
        {
            return TimeTex[num];
        }

        public Sprite GetParamsTex(int num)
        {
            return ParamsTex[num];
        }
    }
}
