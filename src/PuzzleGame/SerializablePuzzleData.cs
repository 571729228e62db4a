/*
 * Plain serializable copy of PuzzleData: timing, turn and battle counters, per-color block counts,
 * the board's color and status grids, and poison damage. ConvertTo builds one from a PuzzleData,
 * and ConvertFrom writes one back into the PuzzleData asset from Resources.
 */
namespace PuzzleGame
{
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// パズルデータ保存用
/// </summary>
[System.Serializable]
public class SerializablePuzzleData
{
    #region データクラス
    /// <summary>
    /// 背景パス
    /// </summary>
    public string bgPath;

    /// <summary>
    /// 最大制限時間
    /// </summary>
    public float maxTime;

    /// <summary>
    /// 追加制限時間
    /// </summary>
    public float addTime;

    /// <summary>
    /// 手数
    /// </summary>
    public int turn;

    /// <summary>
    /// 戦闘回数
    /// </summary>
    public int battleCount;

    /// <summary>
    /// 終了カウント
    /// </summary>
    public int finishCount;

    /// <summary>
    /// 初期配置ブロック数
    /// </summary>
    public int[] firstAppear;

    /// <summary>
    /// 配置ブロック数
    /// </summary>
    public int[] appear;

    /// <summary>
    /// 色ブロック
    /// </summary>
    public BlockColor[,] blocksColor;

    /// <summary>
    /// 状態ブロック
    /// </summary>
    public BlockStatus[,] blocksStatus;

    /// <summary>
    /// 毒のダメージ
    /// </summary>
    public int poisonDamage;
    #endregion

    public static SerializablePuzzleData ConvertTo(PuzzleData data)
    {
        // Arrays, including the two-dimensional board grids, are assigned by reference, so until
        // it is serialized this copy shares them with the PuzzleData.
        return new SerializablePuzzleData
        {
            bgPath = data.bgPath,
            maxTime = data.maxTime,
            addTime = data.addTime,
            turn = data.turn,
            battleCount = data.battleCount,
            finishCount = data.finishCount,
            firstAppear = data.firstAppear,
            appear = data.appear,
            blocksColor = data.blocksColor,
            blocksStatus = data.blocksStatus,
            poisonDamage = data.poisonDamage
        };
    }

    public static PuzzleData ConvertFrom(SerializablePuzzleData data)
    {
        // No Instantiate is used: the fields are written onto the loaded asset itself, and that
        // asset is returned holding the last loaded puzzle. A missing asset makes asset null, and
        // the first assignment throws.
        PuzzleData asset = UnityEngine.Resources.Load("Puzzle/Data/PuzzleData") as PuzzleData;
        asset.bgPath = data.bgPath;
        asset.maxTime = data.maxTime;
        asset.addTime = data.addTime;
        asset.turn = data.turn;
        asset.battleCount = data.battleCount;
        asset.finishCount = data.finishCount;
        // Grid and count sizes come from the saved arrays, not from the PuzzleController.PuzzleX
        // and PuzzleY initializers on PuzzleData.
        asset.firstAppear = data.firstAppear;
        asset.appear = data.appear;
        asset.blocksColor = data.blocksColor;
        asset.blocksStatus = data.blocksStatus;
        asset.poisonDamage = data.poisonDamage;
        return asset;
    }
}
}
