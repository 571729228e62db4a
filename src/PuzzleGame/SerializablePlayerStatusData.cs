/*
 * Mirrors PlayerStatusData's saved fields in a plain serializable class for the save file.
 * ConvertTo copies each field from a PlayerStatusData; ConvertFrom loads the PlayerStatusData
 * template from Resources, clones it with Instantiate and writes every field back, so the result
 * is a new object and the template is untouched. Both directions assign the same set of fields, so
 * a field added to one must also be added to the other, or it will not survive a save and load.
 */
namespace PuzzleGame
{
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレイヤーステータス情報
/// </summary>
[System.Serializable]
public class SerializablePlayerStatusData
{
    #region 保存用

    /// <summary>
    /// ユーザー変身ID
    /// </summary>
    public int userHenshinId;

    /// <summary>
    /// 変身ID
    /// </summary>
    public int henshinId;

    /// <summary>
    /// プレイヤー名
    /// </summary>
    public string playerName;

    /// <summary>
    /// レベル
    /// </summary>
    public int lv;

    /// <summary>
    /// 最大HP
    /// </summary>
    public int hpMax;

    /// <summary>
    /// HP
    /// </summary>
    public int hp;

    /// <summary>
    ///  ATK
    /// </summary>
    public int atk;

    /// <summary>
    /// DEF
    /// </summary>
    public int def;

    /// <summary>
    /// 回復力
    /// </summary>
    public int heal;

    /// <summary>
    /// 属性
    /// </summary>
    public RalrilioAttr attr;

    /// <summary>
    /// スキルID
    /// </summary>
    public int skillId;

    /// <summary>
    ///スキル最大ターン数（基本3ターン）
    /// </summary>
    public int skillTurnMax;

    /// <summary>
    /// スキルターン
    /// </summary>
    public int skillTurn;

    /// <summary>
    /// スキル封印ターン
    /// </summary>
    public int sealedSkillTurn;

    /// <summary>
    /// バフのリスト
    /// </summary>
    public List<BuffStatusData> buff;	//バフ

    /// <summary>
    /// デバフのリスト
    /// </summary>
    public List<DeBuffStatusData> debuff;	// デバフ

    /// <summary>
    /// スキル
    /// </summary>
    public PlayerSkillData skill;	// スキル

    /// <summary>
    /// 混ぜるスキルID
    /// </summary>
    public int[] mixSkillId;

    // 属性の有利

    /// <summary>
    /// 属性1
    /// </summary>
    public int advantageEnemy1;

    /// <summary>
    /// 属性2
    /// </summary>
    public int advantageEnemy2;


    /// <summary>
    /// 属性3
    /// </summary>
    public int advantageEnemy3;

    /// <summary>
    /// 属性1の差
    /// </summary>
    public string rateAdvantage1;

    /// <summary>
    /// 属性2の差
    /// </summary>
    public string rateAdvantage2;

    /// <summary>
    /// 属性3の差
    /// </summary>
    public string rateAdvantage3;
    #endregion

    /// <summary>
    /// data must be non-null because every field is read from it; reference fields such as buff,
    /// debuff, skill and mixSkillId are shared, not copied, until BinaryFormatter writes them out.
    /// </summary>
    public static SerializablePlayerStatusData ConvertTo(PlayerStatusData data)
    {
        // BinaryFormatter also needs BuffStatusData, DeBuffStatusData and PlayerSkillData to be
        // serializable, or Serialize throws.
        return new SerializablePlayerStatusData
        {
            userHenshinId = data.userHenshinId,
            henshinId = data.henshinId,
            playerName = data.playerName,
            lv = data.lv,
            hpMax = data.hpMax,
            hp = data.hp,
            atk = data.atk,
            def = data.def,
            heal = data.heal,
            attr = data.attr,
            skillId = data.skillId,
            skillTurnMax = data.skillTurnMax,
            skillTurn = data.skillTurn,
            sealedSkillTurn = data.sealedSkillTurn,
            buff = data.buff,
            debuff = data.debuff,
            skill = data.skill,
            mixSkillId = data.mixSkillId,
            advantageEnemy1 = data.advantageEnemy1,
            advantageEnemy2 = data.advantageEnemy2,
            advantageEnemy3 = data.advantageEnemy3,
            rateAdvantage1 = data.rateAdvantage1,
            rateAdvantage2 = data.rateAdvantage2,
            rateAdvantage3 = data.rateAdvantage3
        };
    }

    /// <summary>
    /// Expects a non-null argument, as produced by deserializing a save.
    /// </summary>
    public static PlayerStatusData ConvertFrom(SerializablePlayerStatusData data)
    {
        PlayerStatusData asset = UnityEngine.Resources.Load( "Puzzle/Data/PlayerStatusData" ) as PlayerStatusData;
        // Cloning keeps the writes below off the template asset loaded from Resources; if nothing
        // of type PlayerStatusData is at that path, asset is null and Instantiate throws.
        PlayerStatusData instance = UnityEngine.Object.Instantiate( asset );
        instance.userHenshinId = data.userHenshinId;
        instance.henshinId = data.henshinId;
        instance.playerName = data.playerName;
        instance.lv = data.lv;
        instance.hpMax = data.hpMax;
        instance.hp = data.hp;
        instance.atk = data.atk;
        instance.def = data.def;
        instance.heal = data.heal;
        instance.attr = data.attr;
        instance.skillId = data.skillId;
        instance.skillTurnMax = data.skillTurnMax;
        instance.skillTurn = data.skillTurn;
        instance.sealedSkillTurn = data.sealedSkillTurn;
        // The lists and arrays come straight from the deserialized object, so the returned player
        // owns them.
        instance.buff = data.buff;
        instance.debuff = data.debuff;
        instance.skill = data.skill;
        instance.mixSkillId = data.mixSkillId;
        // The advantage fields are copied as stored, three ints and three rate strings, with no
        // parsing.
        instance.advantageEnemy1 = data.advantageEnemy1;
        instance.advantageEnemy2 = data.advantageEnemy2;
        instance.advantageEnemy3 = data.advantageEnemy3;
        instance.rateAdvantage1 = data.rateAdvantage1;
        instance.rateAdvantage2 = data.rateAdvantage2;
        instance.rateAdvantage3 = data.rateAdvantage3;
        return instance;
    }
}
}
