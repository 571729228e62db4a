namespace PuzzleGame
{
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// パズルリザルトデータ保存用
/// </summary>
[System.Serializable]
public class PuzzleResultData : ScriptableObject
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
}
}
