/*
 * Chooses which skill, if any, an enemy uses this turn. Tiers are checked in a fixed order:
 * HP-threshold skills, then one-shot turn skills, then repeating turn skills. Choosing a skill
 * also changes it: it is marked used or its counter is reset, so the same object decides what
 * later calls return.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace PuzzleGame
{
	public class EnemySkillCheck {

		public static EnemySkillData FindSkill(EnemyStatusData enemy){
			if(enemy.skills == null){
				return null;
			}
			
			// While skills are sealed, nothing fires, though counters may already have reached
			// their thresholds.
			if(enemy.sealedSkillTurn > 0){
				return null;
			}
			
			List<EnemySkillData> list;
			
			{	//HpRate
				// Converts current HP to a whole percentage. For example, hp 45 of 100 gives 45,
				// and a skill with hpRate 50 or 80 qualifies.
				float rate = (float)enemy.hp / (float)enemy.hpMax;
				
				list = enemy.skills
					.Where(skill => (skill.flag & EnemySkillTriggerType.HP_RATE) == EnemySkillTriggerType.HP_RATE)
						.Where(skill => !skill.skillFinish4Hp)
						.Where(skill => skill.hpRate >= (int)(rate * 100))
						.ToList();
			}
			
			// Sorting by ascending threshold picks the closest threshold that has been crossed.
			// With 50 and 80 both eligible, 50 fires now and 80 is left for a later call.
			list.Sort((skill1, skill2) => skill1.hpRate - skill2.hpRate);
			
			if(list.Count > 0){
				EnemySkillData ret = list[0];
				ret.skillFinish4Hp = true;
				return ret;
			}
			
			{	//Turn
				list = enemy.skills
					.Where(skill => (skill.flag & EnemySkillTriggerType.TURN) == EnemySkillTriggerType.TURN)
						.Where(skill => !skill.skillFinish4Turn)
						.Where(skill => skill.turnCount >= skill.turn)
							.ToList();
			}
			
			if(list.Count > 0){
				// One eligible turn skill is chosen at random. The others stay unused and can fire
				// on later calls.
				ShuffleList<EnemySkillData>.Shuffle(list);
				
				EnemySkillData ret = list[0];
				ret.skillFinish4Turn = true;
				return ret;
			}
			
			{	//Every
				list = enemy.skills
					.Where(skill => (skill.flag & EnemySkillTriggerType.EVERY) == EnemySkillTriggerType.EVERY)
						.Where(skill => skill.turnEveryCount >= skill.turnEvery)
							.ToList();
			}
			
			if(list.Count > 0){
				ShuffleList<EnemySkillData>.Shuffle(list);
				
				EnemySkillData ret = list[0];
				// Resetting the counter makes this skill repeat every turnEvery turns, unlike the
				// one-shot tiers above.
				ret.turnEveryCount = 0;
				return ret;
			}

			return null;
		}
	}
}
