/*
 * Rounds a float to an int with halves going away from zero: 2.5 gives 3, 2.4 gives 2.
 */
using System;

namespace PuzzleGame
{
    public class PuzzleRound
    {
        /// <summary>
        /// 正数に限り四捨五入します
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int ToInt(float value)
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }
    }
}
