/*
 * Builds and caches one list of transformation records by left-joining the master change data with
 * the user's owned entries on change_id. Each master row gives one record per owned entry, or one
 * record with default stats when none is owned. Lookups by master id or by user entry id fill the
 * table on first use if it is empty, and Update rebuilds it. The path getters return string.Empty
 * for a missing record. GetChangeData and GetUserChangeData search the raw responses directly and
 * skip the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class HenshinMaster
{
	//====================================================================================================
	//	Class
	//====================================================================================================

	//	変身情報
	public class HenshinRecord
	{
		/// <summary>
		/// Master change id. It repeats in the table when one change is owned more than once, and
		/// GetRecord then returns the first match.
		/// </summary>
		public int ID;
		/// <summary>
		/// User entry id, or 0 when the change is not owned, so GetRecord4Playable(0) returns the
		/// first unowned record.
		/// </summary>
		public int PlayableID;
		public string Name;
		public int No;
		public int Rarity;
		public string ChangeType;

		/// <summary>
		/// Filled from the master element_id.
		/// </summary>
		public int Attr;

		/// <summary>
		/// Both level strings are empty when the change is not owned.
		/// </summary>
		public string Lv;
		public string SkillLv;
		public string IconPath;
		public string ImagePath;

		/// <summary>
		/// Taken from next_lv_happer; 0 when not owned.
		/// </summary>
		public int NextExp;

		public int Hp;
		public int Atk;
		public int Def;
		public int Heal;

		/// <summary>
		/// Each rank defaults to "E" and each rate to "0" when the change is not owned.
		/// </summary>
		public string HpRank;
		public string HpRate;
		public string AtkRank;
		public string AtkRate;
		public string DefRank;
		public string DefRate;
		public string HealRank;
		public string HealRate;

		public int SkillTurn;
		public string MixSkillID;
		/// <summary>
		/// Built from the master skill by PlayerSkillData.Convert during SetChangeTable.
		/// </summary>
		public PuzzleGame.PlayerSkillData Skill;
		public string SkillDesc;

		/// <summary>
		/// Copied from the master advantage_1..3 fields, owned or not.
		/// </summary>
		public int AdvantageEnemy1;
		public int AdvantageEnemy2;
		public int AdvantageEnemy3;
		public string RateAdvantage1;
		public string RateAdvantage2;
		public string RateAdvantage3;
	};

	//====================================================================================================
	//	変数
	//====================================================================================================

	static	List< HenshinRecord >	Table	=	new	List< HenshinRecord >();


	//====================================================================================================
	//	メソッド
	//====================================================================================================
	//-----------------------------------------------
	//	指定変身の情報取得
	//-----------------------------------------------
	public	static	HenshinRecord	GetRecord( int	changeID )
	{
		//********************
		//	不正
		//********************
		if( Table.Count == 0 ) SetChangeTable();

		//********************
		//	正常
		//********************
		return	Table.Find( record => record.ID == changeID );
	}

	//-----------------------------------------------
	//	userChangeIDから変身情報を取得
	//-----------------------------------------------
	public static HenshinRecord GetRecord4Playable(int userChangeID)
	{
		// If the DataManager data is not loaded yet, SetChangeTable adds nothing, this returns
		// null, and the next call tries again.
		if (Table.Count == 0) {
			SetChangeTable();
		}

		// Matching on PlayableID finds the one record for a specific owned entry.
		return Table.Find (record => record.PlayableID == userChangeID);
	}

	//-----------------------------------------------
	//	変身情報の存在確認
	//-----------------------------------------------
	public	static	bool	Exists( int	changeID )
	{
		// Goes by master id, so it is true for an unowned change as long as the master data is
		// loaded.
		return	GetRecord( changeID ) != null;
	}

	//-----------------------------------------------
	//	アイコンのパス取得
	//-----------------------------------------------
	public	static	string	GetIconPath( int	changeID )
	{
		//********************
		//	不正
		//********************
		HenshinRecord	data	=	GetRecord( changeID );
		// A missing record gives string.Empty, not null.
		if( data == null ) return	string.Empty;

		//********************
		//	正常
		//********************
		return	data.IconPath ;
	}

	//-----------------------------------------------
	//	userChangeIDからアイコンのパスを取得
	//-----------------------------------------------
	public static string	GetIconPath4Playable(int	userChangeID)
	{
		// Same lookup as GetIconPath, but keyed by the user entry id.
		HenshinRecord	data =	GetRecord4Playable (userChangeID);
		if( data == null ) return	string.Empty;

		//********************
		//	正常
		//********************
		return	data.IconPath ;
	}

	//-----------------------------------------------
	//	キャラクタ画像のパスを取得
	//-----------------------------------------------
	public	static	string	GetImagePath( int	changeID )
	{
		//********************
		//	不正
		//********************
		HenshinRecord	data	=	GetRecord( changeID );
		if( data == null ) return	string.Empty;

		//********************
		//	正常
		//********************
		return	data.ImagePath ;
	}

	//-----------------------------------------------
	//	userChangeIDからキャラクタ画像のパスを取得
	//-----------------------------------------------
	public static string	GetImagePath4Playable(int	userChangeID)
	{
		// Keyed by the user entry id; an unknown id gives string.Empty.
		HenshinRecord	data =	GetRecord4Playable (userChangeID);
		if( data == null ) return	string.Empty;

		//********************
		//	正常
		//********************
		return	data.ImagePath ;
	}

	//-----------------------------------------------
	//	情報の更新
	//-----------------------------------------------
	public	static	void	Update()
	{
		//********************
		//	読み込み済テーブルのクリア
		//********************
		Table.Clear();

		//********************
		//	変身情報登録
		//********************
		SetChangeTable();
	}

	//-----------------------------------------------
	//	変身データの取得
	//-----------------------------------------------
	public static DataChange_Response GetChangeData(int changeID)
	{
		// Returns null both when the master data is not loaded and when the id is absent.
		if (DataManager.mDataChange == null) return null;
		if (DataManager.mDataChange.response == null) return null;

		// Reads the raw master response, so it works even before the table is built.
		return DataManager.mDataChange.response.Find (data => data.id == changeID);
	}

	//-----------------------------------------------
	//	ユーザ変身データの取得
	//-----------------------------------------------
	public static DataUserchange_Response GetUserChangeData(int userChangeID)
	{
		// Returns null both when the user data is not loaded and when the id is absent.
		if (DataManager.mDataUserChange == null) return null;
		if (DataManager.mDataUserChange.response == null) return null;

		// Matches the user entry id, not change_id.
		return DataManager.mDataUserChange.response.Find (data => data.id == userChangeID);
	}

	//-----------------------------------------------
	//	変身情報を登録
	//-----------------------------------------------
	static	void	SetChangeTable()
	{
		//********************
		//	エラーチェック
		//********************
		if( DataManager.mDataChange 					== null ) return;
		// All four sources must be present. Otherwise the method returns without touching the
		// table, which Update has already cleared.
		if( DataManager.mDataUserChange 			== null ) return;
		// A response may be null even when its container is loaded.
		if( DataManager.mDataChange.response		== null ) return;
		if( DataManager.mDataUserChange.response	== null ) return;

		//********************
		//	登録
		//********************
		//	変身情報を取得
		var	data	=
			from	m	in	DataManager.mDataChange.response
			join	uc	in	DataManager.mDataUserChange.response	on	m.id	equals	uc.change_id	into	own
			select
			new
			{
				// The first projection keeps the master fields plus the group of owned entries;
				// DefaultIfEmpty turns an empty group into a single null.
				ChangeID	=	m.id,
				ChangeName	=	m.name,
				ChangeNum	=	m.no,
				ChangeStar	=	m.rarity,
				IconPath	=	m.thumbnail_path,
				ImagePath	=	m.illust_path,
				FrameNum	=	m.element_id,
				ChangeType	=	m.main_type,
				MixSkillID	=	m.mix_skill_group_id,
				Skill		=	m.skill,

				AdvantageEnemy1	=	m.advantage_1,
				AdvantageEnemy2	=	m.advantage_2,
				AdvantageEnemy3	=	m.advantage_3,
				RateAdvantage1	=	m.rate_advantage_1,
				RateAdvantage2	=	m.rate_advantage_2,
				RateAdvantage3	=	m.rate_advantage_3,

				Own		=	own.DefaultIfEmpty(),
			}
			into	change
			from	uc	in	change.Own
			select
			new
			{
				// This second from flattens the groups. A change owned twice gives two records,
				// and one never owned gives one record where uc is null and the defaults below
				// apply.
				ChangeID	=	change.ChangeID,
				UserChangeID	=	(uc == null) ? 0 : uc.id,
				ChangeName	=	change.ChangeName,
				ChangeNum	=	change.ChangeNum,
				ChangeLv	=	(uc == null) ? string.Empty : uc.change_lv,
				ChangeStar	=	change.ChangeStar,
				ChangeType	=	change.ChangeType,
				IconPath	=	change.IconPath,
				ImagePath	=	change.ImagePath,
				FrameNum	=	change.FrameNum,

				AdvantageEnemy1	=	change.AdvantageEnemy1,
				AdvantageEnemy2	=	change.AdvantageEnemy2,
				AdvantageEnemy3	=	change.AdvantageEnemy3,
				RateAdvantage1	=	change.RateAdvantage1,
				RateAdvantage2	=	change.RateAdvantage2,
				RateAdvantage3	=	change.RateAdvantage3,

				SkillLv		=	(uc == null) ? string.Empty : uc.change_skill_lv,

				NextExp	=	(uc == null) ? 0 : uc.next_lv_happer,

				Hp		=	(uc == null) ? 0 : uc.hp,
				Atk		=	(uc == null) ? 0 : uc.attack,
				Def		=	(uc == null) ? 0 : uc.defense,
				Heal	=	(uc == null) ? 0 : uc.recovery,

				HpRank		=	(uc == null) ? "E" : uc.status_rank_hp,
				HpRate		=	(uc == null) ? "0" : uc.rate_hp,
				AtkRank		=	(uc == null) ? "E" : uc.status_rank_attack,
				AtkRate		=	(uc == null) ? "0" : uc.rate_attack,
				DefRank		=	(uc == null) ? "E" : uc.status_rank_defense,
				DefRate		=	(uc == null) ? "0" : uc.rate_defense,
				HealRank	=	(uc == null) ? "E" : uc.status_rank_recovery,
				HealRate	=	(uc == null) ? "0" : uc.rate_recovery,

				SkillTurn	=	(uc == null) ? 0 : uc.skill_turn,
				MixSkillID	=	change.MixSkillID,
				SKill		=	change.Skill,
				SkillDesc	=	change.Skill.text,
			};

		//	登録
		Table.Clear();
		// The query is deferred and runs only here, after Table.Clear, so it reads the DataManager
		// data as it is now.
		foreach( var	d	in	data )
		{
			// A new record is made for each joined row, so records are not shared between rows.
			HenshinRecord	record	=	new HenshinRecord();

			record.ID	=	d.ChangeID;
			// 0 here marks a change the user does not own.
			record.PlayableID	=	d.UserChangeID;
			record.Name	=	d.ChangeName;
			record.No	=	d.ChangeNum;

			// Lv stays a string, copied as given or empty.
			record.Lv	=	d.ChangeLv;
			record.Rarity	=	d.ChangeStar;
			record.ChangeType	=	d.ChangeType;
			// The element id is stored as Attr.
			record.Attr	=	d.FrameNum;

			record.SkillLv	=	d.SkillLv;
			record.IconPath	=	d.IconPath;
			record.ImagePath	=	d.ImagePath;

			record.NextExp	=	d.NextExp;
			record.Hp	=	d.Hp;
			record.Atk	=	d.Atk;
			record.Def	=	d.Def;
			record.Heal	=	d.Heal;

			record.HpRank	=	d.HpRank;
			record.HpRate	=	d.HpRate;
			record.AtkRank	=	d.AtkRank;
			record.AtkRate	=	d.AtkRate;
			record.DefRank	=	d.DefRank;
			record.DefRate	=	d.DefRate;
			record.HealRank	=	d.HealRank;
			record.HealRate	=	d.HealRate;

			record.SkillTurn	=	d.SkillTurn;
			record.MixSkillID	=	d.MixSkillID;
			// The skill is converted once for each record, so two entries of the same change each
			// get their own converted object.
			record.Skill	=	PuzzleGame.PlayerSkillData.Convert (d.SKill);
			record.SkillDesc	=	d.SkillDesc;

			record.AdvantageEnemy1	=	d.AdvantageEnemy1;
			record.AdvantageEnemy2	=	d.AdvantageEnemy2;
			record.AdvantageEnemy3	=	d.AdvantageEnemy3;
			record.RateAdvantage1	=	d.RateAdvantage1;
			record.RateAdvantage2	=	d.RateAdvantage2;
			// The record is complete once these fields are copied and is then added to the table.
			record.RateAdvantage3	=	d.RateAdvantage3;

			//********************
			Table.Add( record );
			//********************
		}
	}
}
