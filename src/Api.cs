/*
 * Maps each API value to a numeric request key through GetApiKey, and to a lower-case server path
 * through GetApiName, which appends "/:id" for members of WITH_ID. The server base URLs come from
 * environment variables and fall back to a local default. The remaining helpers report device
 * identity and the OS.
 */
using System;
using UnityEngine;

/// <summary>
/// サーバーAPIの一覧と接続先、端末情報
/// </summary>
public static class Api
{
	/// <summary>
	/// API一覧。キーは数値 (GetApiKey)、パスは GetApiName
	/// </summary>
	public enum API
	{
		LOGIN, HOME, USER_NEW, USER_NAME, USER_CODE, USER_CODE_USE, USER_GET, USER_QUEST, USER_COMMENT,
		INFOM_GET_LIST, INFOM_GET_DETAIL, QUEST_GET_LIST, CHANGE_GET_LIST, CHANGE_HAVE_LIST, CHANGE_EQUIP, CHANGE_TRAINING,
		ENEMY_GET_LIST, GAME_START, GAME_FINISH, GAME_CONTINUE, LOT, LOT_NM_1, LOT_NM_10, LOT_SP_1, LOT_SP_10,
		GIFT_GET_LIST, GIFT_CHECK, GIFT_CHECK_ALL, RALRILIO_LOG, RALRILIO_ID_SET, RALRILIO_ID_RELEASE, RALRILIO_ID_SEARCH,
		OPTION_SET, SHOP_GET_ITEMS, SHOP_BUY_ITEM, GEM_RECOVER, GEM_HAPPER_EXCHANGE, GEM_HAPPER_COUNT,
		FRIEND_LIST, FRIEND_SEARCH, FRIEND_DELETE, FRIEND_RECCOMEND_LIST, FRIEND_APPLY, FRIEND_ACCEPT, FRIEND_DISSMISS,
		FRIEND_REQUEST, FRIEND_GIFT_LIST, FRIEND_GIFT_GET, FRIEND_GIFT_GET_ALL, FRIEND_GIFT_SEND, FRIEND_GIFT_SEND_ALL,
		RANKING, RANKING_GAME_FINISH_CLEAR, RANKING_GAME_FINISH_FAILD, MISSION, MISSION_CLEAR, MISSION_REWARD, MISSION_REWARD_ALL,
		/// <summary>
		/// These aliases share the integer of the earlier member, so GetApiKey gives the same key
		/// for both, and ToString may return either name. GetApiName therefore matches these values
		/// explicitly.
		/// </summary>
		RANKING_BATTLE_FINISH_SUCCESS = RANKING_GAME_FINISH_CLEAR,
		RANKING_BATTLE_FINISH_FAILED = RANKING_GAME_FINISH_FAILD,
	}

	/// <summary>
	/// アプリのバージョン
	/// </summary>
	public const string DEF_APP_VERSION = "1.0.0";

	/// <summary>
	/// APIサーバー (末尾は "/")
	/// </summary>
	public static string API_SERVER = Environment.GetEnvironmentVariable("API_SERVER") ?? "http://127.0.0.1:8080/";

	/// <summary>
	/// 画像サーバー (末尾は "/")
	/// </summary>
	public static string IMG_SERVER = Environment.GetEnvironmentVariable("IMG_SERVER") ?? "http://127.0.0.1:8080/";

	/// <summary>
	/// パスの ":id" を RequestOption の値に置き換えるAPI
	/// </summary>
	static readonly API[] WITH_ID = { API.INFOM_GET_DETAIL, API.GIFT_CHECK, API.SHOP_BUY_ITEM, API.FRIEND_SEARCH, API.FRIEND_DELETE,
		API.FRIEND_APPLY, API.FRIEND_ACCEPT, API.FRIEND_DISSMISS, API.FRIEND_GIFT_GET, API.FRIEND_GIFT_SEND, API.MISSION_CLEAR, API.MISSION_REWARD };

	/// <summary>
	/// リクエストのキー (APIの数値)
	/// </summary>
	public static string GetApiKey(API api)
	{
		// The key is the declaration position: LOGIN gives "0" and HOME gives "1". Inserting a
		// member shifts the key of every member after it.
		return ((int)api).ToString();
	}

	/// <summary>
	/// サーバー上のAPIのパス
	/// </summary>
	public static string GetApiName(API api)
	{
		// 別名を持つ値は名前を決めておく
		string name = api == API.RANKING_GAME_FINISH_CLEAR ? "ranking_game_finish_clear"
			: api == API.RANKING_GAME_FINISH_FAILD ? "ranking_game_finish_faild" : api.ToString().ToLower();
		// Does a linear search of WITH_ID. For example, GIFT_CHECK becomes "gift_check/:id", while
		// GIFT_GET_LIST stays "gift_get_list".
		return Array.IndexOf(WITH_ID, api) < 0 ? name : name + "/:id";
	}

	/// <summary>
	/// 端末IDを作る
	/// </summary>
	public static string genUUID(bool noHyphen, bool upper)
	{
		// "N" gives 32 hex digits without hyphens and "D" gives the 36-character hyphenated form.
		// Both are lower case unless upper is set.
		string uuid = Guid.NewGuid().ToString(noHyphen ? "N" : "D");
		return upper ? uuid.ToUpper() : uuid;
	}

	/// <summary>
	/// 端末トークン
	/// </summary>
	public static string getDeviceToken()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>
	/// 端末名
	/// </summary>
	public static string getDeviceName()
	{
		return SystemInfo.deviceModel;
	}

	/// <summary>
	/// OSの種類
	/// </summary>
	public static string getOsType()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android";
	}
}
