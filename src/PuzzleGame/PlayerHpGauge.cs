/*
 * Forwards heals and damage to the inherited gauge animation as signed changes.
 */
using UnityEngine;
namespace PuzzleGame
{
	public class PlayerHpGauge : GaugeController {
		public override void CountUp(int value){
			anim.UpdateGauge(value);
		}

		public override void CountDown(int value){
			anim.UpdateGauge(-1 * value);
		}
	}
}
