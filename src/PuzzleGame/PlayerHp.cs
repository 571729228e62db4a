/*
 * Keeps a player HP gauge and a digit counter in step by passing each change to both. The
 * counter's value decides current HP and death.
 */
using UnityEngine;
using UnityEngine.UI;
namespace PuzzleGame
{
	public class PlayerHp : MonoBehaviour {

		private PlayerHpGauge gauge;
		private PlayerHpCounter counter;

		public bool IsDead{
			get{
				// Death is read from the counter, which clamps at 0, so any damage at least equal
				// to the remaining HP counts.
				return counter.Now == 0;
			}
		}
		
		public int HpNow{
			get{
				return counter.Now;
			}
		}
		
		void Awake(){
			gauge = this.transform.FindChild("PlayerHpGauge").GetComponent<PlayerHpGauge>();
			counter = this.transform.FindChild("PlayerHpCounter").GetComponent<PlayerHpCounter>();
		}

		public void SetUp(int max, int value) {
			this.gauge.SetUp(max, value);
			this.counter.SetUp(max, value);
		}

		public void Heal(int value){
			SoundManager.PlaySE(SE.PUZZLE_RECOVERY);
			
			this.gauge.CountUp(value);
			
			this.counter.UpdateGauge(value);
		}
		
		public void Damage(int value){
			this.gauge.CountDown(value);
			// The counter takes a signed change, so damage is negated here.
			this.counter.UpdateGauge(-1 * value);
		}
	}
}
