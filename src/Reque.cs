/*
 * Runs WWW requests as coroutines, each kept under a string key in one shared static list. Request
 * queues an item, waits until no unfinished item with a lower priority remains, then sends it.
 * Receive then sorts any failure into a category plus flag code and records it as the last error.
 * A single done handler, if one is set, then gets the key and whether the code stayed OK. Results
 * and errors stay queryable until GetWWW releases them or Clear or Init wipes the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// API実行クラス。リクエストをキーごとに並べて送り、終わるたびに完了ハンドラを呼ぶ
/// </summary>
public static class Reque
{
	/// <summary>
	/// 完了ハンドラ。result はそのリクエストが成功したかどうか
	/// </summary>
	public delegate void DoneRequest(string key, bool result);

	/// <summary>
	/// エラーコード。上位8ビットが種別、下位がフラグ
	/// </summary>
	[Flags]
	public enum ErrorCode : uint
	{
		ERROR_OK = 0,
		ERROR_CATEGORY_MASK = 0xFF000000,
		ERROR_FLAG_MASK = 0x00FFFFFF,
		// JSON (レスポンスを読めない)
		ERROR_JSON = 0x91000000,
		ERROR_JSON_DATA_NULL = 0x00000001,
		ERROR_JSON_VALIABLE = 0x00000002,
		// 通信
		ERROR_NETWORK = 0x92000000,
		ERROR_NULL = 0x00000001,
		ERROR_CANT_CONNECT = 0x00000002,
		ERROR_CONNECTION = 0x00000004,
		ERROR_RESPONSE_TIMEOUT = 0x00000008,
	}

	/// <summary>
	/// 1件のリクエスト
	/// </summary>
	internal class Item
	{
		public string key;
		public int priority;
		public WWW www;
		public bool done;
		public bool cancel;
		/// <summary>
		/// Stays ERROR_OK unless Fail sets it; IsError and the done handler's result both read it.
		/// </summary>
		public ErrorCode code = ErrorCode.ERROR_OK;
		public string text = string.Empty;
	}

	internal static readonly Dictionary<string, string> JSON_HEADER = new Dictionary<string, string> { { "Content-Type", "application/json" } };

	/// <summary>
	/// Shared by every running Request coroutine; the priority wait and every query scan it.
	/// </summary>
	static readonly List<Item> items = new List<Item>();
	static DoneRequest onDone;
	/// <summary>
	/// 最後に失敗したリクエスト (WebConnect のものも含む)
	/// </summary>
	static Item last;

	public static void Init()
	{
		Clear();
		ClearOnDoneRequest();
	}

	/// <summary>
	/// 実行中のリクエストを止めて一覧とエラーを消す。完了ハンドラは残す
	/// </summary>
	public static void Clear()
	{
		Cancel();
		items.Clear();
		last = null;
	}

	/// <summary>
	/// 完了ハンドラを設定する。前のハンドラと置き換わる
	/// </summary>
	public static void AddDoneRequest(DoneRequest done)
	{
		onDone = done;
	}

	public static void ClearOnDoneRequest()
	{
		onDone = null;
	}

	/// <summary>
	/// 終わっていないリクエストを打ち切る。結果とエラーは残す
	/// </summary>
	public static void Cancel()
	{
		// Cancelled items are also marked done, so requests waiting on them stop waiting and
		// IsFinish can become true.
		items.ForEach(i => { if (!i.done) { i.cancel = true; i.done = true; } });
	}

	public static int Count()
	{
		return items.Count;
	}

	public static bool IsFinish()
	{
		// An empty list counts as finished.
		return items.TrueForAll(i => i.done);
	}

	public static bool IsError()
	{
		return items.Exists(i => i.code != ErrorCode.ERROR_OK);
	}

	/// <summary>
	/// 結果を返す。release で一覧から外す
	/// </summary>
	public static WWW GetWWW(string key, bool release = false)
	{
		Item item = items.Find(i => i.key == key);
		if (item == null)
		{
			return null;
		}
		if (release)
		{
			// Only the list entry is removed; if this item is the last error, the parameterless
			// error getters still see it.
			items.Remove(item);
		}
		return item.www;
	}

	/// <summary>
	/// 最後のエラーのコード。release でエラーを消す (systemError は文字列だけの区別)
	/// </summary>
	public static ErrorCode GetErrorCode(bool systemError = false, bool release = false)
	{
		return Code(last, release);
	}

	public static ErrorCode GetErrorCode(string key, bool release)
	{
		return Code(Find(key), release);
	}

	/// <summary>
	/// 最後のエラーの文字列。systemError でサーバーのシステムエラー文
	/// </summary>
	public static string GetErrorString(bool systemError = false)
	{
		return Text(last, systemError);
	}

	public static string GetErrorString(string key, bool systemError = false)
	{
		return Text(Find(key), systemError);
	}

	/// <summary>
	/// キーのリクエストを送る。data があればPOST
	/// </summary>
	public static IEnumerator Request(string key, string url, string data = "")
	{
		return Request(key, url, data, false, 0);
	}

	/// <summary>
	/// キーのリクエストを送る。同じ回に積まれた priority の小さいものが終わってから送り、
	/// api なら DataManager に読み込んで完了ハンドラを呼ぶ
	/// </summary>
	public static IEnumerator Request(string key, string url, string data, bool api, int priority)
	{
		Item item = new Item { key = key, priority = priority };
		items.Add(item);
		do
		{
			// At least one frame passes before sending, so requests started in the same frame are
			// all listed before the check. Example: with priorities 0 and 1 queued, the priority 1
			// request loops until the priority 0 one is done.
			yield return null;
		} while (items.Exists(i => !i.done && i.priority < priority));
		if (item.cancel)
		{
			yield break;
		}

		// A non-empty body is sent as UTF-8 with a JSON content type, which makes WWW post it;
		// otherwise it is a plain GET.
		item.www = string.IsNullOrEmpty(data) ? new WWW(url) : new WWW(url, Encoding.UTF8.GetBytes(data), JSON_HEADER);
		yield return Receive(item, api);
		// A cancelled request never reaches the handler, even when it already finished receiving.
		if (!item.cancel && onDone != null)
		{
			onDone(key, item.code == ErrorCode.ERROR_OK);
		}
	}

	/// <summary>
	/// 受信を待ってエラーを判定し、api なら DataManager に読み込む
	/// </summary>
	internal static IEnumerator Receive(Item item, bool api)
	{
		yield return item.www;
		if (item.cancel)
		{
			yield break;
		}
		// A STATUS response header means the server answered, giving ERROR_NETWORK |
		// ERROR_CONNECTION (0x92000004); without one the code is ERROR_NETWORK |
		// ERROR_CANT_CONNECT.
		if (!string.IsNullOrEmpty(item.www.error))
		{
			// 応答が無ければ接続できていない
			Fail(item, ErrorCode.ERROR_NETWORK | (item.www.responseHeaders.ContainsKey("STATUS") ? ErrorCode.ERROR_CONNECTION : ErrorCode.ERROR_CANT_CONNECT), item.www.error);
		}
		else if (api && item.www.text.Length == 0)
		{
			Fail(item, ErrorCode.ERROR_JSON | ErrorCode.ERROR_JSON_DATA_NULL, string.Empty);
		}
		else if (api && !DataManager.LoadJsonToData((Api.API)int.Parse(item.key), item.www.text))
		{
			// For api requests the key must parse as an integer naming an Api.API value.
			Fail(item, ErrorCode.ERROR_JSON | ErrorCode.ERROR_JSON_VALIABLE, string.Empty);
		}
		// Done is set after the result is recorded, even on failure, so a failure does not stall
		// requests with a higher priority.
		item.done = true;
	}

	static void Fail(Item item, ErrorCode code, string text)
	{
		item.code = code;
		item.text = text;
		// Each failure overwrites last, so the key-less getters report the most recent failure.
		last = item;
	}

	static Item Find(string key)
	{
		// The last failing item wins over a list entry with the same key, so its error stays
		// readable after GetWWW released it.
		return last != null && last.key == key ? last : items.Find(i => i.key == key);
	}

	static ErrorCode Code(Item item, bool release)
	{
		if (release)
		{
			// Release clears last whichever item was passed in, even one found in the list by key.
			last = null;
		}
		return item == null ? ErrorCode.ERROR_OK : item.code;
	}

	static string Text(Item item, bool systemError)
	{
		if (item == null || item.code == ErrorCode.ERROR_OK)
		{
			return string.Empty;
		}
		// サーバーがエラーを返したときはその文言
		if ((item.code & ErrorCode.ERROR_CATEGORY_MASK) == ErrorCode.ERROR_JSON && DataManager.mDataError != null && DataManager.mDataError.response != null)
		{
			return systemError ? DataManager.mDataError.response.system_error : DataManager.mDataError.response.message;
		}
		return item.text;
	}
}
