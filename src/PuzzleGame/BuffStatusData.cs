/*
 * Holds one buff effect on the shared modifier fields; the copy constructor fills a new object
 * field by field, so ticking turns on a copy leaves the source untouched.
 */
using UnityEngine;

namespace PuzzleGame
{
	/// <summary>
	/// バフ効果のデータ
	/// </summary>
	[System.Serializable]
	public class BuffStatusData : ParamsModifierData
	{
		public BuffStatusData() { }
		public BuffStatusData(BuffStatusData data)
		{
			this.isNew = data.isNew;
			this.turnMax = data.turnMax;
			this.turn = data.turn;
			this.hp = data.hp;
			this.atk = data.atk;
			this.def = data.def;
            this.heal = data.heal;
            this.damageCutRate = data.damageCutRate;
            this.damageCut = data.damageCut;
        }
	}
}
