/*
 * Turns one server skill record into the player's skill data. Convert copies ids and text, scales
 * rate strings into percent integers, and builds up to three buff or debuff modifiers from the
 * place and rate pairs. GetBuffDebuffData picks a buff or a debuff by effect id and returns null
 * for any other effect, so the three slots are either all set or all null. Each modifier sets at
 * most one stat, chosen by matching its place string against the ATK, DEF, HEAL or DAMAGE text.
 */
using UnityEngine;

namespace PuzzleGame
{
	/// <summary>
	/// プレイヤースキルデータ
	/// </summary>
	[System.Serializable]
	public class PlayerSkillData
	{
		const string ATK = "センス";
		const string DEF = "忍耐";
		const string HEAL = "回復力";
		const string DAMAGE = "ダメージ";

		public int id;
		/// <summary>
		/// スキルグループID
		/// 
		/// スキル効果の種類
		/// </summary>
		public int skillGroupId;
		public string skillName;
		public string description;
		
		public SkillEffectType effect;
		public int damageRate;
		public int damageValue;
		public int healRate;
		public int healValue;
		public float over_time;
		public int keepTurn;
		public ParamsModifierData buffDebuff1;
		public ParamsModifierData buffDebuff2;
		public ParamsModifierData buffDebuff3;
		public BlockColor targetColor;
		public BlockColor changeColor;
		public int blockCountRate;
		public int blockCount;
		public bool isSeal;

		/// <summary>
		/// スキルデータの変換
		/// </summary>
		/// <returns>スキルデータ1つ分</returns>
		/// <param name="data">サーバから取得したスキルデータ</param>
		public static PlayerSkillData Convert(DataChange_Response_Skill data)
		{
			PlayerSkillData skill = new PlayerSkillData();
			skill.id = data.id;
			skill.skillGroupId = data.skill_group_id;
			skill.skillName = data.name;
			skill.description = data.text;
			
			// effect_id here, and base_coma and modify_coma below, are cast straight to enums, so
			// a value outside those enums is kept as an unnamed enum value.
			skill.effect = (SkillEffectType)data.effect_id;
			skill.damageRate = RateToInt(data.damage_value_rate);
			skill.damageValue = data.damage_value_number;
			skill.healRate = RateToInt(data.recovery_value_rate);
			skill.healValue = data.recovery_value_number;
			// Unlike the other rates, over_time keeps the parsed ratio as a float, with no percent
			// scaling.
			skill.over_time = ConvertRate(data.over_time);
			skill.keepTurn = data.keep_turn;
			skill.buffDebuff1 = GetBuffDebuffData(data.effect_id, 
			                            data.updown_place_1, data.updown_value_rate_1, data.keep_turn);
			skill.buffDebuff2 = GetBuffDebuffData(data.effect_id, 
			                            data.updown_place_2, data.updown_value_rate_2, data.keep_turn);
			skill.buffDebuff3 = GetBuffDebuffData(data.effect_id, 
			                            data.updown_place_3, data.updown_value_rate_3, data.keep_turn);
			skill.targetColor = (BlockColor)data.base_coma;
			// Only the first modifier receives the target block color; the other two keep
			// targetBlock at -1 from its initializer.
			if(skill.buffDebuff1 != null)
			{
				skill.buffDebuff1.targetBlock = data.base_coma;
			}
			skill.changeColor = (BlockColor)data.modify_coma;
			skill.blockCountRate = RateToInt(data.coma_value_rate);
			skill.blockCount = data.coma_value_number;
			
			skill.isSeal = (data.skill_group_id == (int)SkillType.SEAL);	//スキル封印したら16が渡ってくる
			return skill;
		}
		
		/// <summary>
		/// バフかデバフのデータを取得
		/// </summary>
		/// <returns>バフかデバフのデータ</returns>
		static ParamsModifierData GetBuffDebuffData(int effectId, string type, string rate, int turn)
		{
			SkillEffectType se = (SkillEffectType)effectId;
			switch(se)
			{
			case SkillEffectType.BUFF: return GetBuffData(type, rate, turn);
			case SkillEffectType.DEBUFF: return GetDeBuffData(type, rate, turn);
			default: return null;
			}
		}

		/// <summary>
		/// バフの種類を取得
		/// </summary>
		/// <returns>バフのデータ</returns>
		/// <param name="type">Type.</param>
		/// <param name="rate">rate.</param>
		/// <param name="turn">Turn.</param>
		static BuffStatusData GetBuffData(string type, string rate, int turn)
		{
			BuffStatusData buff = new BuffStatusData();
			// turn and turnMax both start at keep_turn, and isNew stays false. A place string
			// matching no constant still returns a modifier with only its turn values set.
			buff.turn = turn;
			buff.turnMax = turn;
			switch(type)
			{
			case ATK: buff.atk = RateToInt(rate); break;
			case DEF: buff.def = RateToInt(rate); break;
			case HEAL: buff.heal = RateToInt(rate); break;
            case DAMAGE: buff.blockPower = RateToInt(rate); break;
			}
			return buff;
		}
		
		static DeBuffStatusData GetDeBuffData(string type, string rate, int turn)
		{
			DeBuffStatusData debuff = new DeBuffStatusData();
			debuff.turn = turn;
			debuff.turnMax = turn;
			switch(type)
			{
			// Debuffs have no DAMAGE case, so that place string leaves every stat at 0.
			case ATK: debuff.atk = RateToInt(rate); break;
			case DEF: debuff.def = RateToInt(rate); break;
			case HEAL: debuff.heal = RateToInt(rate); break;
			}
			return debuff;
		}
		
		//取得した文字列を%表示の数値として返す
		static int RateToInt(string num)
		{
			// Example: "1.5" gives 150, and "0.125" gives 13 because 12.5 rounds up.
			float rate = ConvertRate(num);
			return Mathf.CeilToInt(rate * 100);
		}
		//文字列からfloatの値を取得
		static float ConvertRate(string str)
		{
			// An empty or null value means 0. The server writes a dot as the decimal point, so the
			// text is read in the invariant culture. Malformed text throws from float.Parse.
			if(string.IsNullOrEmpty(str))
			{
				return 0;
			}
			return float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
