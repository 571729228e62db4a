/*
 * Plain serializable copy of PuzzleResultData's quest id, titles, damage, turn, combo, block and
 * score figures, and its ranking and failure flags. ConvertTo copies them out of a
 * PuzzleResultData; ConvertFrom writes them back onto the PuzzleResultData asset from Resources.
 */
namespace PuzzleGame
{
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// パズルリザルトデータ保存用
/// </summary>
[System.Serializable]
public class SerializablePuzzleResultData
{
    #region データクラス

    /// <summary>
    /// クエストID
    /// </summary>
    public int questId;

    /// <summary>
    /// タイトル
    /// </summary>
    public string title;

    /// <summary>
    /// サブタイトル
    /// </summary>
    public string subTitle;

    /// <summary>
    /// ダメージ
    /// </summary>
    public int damage;

    /// <summary>
    /// 攻撃ターン
    /// </summary>
    public int atkTurn;

    /// <summary>
    /// コンボ数
    /// </summary>
    public int combo;

    /// <summary>
    /// ブロック数
    /// </summary>
    public int blocks;

    /// <summary>
    /// 基礎スコア
    /// </summary>
    public int baseScore;

    /// <summary>
    /// ランキングイベントかどうか
    /// </summary>
    public bool isRanking;
    /// <summary>
    /// 失敗かどうか
    /// </summary>
    public bool isFaild;
    #endregion

    /// <summary>
    /// Reads every field of data, so a null result throws; ProgressionPuzzleData.PlayId later reads
    /// questId from the restored object.
    /// </summary>
    public static SerializablePuzzleResultData ConvertTo(PuzzleResultData data)
    {
        return new SerializablePuzzleResultData
        {
            questId = data.questId,
            title = data.title,
            subTitle = data.subTitle,
            damage = data.damage,
            atkTurn = data.atkTurn,
            combo = data.combo,
            blocks = data.blocks,
            baseScore = data.baseScore,
            isRanking = data.isRanking,
            isFaild = data.isFaild,
        };
    }

    public static PuzzleResultData ConvertFrom(SerializablePuzzleResultData data)
    {
        // The loaded asset itself is modified and returned, not a clone; if the path holds no
        // PuzzleResultData, asset is null and the next line throws.
        PuzzleResultData asset = UnityEngine.Resources.Load("Puzzle/Data/PuzzleResultData") as PuzzleResultData;
        asset.questId = data.questId;
        asset.title = data.title;
        asset.subTitle = data.subTitle;
        asset.damage = data.damage;
        asset.atkTurn = data.atkTurn;
        asset.combo = data.combo;
        asset.blocks = data.blocks;
        asset.baseScore = data.baseScore;
        // isRanking is restored here as well as on the outer save data, so both copies come back.
        asset.isRanking = data.isRanking;
        asset.isFaild = data.isFaild;
        return asset;
    }
}
}
