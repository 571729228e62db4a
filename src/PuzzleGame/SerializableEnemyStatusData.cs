/*
 * Mirrors the saved fields of EnemyStatusData in a plain serializable class for BinaryFormatter.
 * ConvertTo copies an EnemyStatusData field by field; ConvertFrom clones the EnemyStatusData asset
 * from Resources and overwrites its fields, so a saved enemy comes back as a new object.
 */
namespace PuzzleGame
{
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敵ステータス情報
/// </summary>
[System.Serializable]
public class SerializableEnemyStatusData
{
    /// <summary>
    /// ID
    /// </summary>
    public int id;

    /// <summary>
    /// ファイル名
    /// </summary>
    public string fileName;

    /// <summary>
    /// 最大HP
    /// </summary>
    public int hpMax;

    /// <summary>
    /// 現在HP
    /// </summary>
    public int hp;

    /// <summary>
    /// ATK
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
    /// スキル封印のターン
    /// </summary>
    public int sealedSkillTurn;

    /// <summary>
    /// バフのリスト
    /// </summary>
    public List<BuffStatusData> buff;

    /// <summary>
    /// デバフのリスト
    /// </summary>
    public List<DeBuffStatusData> debuff;	// デバフ
    /// <summary>
    /// BinaryFormatter throws on any non-serializable object in the graph, so the buff, debuff and
    /// skill element types must be serializable too.
    /// </summary>
    public List<EnemySkillData> skills;		// キャラが持っているスキルリスト

    public static SerializableEnemyStatusData ConvertTo(EnemyStatusData data)
    {
        // The lists are assigned by reference, so until it is serialized this copy shares them
        // with the source enemy.
        return new SerializableEnemyStatusData
        {
            id = data.id,
            fileName = data.fileName,
            hpMax = data.hpMax,
            hp = data.hp,
            atk = data.atk,
            def = data.def,
            heal = data.heal,
            attr = data.attr,
            buff = data.buff,
            debuff = data.debuff,
            skills = data.skills,
            sealedSkillTurn = data.sealedSkillTurn
        };
    }

    public static EnemyStatusData ConvertFrom(SerializableEnemyStatusData data)
    {
        EnemyStatusData asset = UnityEngine.Resources.Load( "Puzzle/Data/EnemyStatusData" ) as EnemyStatusData;
        // Instantiate copies the asset so the template loaded from Resources is left unchanged;
        // Resources.Load returns null if the path holds no EnemyStatusData, and Instantiate then
        // throws.
        EnemyStatusData instance = UnityEngine.Object.Instantiate( asset );
        instance.id = data.id;
        instance.fileName = data.fileName;
        instance.hpMax = data.hpMax;
        instance.hp = data.hp;
        instance.atk = data.atk;
        instance.def = data.def;
        instance.heal = data.heal;
        instance.attr = data.attr;
        instance.buff = data.buff;
        instance.debuff = data.debuff;
        instance.skills = data.skills;
        instance.sealedSkillTurn = data.sealedSkillTurn;
        return instance;
    }
}
}
