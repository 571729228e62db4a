/*
 * Holds the player's account, currency, stamina and version state in memory and mirrors part of it
 * to PlayerPrefs. The constructor and Load read the saved keys, Save writes a subset, and the
 * static Clear wipes every key and writes defaults. UpdateVersionCheck compares server versions
 * with the stored ones and raises flags and pending "_new" strings. SaveVersion later commits
 * those strings and reloads them. UpdateUserChangeStatus copies the equipped transformation's
 * stats, and the takeover code is stored encrypted under its own key.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// ゲームデータ本体
/// </summary>
public class DataCore
{
	public string uuid;
	public string appid;
	public string name;
	public string token;
	/// <summary>
	/// The constructor overwrites this with the saved RANK, or 1 if none.
	/// </summary>
	public int rank = 0;
	public int happer = 0;
	public int gem = 0;
	public string change_version = "0";
	public string enemy_version = "0";
	public string quest_version = "0";
    /// <summary>
    /// Filled only by UpdateVersionCheck, when the server is newer, or by ForceVersionState;
    /// SaveVersion writes them to PlayerPrefs.
    /// </summary>
    public string change_version_new;
    public string enemy_version_new;
    public string quest_version_new;

    public string os_type;
	public string device_name;
	public string device_toaken;

	public bool version_app_check = false;
	public bool version_change_check = false;
	public bool version_enemy_check = false;
	public bool version_quest_check = false;

	/// <summary>
	/// スタミナ最大値
	/// </summary>
	public int stamina_max = 0;
	/// <summary>
	/// 現在のスタミナ
	/// </summary>
	public int stamina = 0;
	/// <summary>
	/// スタミナ全回復となる時刻
	/// </summary>
	public int recovery_finish_time = 0;
	/// <summary>
	/// スタミナ回復に必要な時間
	/// </summary>
	public int recovery_time;

	/// <summary>
	/// データ引き継ぎコード
	/// </summary>
	public string data_takeover_code;
	/// <summary>
	/// データ引き継ぎコードの期限
	/// </summary>
	public DateTime data_takeover_time;
	/// <summary>
	/// ログインした時刻
	/// </summary>
	public long login_time;
	/// <summary>
	/// メンテナンスを実施する
	/// </summary>
	public bool maint_on = false;

	/// <summary>
	/// ガチャでもらえるプレゼントの個数
	/// </summary>
	public int gift = 0;
	/// <summary>
	/// フレンドから貰える応援の個数
	/// </summary>
	public int friend_gift = 0;

    public UserChangeStatus user_change_status;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public DataCore()
    {
        uuid = PlayerPrefs.GetString("UUID", string.Empty);
        appid = PlayerPrefs.GetString("APPID", string.Empty);
        name = PlayerPrefs.GetString("NAME", string.Empty);
        token = PlayerPrefs.GetString("TOKEN", string.Empty);
        rank = PlayerPrefs.GetInt("RANK", 1);
        change_version = PlayerPrefs.GetString("VER_CHANGE", "0");
        enemy_version = PlayerPrefs.GetString("VER_ENEMY", "0");
        quest_version = PlayerPrefs.GetString("VER_QUEST", "0");
        // GetInt without a default returns 0 when the key is missing.
        stamina_max = PlayerPrefs.GetInt("VER_STAMINA_MAX");
        stamina = PlayerPrefs.GetInt("VER_STAMINA");
        recovery_finish_time = PlayerPrefs.GetInt("VER_RECOVERY_FINISH_TIME");

        user_change_status = new UserChangeStatus();
        LoadTakeOver();

        maint_on = false; //メンテナンスの初期化を行う
    }

    /// <summary>
    /// 保存する
    /// </summary>
    public void Save()
    {

        //データの保存
        PlayerPrefs.SetString("UUID", uuid);
        PlayerPrefs.SetString("APPID", appid);
        PlayerPrefs.SetString("NAME", name);
        PlayerPrefs.SetString("TOKEN", token);
        // Rank, versions and recovery_finish_time are not written here, and there is no
        // PlayerPrefs.Save call as in SaveTakeover.
        PlayerPrefs.SetInt("VER_STAMINA_MAX", stamina_max);
        PlayerPrefs.SetInt("VER_STAMINA", stamina);
    }

    /// <summary>
    /// 読み直す
    /// </summary>
    public void Load()
    {
        uuid = PlayerPrefs.GetString("UUID", string.Empty);
        appid = PlayerPrefs.GetString("APPID", string.Empty);
        name = PlayerPrefs.GetString("NAME", string.Empty);
        // Unlike the other keys, a missing TOKEN keeps the current in-memory token instead of
        // becoming empty.
        token = PlayerPrefs.GetString("TOKEN", token);
        stamina_max = PlayerPrefs.GetInt("VER_STAMINA_MAX");
        stamina = PlayerPrefs.GetInt("VER_STAMINA");
        recovery_finish_time = PlayerPrefs.GetInt("VER_RECOVERY_FINISH_TIME");

        LoadTakeOver();
    }

    public static void Clear()
    {
        // Every key is deleted first, then the defaults are written so later reads find empty or
        // zero values. VER_APP and STORY are written only here.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("UUID", string.Empty);
        PlayerPrefs.SetString("APPID", string.Empty);
        PlayerPrefs.SetString("NAME", string.Empty);
        PlayerPrefs.SetString("TOKEN", string.Empty);
        PlayerPrefs.SetInt("RANK", 1);
        PlayerPrefs.SetString("VER_APP", "0");
        PlayerPrefs.SetString("VER_CHANGE", "0");
        PlayerPrefs.SetString("VER_ENEMY", "0");
        PlayerPrefs.SetString("VER_QUEST", "0");
        PlayerPrefs.SetInt("VER_STAMINA_MAX", 0);
        PlayerPrefs.SetInt("VER_STAMINA", 0);
        PlayerPrefs.SetInt("VER_RECOVERY_FINISH_TIME", 0);
        PlayerPrefs.SetString("VER_TAKE_OVER", string.Empty);
        PlayerPrefs.SetInt("STORY", 0);

        Tutorial.Clear();
    }

    /// <summary>
    /// トレーニング本数とジェム数を更新する
    /// </summary>
    public void UpdateHapperGem(int h, int g)
    {
        happer = h;
        gem = g;
    }

    /// <summary>
    /// ロングボタンの本数とフレンドロングボタンの本数を更新する
    /// </summary>
    public void UpdateGift(int gift , int friend_gift)
    {
        this.gift = gift;
        this.friend_gift = friend_gift;
    }

/// <summary>
/// APPバージョンチェック
/// </summary>
/// <param name="data">マスタデータ共通情報</param>
public void UpdateVersionCheck(DataCommon data)
    {
        string appv = data.android_version;
        string appver = data.android_support_version;
        string chanv = data.change_version;
        string enev = data.enemy_version;
        string quev = data.quest_version;
        // Only the Android version fields are compared, whatever os_type holds;
        // Api.DEF_APP_VERSION is the device side.
        if (AppVersionCheck(appv, Api.DEF_APP_VERSION, appver))
        {
            version_app_check = true;
        }
        // A parse failure counts as 0. An unparsable server version never raises a flag, and an
        // unparsable local one loses to any positive server version. Example: local "1.5", server
        // "2" gives 1.5 < 2, so version_change_check is set and change_version_new becomes "2".
        double serverVersion, localVersion;
        try
        {
            serverVersion = double.Parse(chanv);
        }
        catch (System.Exception e)
        {
            serverVersion = 0;
        }
        try
        {
            localVersion = double.Parse(change_version);
        }
        catch (System.Exception e)
        {
            localVersion = 0;
        }
        // Flags are only ever set here, never cleared; SaveVersion clears them.
        if (localVersion < serverVersion)
        {
            version_change_check = true;
            change_version_new = chanv;
        }
        try
        {
            serverVersion = double.Parse(enev);
        }
        catch (System.Exception e)
        {
            serverVersion = 0;
        }
        try
        {
            localVersion = double.Parse(enemy_version);
        }
        catch (System.Exception e)
        {
            localVersion = 0;
        }
        if (localVersion < serverVersion)
        {
            version_enemy_check = true;
            enemy_version_new = enev;
        }
        try
        {
            serverVersion = double.Parse(quev);
        }
        catch (System.Exception e)
        {
            serverVersion = 0;
        }
        try
        {
            localVersion = double.Parse(quest_version);
        }
        catch (System.Exception e)
        {
            localVersion = 0;
        }
        if (localVersion < serverVersion)
        {
            version_quest_check = true;
            quest_version_new = quev;
        }
    }

	/// <summary>
	/// バージョンチェック
	/// </summary>
	/// <returns><c>true</c>, if check was appd, <c>false</c> otherwise.</returns>
	/// <param name="vermax">サーバーのバージョン</param>
	/// <param name="vernow">端末のバージョン</param>
	/// <param name="vermin">サーバーの最低動作バージョン</param>
	private static bool AppVersionCheck(string vermax, string vernow, string vermin)
	{
		try
		{
			// A null argument throws here, and the catch returns false.
			var maxA = vermax.Split(new char[] { '.' });
			var nowA = vernow.Split(new char[] { '.' });
			var minA = vermin.Split(new char[] { '.' });

			// The newer-version test runs only when both strings have exactly three parts;
			// otherwise control falls through to the minimum check.
			if (maxA.Length == 3 && nowA.Length == 3)
			{
				var maxI = new int[3];
				var nowI = new int[3];

				maxI[0] = int.Parse(maxA[0]);
				maxI[1] = int.Parse(maxA[1]);
				maxI[2] = int.Parse(maxA[2]);

				nowI[0] = int.Parse(nowA[0]);
				nowI[1] = int.Parse(nowA[1]);
				nowI[2] = int.Parse(nowA[2]);

				// True when the server version is newer than the device version, e.g. server
				// "1.3.0" against device "1.2.9".
				if (maxI[0] > nowI[0])
				{
					return true;
				}

				else if (maxI[0] == nowI[0] && maxI[1] > nowI[1])
				{
					return true;
				}

				else if (maxI[0] == nowI[0] && maxI[1] == nowI[1] && maxI[2] > nowI[2])
				{
					return true;
				}
			}

			// True when the device is below the minimum supported version, e.g. minimum "1.2.0"
			// against device "1.1.9". Both branches return true, so the caller cannot tell an
			// optional update from a required one.
			if (minA.Length == 3 && minA.Length == 3)
			{
				var minI = new int[3];
				var nowI = new int[3];

				minI[0] = int.Parse(minA[0]);
				minI[1] = int.Parse(minA[1]);
				minI[2] = int.Parse(minA[2]);

				// If the device string has fewer than three parts, indexing throws here and the
				// catch returns false.
				nowI[0] = int.Parse(nowA[0]);
				nowI[1] = int.Parse(nowA[1]);
				nowI[2] = int.Parse(nowA[2]);

				if (minI[0] > nowI[0])
				{
					return true;
				}

				else if (minI[0] == nowI[0] && minI[1] > nowI[1])
				{
					return true;
				}

				else if (minI[0] == nowI[0] && minI[1] == nowI[1] && minI[2] > nowI[2])
				{
					return true;
				}
			}
		}
		catch (Exception e)
		{
			return false;
		}

		return false;
	}

    /// <summary>
    /// バージョン情報を読み出す
    /// </summary>
    public void LoadVersion()
    {
        change_version = PlayerPrefs.GetString("VER_CHANGE", "0");
        // An empty stored string is normalized to "0", the same default used when the key is
        // missing.
        change_version = change_version == string.Empty ? "0" : change_version;
        enemy_version = PlayerPrefs.GetString("VER_ENEMY", "0");
        enemy_version = enemy_version == string.Empty ? "0" : enemy_version;
        quest_version = PlayerPrefs.GetString("VER_QUEST", "0");
        quest_version = quest_version == string.Empty ? "0" : quest_version;
    }

    /// <summary>
    /// バージョン情報を保存する
    /// </summary>
    public void SaveVersion(bool change = false, bool enemy = false, bool quest = false)
    {
        // Each flag selects which pending "_new" value to store. LoadVersion then reloads, so the
        // current version fields match what was saved.
        if (change) {
            PlayerPrefs.SetString("VER_CHANGE", change_version_new);
            version_change_check = false;
        }
        if (enemy) {
            PlayerPrefs.SetString("VER_ENEMY", enemy_version_new);
            version_enemy_check = false;
        }
        if (quest) {
            PlayerPrefs.SetString("VER_QUEST", quest_version_new);
            version_quest_check = false;
        }
        LoadVersion();
    }

    public void ForceVersionState()
    {
        // Marks all three masters as needing an update while keeping the version strings
        // unchanged, so a later SaveVersion stores the same values again. The flags are set on
        // DataManager.mDataCore, while the "_new" fields are set on this instance.
        DataManager.mDataCore.version_enemy_check = true;
        DataManager.mDataCore.version_change_check = true;
        DataManager.mDataCore.version_quest_check = true;
        enemy_version_new = enemy_version;
        change_version_new = change_version;
        quest_version_new = quest_version;
    }

    /// <summary>
    /// A flattened view of the equipped transformation, filled by UpdateUserChangeStatus from the
    /// user and master tables.
    /// </summary>
    public class UserChangeStatus
    {
        public int id;          //「ユーザへんしんid」
        public string name;   //「へんしん名」
        public int hp;          //「体力」
        public int attack;      //「攻撃」
        public int defense;     //「防御」
        public int recovery;    //「回復」
        public string rate_hp;        //「体力補正値」
        public string rate_attack;    //「攻撃補正値」
        public string rate_defense;   //「防御補正値」
        public string rate_recovery;  //「回復補正値」
        public string rank_hp;        //「レベルランク体力」
        public string rank_attack;    //「レベルランク攻撃」
        public string rank_defense;   //「レベルランク防御」
        public string rank_recovery;  //「レベルランク回復」
        public string thumbnail_path; //「へんしんアイコン」
        /// <summary>
        /// Filled from the master element_id.
        /// </summary>
        public int element_id;  //「へんしんレア度」
        public string change_lv;      //「レベル表記」
        public string change_skill_lv; //「スキルレベルパーセンテージ」
    }

    public void Log()
	{
	}

    /// <summary>
    /// ユーザーへんしん情報を更新する
    /// </summary>
    public void UpdateUserChangeStatus()
    {
        // Looks up the user transformation whose id matches the equipped ID, then its master row
        // by change_id. Each ElementAt(0) re-runs these deferred queries. If no row matches,
        // ElementAt(0) throws ArgumentOutOfRangeException.
        var uc_id = DataManager.mDataUser.response.user_change_id;
        var userChange = from p in DataManager.mDataUserChange.response where p.id == uc_id select new { p.id,p.change_id,p.hp,
            p.attack,p.defense,p.recovery,p.rate_hp,p.rate_attack,p.rate_defense,p.rate_recovery,p.status_rank_hp,
            p.status_rank_attack,p.status_rank_defense,p.status_rank_recovery,p.change_lv,p.change_skill_lv};
        // The where clause calls userChange.ElementAt(0) for each master row it tests.
        var MChange = from p in DataManager.mDataChange.response
                      where p.id == userChange.ElementAt(0).change_id
                      select new { p.name,p.thumbnail_path,p.element_id };

        user_change_status.id = userChange.ElementAt(0).id;
        user_change_status.hp = userChange.ElementAt(0).hp;
        user_change_status.attack = userChange.ElementAt(0).attack;
        user_change_status.defense = userChange.ElementAt(0).defense;
        user_change_status.recovery = userChange.ElementAt(0).recovery;
        user_change_status.rate_hp = userChange.ElementAt(0).rate_hp;
        user_change_status.rate_attack = userChange.ElementAt(0).rate_attack;
        user_change_status.rate_defense = userChange.ElementAt(0).rate_defense;
        user_change_status.rate_recovery = userChange.ElementAt(0).rate_recovery;
        user_change_status.rank_hp = userChange.ElementAt(0).status_rank_hp;
        user_change_status.rank_attack = userChange.ElementAt(0).status_rank_attack;
        user_change_status.rank_defense = userChange.ElementAt(0).status_rank_defense;
        user_change_status.rank_recovery = userChange.ElementAt(0).status_rank_recovery;
        user_change_status.name = MChange.ElementAt(0).name;
        user_change_status.thumbnail_path = MChange.ElementAt(0).thumbnail_path;
        user_change_status.element_id = MChange.ElementAt(0).element_id;
        user_change_status.change_lv = userChange.ElementAt(0).change_lv;
        user_change_status.change_skill_lv = userChange.ElementAt(0).change_skill_lv;

    }

    /// <summary>
    /// データ引き継ぎコードの読み出し
    /// </summary>
    public void LoadTakeOver()
    {
        // The stored value is encrypted JSON with "code" and "expire" fields; an empty or missing
        // key leaves the takeover fields untouched.
        var json = PlayerPrefs.GetString("VER_TAKE_OVER", string.Empty);
        if (!string.IsNullOrEmpty(json))
        {
            string takeover = AESUtil.Decrypt(json);
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(takeover);
            data_takeover_code = jd["code"].ToString();
            // ParseExact throws if the stored date does not match this format; it is read in the
            // invariant culture, whatever the device's calendar and separators.
            data_takeover_time = DateTime.ParseExact(jd["expire"].ToString(), "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// データ引き継ぎコードの保存
    /// </summary>
    public void SaveTakeover(string json)
    {
        // A null or empty value is ignored. Otherwise the value is encrypted, flushed with
        // PlayerPrefs.Save and read back at once, so the takeover fields reflect it immediately.
        if (!string.IsNullOrEmpty(json))
        {
            string takeover = AESUtil.Encryipt(json);
            PlayerPrefs.SetString("VER_TAKE_OVER", takeover);
            PlayerPrefs.Save();
            LoadTakeOver();
        }
    }
}
