namespace PuzzleGame
{
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// パズルデータ保存用
/// </summary>
[System.Serializable]
public class PuzzleData : ScriptableObject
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
    public int[] firstAppear = new int[Block.NormalColorNum];

    /// <summary>
    /// 配置ブロック数
    /// </summary>
    public int[] appear = new int[Block.NormalColorNum];

    /// <summary>
    /// 色ブロック
    /// </summary>
    public BlockColor[,] blocksColor = new BlockColor[PuzzleController.PuzzleX, PuzzleController.PuzzleY];

    /// <summary>
    /// 状態ブロック
    /// </summary>
    public BlockStatus[,] blocksStatus = new BlockStatus[PuzzleController.PuzzleX, PuzzleController.PuzzleY];

    /// <summary>
    /// 毒のダメージ
    /// </summary>
    public int poisonDamage;
    #endregion
}
}
