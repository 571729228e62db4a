/*
 * Holds one enemy's battle stats, its active buffs and debuffs, and its skills. CommitOrigin
 * copies a given status into the asset loaded from Resources, building fresh buff, debuff and
 * skill objects through their copy constructors. Each DeleteBuffAndDebuff call advances the effect
 * timers and then drops the effects whose turn has run out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace PuzzleGame
{
	/// <summary>
	/// 敵キャラクターのステータスデータ
	/// </summary>
	[System.Serializable]
	public class EnemyStatusData : ScriptableObject
	{
		public int id;
		public string fileName;
		public int hpMax;
		public int hp;
		public int atk;
		public int def;
		public int heal;
		public RalrilioAttr attr;
		public int sealedSkillTurn;
		public List<BuffStatusData> buff;
		public List<DeBuffStatusData> debuff;
		public List<EnemySkillData> skills;
		
		//上のデータをとりあえずアセットに保存しておく
		public static void CommitOrigin(EnemyStatusData data)
		{
			// Overwrites the fields of the loaded asset instance; data.buff, data.debuff and
			// data.skills must not be null, because foreach over null throws.
			EnemyStatusData origin = Resources.Load("Puzzle/Data/EnemyStatusData") as EnemyStatusData;
			origin.id = data.id;
			origin.fileName = data.fileName;
			origin.hpMax = data.hpMax;
			origin.hp = data.hp;
			origin.atk = data.atk;
			origin.def = data.def;
			origin.heal = data.heal;
			origin.attr = data.attr;
			origin.sealedSkillTurn = data.sealedSkillTurn;
			origin.buff = new List<BuffStatusData>();
			foreach (BuffStatusData buff in data.buff)
			{
				origin.buff.Add (new BuffStatusData (buff));
			}
			origin.debuff = new List<DeBuffStatusData>();
			foreach (DeBuffStatusData debuff in data.debuff)
			{
				origin.debuff.Add (new DeBuffStatusData (debuff));
			}
			origin.skills = new List<EnemySkillData>();
			foreach (EnemySkillData skill in data.skills)
			{
				origin.skills.Add (new EnemySkillData (skill));
			}
		}

		/// <summary>
		/// バフの追加
		/// </summary>
		/// <param name="data">BuffStatusData.</param>
		public void AddBuff(BuffStatusData data)
		{
			if(buff == null)
			{
				buff = new List<BuffStatusData>();
			}
			buff.Add(data);
		}

		/// <summary>
		/// デバフの追加
		/// </summary>
		/// <param name="data">BuffStatusData.</param>
		public void AddDeBuff(DeBuffStatusData data)
		{
			if(debuff == null)
			{
				debuff = new List<DeBuffStatusData>();
			}
			debuff.Add(data);
		}

		/// <summary>
		/// BuffとDeBuffの削除
		/// </summary>
		public void DeleteBuffAndDebuff()
		{
			// Timers must tick before the filter runs. Example: a buff added with isNew true and
			// turn 2 keeps 2 on the first call, drops to 1 on the second, and reaches 0 and is
			// removed on the third.
			ConsumeTurn();
			DeleteBuff();
			DeleteDeBuff();
		}

		/// <summary>
		/// Buffの削除
		/// </summary>
		void DeleteBuff()
		{
			if(buff == null)
			{
				return;
			}
			List<BuffStatusData> tmp = new List<BuffStatusData>();
			// Where is lazy, so the matches are copied into tmp before Clear empties the list the
			// query reads from.
			var data = buff.Where(d => d.turn > 0);
			if(data != null && data.Count() > 0)
			{
				tmp.AddRange(data.ToList());
			}
			buff.Clear();
			buff.AddRange(tmp);
		}

		/// <summary>
		/// DeBuffの削除
		/// </summary>
		void DeleteDeBuff()
		{
			if(debuff == null)
			{
				return;
			}
			List<DeBuffStatusData> tmp = new List<DeBuffStatusData>();
			var data = debuff.Where(d => d.turn > 0);
			if(data != null && data.Count() > 0)
			{
				tmp.AddRange(data.ToList());
			}
			debuff.Clear();
			debuff.AddRange(tmp);
		}

		/// <summary>
		/// ターンの消費処理
		/// </summary>
		void ConsumeTurn()
		{
			if(buff != null)
			{
				foreach(var data in buff)
				{
					// A newly added effect loses only its isNew mark on this step, so the turn it
					// was added in does not count against it.
					if(data.isNew)
					{
						data.isNew = false;
					}else {
						data.turn--;
					}
				}
			}
			if(debuff != null)
			{
				foreach(var data in debuff)
				{
					if(data.isNew)
					{
						data.isNew = false;
					}else {
						data.turn--;
					}
				}
			}
		}
	}
}
