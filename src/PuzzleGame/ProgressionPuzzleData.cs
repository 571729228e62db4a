/*
 * Holds a puzzle in progress and saves it to, loads it from and deletes it as an encrypted file
 * under Application.persistentDataPath. The file's random name is stored in PlayerPrefs under
 * fileKey, and each method first reads that key and returns early when it is empty. Save goes
 * through SerializableProgressionPuzzleData, BinaryFormatter and AESUtil; Load reverses those
 * steps into this instance.
 */
namespace PuzzleGame
{
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// Save and Load do not serialize this ScriptableObject directly; they go through the
/// SerializableProgressionPuzzleData copy.
/// </summary>
[System.Serializable]
public class ProgressionPuzzleData : ScriptableObject
{
    #region 固定パス

    /// <summary>セーブを行うファイル名</summary>
    const string fileKey = "ppdsco";

    #endregion

    #region 保存用データ

    /// <summary>セーブを行っている位置</summary>
    public int savePosition;

    /// <summary>リトライかどうか</summary>
    public bool restart;

    /// <summary>プレイヤー</summary>
    public PlayerStatusData player;

    /// <summary>エネミー</summary>
    public List<EnemyStatusData> enemies;

    /// <summary>パズル</summary>
    public PuzzleData puzzleData;

    /// <summary>リザルト</summary>
    public PuzzleResultData result;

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
    /// クエストIDを取得する
    /// </summary>
    public int PlayId
    {
        get
        {
            return this.result.questId;
        }
    }
    /// <summary>
    /// プログレッションパズルデータの保存
    /// </summary>
    /// <param name="savePosition">保存する位置</param>
    public void Save(int savePosition)
    {
        this.savePosition = savePosition;
        // Delete must run before the new name is stored: it reads the key to find and remove the
        // previous file, then clears the key.
        this.Delete();

        // A new GUID gives each save a fresh file name, so the old file is removed rather than
        // overwritten.
        string fileName = Guid.NewGuid().ToString();
        PlayerPrefs.SetString(fileKey, fileName);
        PlayerPrefs.Save();

        string dir = Dir;
        byte[] objBytes;

        using (MemoryStream stream = new MemoryStream())
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // ConvertTo reads player, enemies, puzzleData and result, so each must be non-null
            // here.
            formatter.Serialize(stream, SerializableProgressionPuzzleData.ConvertTo(this));
            objBytes = stream.ToArray();
        }

        byte[] encryptBytes = AESUtil.Encryipt(objBytes);

        FileUtil.SaveBytes(dir, fileName, encryptBytes);
    }

    /// <summary>
    /// プログレッションパズルデータの読み出し
    /// </summary>
    public void Load()
    {
        string fileName = PlayerPrefs.GetString(fileKey, string.Empty);
        if(string.IsNullOrEmpty(fileName))
        {
            return;
        }
        // Exist rereads the key and checks for the file, so a stored name whose file is gone
        // leaves this object unchanged.
        if(this.Exist())
        {
            string dir = Dir;
            byte[] encryptBytes = FileUtil.LoadBytes(dir, fileName);

            byte[] objBytes = AESUtil.Decrypt(encryptBytes);

            SerializableProgressionPuzzleData save;
            using(MemoryStream stream = new MemoryStream(objBytes))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                save = formatter.Deserialize(stream) as SerializableProgressionPuzzleData;
            }

            var loads = SerializableProgressionPuzzleData.ConvertFrom(save);

            // savePosition and restart are not copied, so they keep this object's current values.
            this.player = loads.player;
            this.enemies = loads.enemies;
            this.puzzleData = loads.puzzleData;
            this.result = loads.result;
            this.isDrop = loads.isDrop;
            this.dropType = loads.dropType;
            this.isEvent = loads.isEvent;
            this.isRanking = loads.isRanking;

            // Only the temporary container made by ConvertFrom is destroyed; the player, enemies
            // and other objects it pointed to are now held by this instance.
            GameObject.Destroy(loads);
        }
    }

    /// <summary>
    /// ファイル有無
    /// </summary>
    /// <returns>ファイルがあるかどうか</returns>
    public bool Exist()
    {
        string fileName = PlayerPrefs.GetString(fileKey, string.Empty);
        if (string.IsNullOrEmpty(fileName))
        {
            return false;
        }
        string dir = Dir;
        FileInfo file = new FileInfo(dir + "/" + fileName);
        return file.Exists;
    }

    /// <summary>
    /// ファイル削除
    /// </summary>
    public void Delete()
    {
        string fileName = PlayerPrefs.GetString(fileKey, string.Empty);
        if (string.IsNullOrEmpty(fileName))
        {
            return;
        }
        string dir = Dir;
        FileUtil.Delete(dir, fileName);

        // Clearing the key makes Exist and Load treat the save as absent.
        PlayerPrefs.SetString(fileKey, string.Empty);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// ディレクトリ
    /// </summary>
    private static string Dir
    {
        get
        {
            // The value returned is Application.persistentDataPath.
            string path = Application.temporaryCachePath;
            path = Application.persistentDataPath;
            return path;
        }
    }
}
}
