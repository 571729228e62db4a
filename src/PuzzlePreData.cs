using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// パズルの事前データ。クエストごとのデータ。
/// </summary>
public class PuzzlePreData : ScriptableObject
{
	/// <summary>
	/// パズルの初期配置情報 要素：[色]
	/// </summary>
	public int[] init = new int[6]{ 0, 0, 0, 0, 0, 0 };

	/// <summary>
	/// パズルの補充配置情報 要素：[色]
	/// </summary>
	public int[] drop = new int[6]{ 0, 0, 0, 0, 0, 0 };

	/// <summary>
	/// クエストID
	/// </summary>
	public int questId;
	/// <summary>
	/// クエストタイトル
	/// </summary>
	public string questTitle;
	/// <summary>
	/// クエストサブタイトル
	/// </summary>
	public string questSubTitle;

	/// <summary>
	/// イベントかどうか
	/// </summary>
	public bool isEvent;

	/// <summary>
	/// ランキングイベントかどうか
	/// </summary>
	public bool isRanking;

	/// <summary>
	/// 制限時間
	/// </summary>
	public int timelimit;

	/// <summary>
	/// 背景画像のアトラスパス
	/// </summary>
	public string bgPath;

	/// <summary>
	/// ぽんた球ID
	/// </summary>
	public int ralrilioID;

	/// <summary>
	/// エネミーID配列
	/// </summary>
	public List<int> enemies;

	/// <summary>
	/// ドロップするデータかどうか
	/// </summary>
	public bool isDrop;

	/// <summary>
	/// ドロップの場合のドロップタイプ
	/// </summary>
	public int dropType;
}
