/*
 * Describes one enemy skill: when it fires and what it does. Convert builds these from the
 * server's skill list, turning rate strings into percent integers and setting a trigger bit in
 * flag for each positive HP, turn or every-turn value. CreateFlag rebuilds those bits from the
 * stored values and then calls ModifyFlag, which clears the HP_RATE or TURN bit when the matching
 * skillFinish setting is true. The copy constructor sets the bits the same way but does not call
 * ModifyFlag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PuzzleGame
{
	/// <summary>
	/// 敵スキルデータ
	/// </summary>
	[System.Serializable]
	public class EnemySkillData
	{
		public int id;
		public string skillName;
		public string description;

		/// <summary>
		/// フラグ
		/// </summary>
		public EnemySkillTriggerType flag;
		/// <summary>
		/// HP割合
		/// </summary>
		public int hpRate;
		/// <summary>
		/// スキル発動で同ターン終了
		/// </summary>
		public bool skillFinish4Hp;
		/// <summary>
		/// ターン数
		/// </summary>
		public int turn;
		/// <summary>
		/// 現在の経過ターン
		/// </summary>
		public int turnCount;
		/// <summary>
		/// スキル発動で同ターン終了
		/// </summary>
		public bool skillFinish4Turn;
		/// <summary>
		/// 毎ターン発動
		/// </summary>
		public int turnEvery;
		/// <summary>
		/// 毎ターン経過ターン
		/// </summary>
		public int turnEveryCount;

		/// <summary>
		/// スキル効果
		/// </summary>
		public EnemySkillAbillityData abillity;

		public EnemySkillData() { }
		/// <summary>
		/// flag is not copied from data; it starts empty and gets a bit for each positive hpRate,
		/// turn or turnEvery. abillity is the same object as in data, so a change made through
		/// either copy shows in both.
		/// </summary>
		public EnemySkillData(EnemySkillData data)
		{
			this.id = data.id;
			this.skillName = data.skillName;
			this.description = data.description;
			this.hpRate = data.hpRate;
			this.skillFinish4Hp = data.skillFinish4Hp;
			if(hpRate > 0)
			{
				flag = flag | EnemySkillTriggerType.HP_RATE;
			}
			this.turn = data.turn;
			this.turnCount = data.turnCount;
			this.skillFinish4Turn = data.skillFinish4Turn;
			if(turn > 0)
			{
				flag = flag | EnemySkillTriggerType.TURN;
			}
			this.turnEvery = data.turnEvery;
			this.turnEveryCount = data.turnEveryCount;
			this.abillity = data.abillity;
			if(turnEvery > 0)
			{
				flag = flag | EnemySkillTriggerType.EVERY;
			}
		}

		/// <summary>
		/// データからスキルの発動条件のフラグを生成
		/// </summary>
		public void CreateFlag()
		{
			// Bits are only ORed in, so calling CreateFlag again re-adds any bit ModifyFlag
			// cleared, and ModifyFlag then clears it again.
			if(hpRate > 0)
			{
				flag = flag | EnemySkillTriggerType.HP_RATE;
			}
			if(turn > 0)
			{
				flag = flag | EnemySkillTriggerType.TURN;
			}
			if(turnEvery > 0)
			{
				flag = flag | EnemySkillTriggerType.EVERY;
			}
			ModifyFlag();
		}

		/// <summary>
		/// 発動条件のフラグを補正
		/// </summary>
		public void ModifyFlag()
		{
			//HPのスキル発動タイプで、skillFinish4Hpがtrueならスキルの発動はしない方にする
			if((flag & EnemySkillTriggerType.HP_RATE) == EnemySkillTriggerType.HP_RATE &&
			   skillFinish4Hp)
			{
				// XOR is only reached when the bit is set, so it clears it. Example: flag
				// HP_RATE|TURN with skillFinish4Hp true becomes TURN.
				flag = flag ^ EnemySkillTriggerType.HP_RATE;
			}
			//TURNのスキル発動タイプで、skillFinish4Turnがtrueならスキルの発動はしない方にする
			if((flag & EnemySkillTriggerType.TURN) == EnemySkillTriggerType.TURN &&
			   skillFinish4Turn)
			{
				flag = flag ^ EnemySkillTriggerType.TURN;
			}
		}

		/// <summary>
		/// 外部形式の配列を内部形式に変換
		/// </summary>
		/// <returns>スキルデータ群</returns>
		/// <param name="enemySkills">敵キャラのスキルデータ</param>
		public static List<EnemySkillData> Convert(List<DataEnemy_Response_Skills> enemySkills)
		{
			// A null or empty input yields an empty list rather than null.
			List<EnemySkillData> skillDatas = new List<EnemySkillData>();
			if(enemySkills != null && enemySkills.Count > 0)
			{
				enemySkills.ForEach(delegate (DataEnemy_Response_Skills enemySkill)
				{
					EnemySkillData data = new EnemySkillData();
					data.id = enemySkill.group_id;
					data.skillName = enemySkill.name;
					data.description = enemySkill.description;
					data.hpRate = RateToInt(enemySkill.remaining_hp);
					data.skillFinish4Hp = false;
					if(data.hpRate > 0)
					{
						data.flag = data.flag | EnemySkillTriggerType.HP_RATE;
					}
					data.turn = enemySkill.turn_count;
					// Both counters start at 1 for a fresh skill, and the skillFinish values are
					// false, so ModifyFlag would not clear any bit set here.
					data.turnCount = 1;
					data.skillFinish4Turn = false;
					if(data.turn > 0)
					{
						data.flag = data.flag | EnemySkillTriggerType.TURN;
					}
					data.turnEvery = enemySkill.turn_every;
					data.turnEveryCount = 1;
					if(data.turnEvery > 0)
					{
						data.flag = data.flag | EnemySkillTriggerType.EVERY;
					}

					EnemySkillAbillityData abillity = new EnemySkillAbillityData();
					abillity.wAtkRate = RateToInt(enemySkill.continuous_damage);
					abillity.poison = RateToInt(enemySkill.poison_damage);
					abillity.healRate = RateToInt(enemySkill.recovery_value);
					abillity.modifyCount = enemySkill.modify_count;
					// The server sends these flags as ints; any positive value becomes true.
					abillity.shaffle = (enemySkill.shuffle_flag > 0);
					abillity.isSeal = (enemySkill.seal_flag > 0);
					abillity.turn = enemySkill.keep_turn;
					BuffStatusData buff = new BuffStatusData();
					buff.atk = RateToInt(enemySkill.attack_up);
					buff.def = RateToInt(enemySkill.defense_up);
					// Buff and debuff both start with turn equal to turnMax equal to keep_turn,
					// with isNew left false.
					buff.turnMax = enemySkill.keep_turn;
					buff.turn = enemySkill.keep_turn;
					abillity.buff = buff;
					DeBuffStatusData debuff = new DeBuffStatusData();
					debuff.atk = RateToInt(enemySkill.attack_down);
					debuff.def = RateToInt(enemySkill.defense_down);
					debuff.heal = RateToInt(enemySkill.recovery_down);
					debuff.turnMax = enemySkill.keep_turn;
					debuff.turn = enemySkill.keep_turn;
					abillity.debuff = debuff;
                    abillity.baseComa = enemySkill.base_coma;
                    abillity.modifyComa = enemySkill.modify_coma;
                    abillity.comaValueRate = RateToInt(enemySkill.coma_value);
                    abillity.damageRate = RateToInt(enemySkill.continuous_damage_rate);

					data.abillity = abillity;
					skillDatas.Add(data);
				});
			}
			return skillDatas;
		}

		//取得した文字列を%表示の数値として返す
		static int RateToInt(string num)
		{
			// Scales a decimal ratio to a whole percent, rounding up: "0.25" gives 25, "0.125"
			// gives 12.5 and then 13, and null or empty gives 0.
			float rate = ConvertRate(num);
			return Mathf.CeilToInt(rate * 100);
		}
		//文字列からfloatの値を取得
		static float ConvertRate(string str)
		{
			// A null or empty string means 0. Any other text goes to float.Parse, which reads the
			// server's dot decimal point in the invariant culture and throws on malformed input.
			if(string.IsNullOrEmpty(str))
			{
				return 0;
			}
			return float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
