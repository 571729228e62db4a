/*
 * The serializable form of ProgressionPuzzleData that Save writes and Load reads. ConvertTo walks
 * the object graph and converts the player, each enemy, the puzzle and the result with their own
 * converters; ConvertFrom reverses this into a new ProgressionPuzzleData cloned from its Resources
 * template.
 */
namespace PuzzleGame
{
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SerializableProgressionPuzzleData
{
    #region 保存用

    /// <summary>セーブを行っている位置</summary>
    public int savePosition;

    /// <summary>履歴用ID</summary>
    public string playId;

    /// <summary>背景画像のアトラスパス</summary>
    public string bgPath;

    /// <summary>プレイヤー</summary>
    public SerializablePlayerStatusData player;

    /// <summary>エネミー</summary>
    public List<SerializableEnemyStatusData> enemies;

    /// <summary>パズル</summary>
    public SerializablePuzzleData puzzleData;

    /// <summary>リザルト</summary>
    public SerializablePuzzleResultData result;

    /// <summary>ドロップかどうか</summary>
    public bool isDrop;

    /// <summary>ドロップタイプ</summary>
    public int dropType;

    /// <summary>イベントかかうか</summary>
    public bool isEvent;

    /// <summary>ランキングかどうか</summary>
    public bool isRanking;

    #endregion

    /// <summary>
    /// Enemies are converted in list order, so the saved list keeps their order; an empty list
    /// saves as empty, and a null one throws.
    /// </summary>
    public static SerializableProgressionPuzzleData ConvertTo(ProgressionPuzzleData data)
    {
        SerializableProgressionPuzzleData ret = new SerializableProgressionPuzzleData();
        ret.savePosition = data.savePosition;
        // Each nested converter reads its argument's fields, so player, puzzleData and result must
        // be non-null.
        ret.player = SerializablePlayerStatusData.ConvertTo(data.player);

        List<SerializableEnemyStatusData> enemyDatas = new List<SerializableEnemyStatusData>();
        foreach (var e in data.enemies)
        {
            enemyDatas.Add( SerializableEnemyStatusData.ConvertTo(e) );
        }
        ret.enemies = enemyDatas;

        ret.puzzleData = SerializablePuzzleData.ConvertTo(data.puzzleData);
        ret.result = SerializablePuzzleResultData.ConvertTo(data.result);
        ret.isDrop = data.isDrop;
        ret.dropType = data.dropType;
        ret.isEvent = data.isEvent;
        ret.isRanking = data.isRanking;
        return ret;
    }

    /// <summary>
    /// data comes from BinaryFormatter; a null argument or a null enemies list makes this throw.
    /// </summary>
    public static ProgressionPuzzleData ConvertFrom(SerializableProgressionPuzzleData data)
    {
        ProgressionPuzzleData asset = UnityEngine.Resources.Load("Puzzle/Data/ProgressionPuzzleData") as ProgressionPuzzleData;
        // Instantiate gives a fresh container on each load; Load destroys it after copying its
        // fields out.
        ProgressionPuzzleData instance = UnityEngine.Object.Instantiate(asset);
        instance.savePosition = data.savePosition;
        instance.player = SerializablePlayerStatusData.ConvertFrom(data.player);

        List<EnemyStatusData> enemyDatas = new List<EnemyStatusData>();
        foreach (var e in data.enemies)
        {
            enemyDatas.Add(SerializableEnemyStatusData.ConvertFrom(e));
        }
        instance.enemies = enemyDatas;

        // Unlike the player and enemy converters, the puzzle and result converters write into
        // their loaded Resources assets without cloning them.
        instance.puzzleData = SerializablePuzzleData.ConvertFrom(data.puzzleData);
        instance.result = SerializablePuzzleResultData.ConvertFrom(data.result);
        instance.isDrop = data.isDrop;
        instance.dropType = data.dropType;
        instance.isEvent = data.isEvent;
        instance.isRanking = data.isRanking;
        return instance;
    }
}
}
