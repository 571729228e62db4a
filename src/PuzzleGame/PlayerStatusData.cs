using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PuzzleGame
{
	/// <summary>
	/// プレイヤーキャラクターステータスデータ
	/// </summary>
	[System.Serializable]
	public class PlayerStatusData : ScriptableObject
	{
		public int userHenshinId;
		/// <summary>
		/// 変身ID
		/// </summary>
		public int henshinId;
		/// <summary>
		/// キャラクター名
		/// </summary>
		public string playerName;
		/// <summary>
		/// レベル
		/// </summary>
		public int lv;
		/// <summary>
		/// HP最大値
		/// </summary>
		public int hpMax;
		/// <summary>
		/// HP
		/// </summary>
		public int hp;
		/// <summary>
		/// 攻撃力
		/// </summary>
		public int atk;
		/// <summary>
		/// 防御力
		/// </summary>
		public int def;
		/// <summary>
		/// 回復力
		/// </summary>
		public int heal;
		/// <summary>
		/// キャラ属性
		/// </summary>
		public RalrilioAttr attr;
		/// <summary>
		/// スキルID
		/// </summary>
		public int skillId;

		/// <summary>
		/// スキルの同時発動ターン
		/// </summary>
		public int skillTurnMax;
		/// <summary>
		/// スキルの発動までのターン
		/// </summary>
		public int skillTurn;
		/// <summary>
		/// スキルの封印のターン
		/// </summary>
		public int sealedSkillTurn;

		/// <summary>
		/// スキル効果
		/// </summary>
		public PlayerSkillData skill;

		/// <summary>
		/// 混合スキルの場合の内容
		/// </summary>
		public int[] mixSkillId;

		/// <summary>
		/// 得意属性のプレイヤーキャラクター
		/// </summary>
		public int advantageEnemy1;
		public int advantageEnemy2;
		public int advantageEnemy3;

		/// <summary>
		/// 自分が得意属性のプレイヤーキャラクターに与えるダメージ
		/// </summary>
		public string rateAdvantage1;
		public string rateAdvantage2;
		public string rateAdvantage3;

		/// <summary>
		/// 効果中のバフ一覧
		/// </summary>
		public List<BuffStatusData> buff;

		/// <summary>
		/// 効果中のデバフ一覧
		/// </summary>
		public List<DeBuffStatusData> debuff;

		//外部から効果をバフに追加
		public void AddBuff(BuffStatusData data)
		{
			// Lists are created lazily, so buff and debuff may be null until the first add.
			if(buff == null)
			{
				buff = new List<BuffStatusData>();
			}
			buff.Add(data);
		}
		//外部から効果をデバフに追加
		public void AddDeBuff(DeBuffStatusData data)
		{
			if(debuff == null)
			{
				debuff = new List<DeBuffStatusData>();
			}
			debuff.Add(data);
		}

		//バフとデバフを削除
		public void DeleteBuffAndDebuff()
		{
			// Turns are counted down before the filtering, so an entry reaching 0 is removed in
			// this same call.
			ConsumeTurn();
			DeleteBuff();
			DeleteDeBuff();
		}
		
		//バフの削除処理
		void DeleteBuff()
		{
			if(buff == null)
			{
				return;
			}
			List<BuffStatusData> tmp = new List<BuffStatusData>();
			// The queue walks a snapshot of the list, so the list can be cleared and refilled
			// afterwards. Surviving entries keep their order.
			Queue<BuffStatusData> q = new Queue<BuffStatusData>(buff);
			while(q.Count > 0)
			{
				BuffStatusData data = q.Dequeue();
				// Only entries with turns remaining are kept; 0 and negative counts are dropped.
				if(data.turn > 0)
				{
					tmp.Add(data);
				}
			}
			buff.Clear();
			buff.AddRange(tmp);
		}
		//デバフの削除処理
		void DeleteDeBuff()
		{
			if(debuff == null)
			{
				return;
			}
			List<DeBuffStatusData> tmp = new List<DeBuffStatusData>();
			Queue<DeBuffStatusData> q = new Queue<DeBuffStatusData>(debuff);
			while(q.Count > 0)
			{
				DeBuffStatusData data = q.Dequeue();
				if(data.turn > 0)
				{
					tmp.Add(data);
				}
			}
			debuff.Clear();
			debuff.AddRange(tmp);
		}

		//ターン消費
		void ConsumeTurn()
		{
			if(buff != null)
			{
				foreach(var data in buff)
				{
					// An entry added during this turn is not counted down on its first pass. With
					// turn 1, it survives one pass and is removed on the next.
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
