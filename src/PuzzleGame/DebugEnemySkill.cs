/*
 * Builds a fresh list of five hard-coded enemy skills on every call: one keyed to an HP rate, two
 * to a turn count and two to a turnEvery interval, each with one ability set. CreateFlag is called
 * on each skill only after its trigger fields and ability are assigned.
 */
namespace PuzzleGame
{
using System.Collections.Generic;


public class DebugEnemySkill
{
	public static List<EnemySkillData> GetSkills()
	{
		List<EnemySkillData> retList = new List<EnemySkillData>();

		// 敵回復スキル(HP40%以下で派生、1回のみ)
		EnemySkillData skill1 = new EnemySkillData();
		skill1.id = 8;
		skill1.skillName = "回復";
		skill1.description = "";
		skill1.hpRate = 40;
		skill1.skillFinish4Hp = false;
		skill1.abillity = new EnemySkillAbillityData();
		// Each skill sets only the ability field it uses; the rest keep their defaults from the
		// new EnemySkillAbillityData.
		skill1.abillity.healRate = 50;
		skill1.CreateFlag();

		// 敵バフスキル(2ターン以下で派生、1回のみ)
		EnemySkillData skill2 = new EnemySkillData();
		skill2.id = 6;
		skill2.skillName = "バフ";
		skill2.description = "3ターンの間、敵の攻撃UP！";
		skill2.turn = 2;
		skill2.skillFinish4Turn = false;
		skill2.abillity = new EnemySkillAbillityData();
		skill2.abillity.buff = new BuffStatusData();
		skill2.abillity.buff.atk = 20;
		skill2.abillity.buff.turnMax = 3;
		skill2.abillity.buff.turn = 3;
		skill2.CreateFlag();

		// 敵スキル封印スキル(5ターン以下で派生、1回のみ)
		EnemySkillData skill3 = new EnemySkillData();
		skill3.id = 5;
		skill3.skillName = "スキル封印";
		skill3.description = "3ターンの間、プレイヤーの秘儀封印！";
		skill3.turn = 5;
		skill3.skillFinish4Turn = false;
		skill3.abillity = new EnemySkillAbillityData();
		skill3.abillity.isSeal = true;
		skill3.CreateFlag();

		// 敵デバフスキル(4ターンごとに毎回)
		EnemySkillData skill4 = new EnemySkillData();
		skill4.id = 7;
		skill4.skillName = "デバフ";
		skill4.description = "3ターンの間、プレイヤーの攻撃DOWN！";
		skill4.turnEvery = 4;
		skill4.abillity = new EnemySkillAbillityData();
		skill4.abillity.debuff = new DeBuffStatusData();
		skill4.abillity.debuff.atk = 20;
		skill4.abillity.debuff.turnMax = 3;
		skill4.abillity.debuff.turn = 3;
		skill4.CreateFlag();

		// 敵2回攻撃スキル(3ターンごとに毎回)
		EnemySkillData skill5 = new EnemySkillData();
		skill5.id = 9;
		skill5.skillName = "2回攻撃";
		skill5.description = "";
		skill5.turnEvery = 3;
		skill5.abillity = new EnemySkillAbillityData();
		skill5.abillity.wAtkRate = 80;
		skill5.CreateFlag();


		// Added in build order, so the ids come out as 8, 6, 5, 7, 9 rather than sorted.
		retList.Add(skill1);
		retList.Add(skill2);
		retList.Add(skill3);
		retList.Add(skill4);
		retList.Add(skill5);

		return retList;
	}
}
}
