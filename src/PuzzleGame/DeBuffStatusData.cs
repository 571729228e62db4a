/*
 * Holds one debuff effect on the shared modifier fields; the copy constructor gives a separate
 * instance whose turns tick independently.
 */
using UnityEngine;

namespace PuzzleGame
{
	/// <summary>
	/// デバフ効果のデータ
	/// </summary>
	[System.Serializable]
	public class DeBuffStatusData : ParamsModifierData
	{
		public DeBuffStatusData() { }
		public DeBuffStatusData(DeBuffStatusData data)
		{
			this.isNew = data.isNew;
			this.turnMax = data.turnMax;
			this.turn = data.turn;
			this.hp = data.hp;
			this.atk = data.atk;
			this.def = data.def;
			this.heal = data.heal;
		}
	}
}
