/*
 * Builds API requests with Create and AddParam or a raw body, then sends them one after another on
 * one persistent coroutine runner; the first failure fires that request's error and ends the
 * batch, and success events fire only once all have succeeded.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// API通信。応答を DataManager に読み込んでから success を呼ぶ。失敗は Reque のエラーに残して error を呼ぶ
/// </summary>
public class WebConnect
{
	public enum Type
	{
		GET,
		POST,
	}

	public class SuccessEvent : UnityEvent<string, object> { }
	public class ErrorEvent : UnityEvent<string, WebConnect> { }

	/// <summary>
	/// 成功時 (キー, Data)
	/// </summary>
	public SuccessEvent success = new SuccessEvent();
	/// <summary>
	/// 失敗時 (キー, このリクエスト)
	/// </summary>
	public ErrorEvent error = new ErrorEvent();
	/// <summary>
	/// success にそのまま渡す値
	/// </summary>
	public object Data;

	Api.API api;
	Type type;
	WWWForm form = new WWWForm();
	string id;
	string body;

	/// <summary>
	/// コルーチンを動かすシーンをまたぐオブジェクト
	/// </summary>
	class Runner : MonoBehaviour { }
	static Runner runner;

	public static WebConnect Create(Api.API api, Type type)
	{
		return new WebConnect { api = api, type = type };
	}

	/// <summary>
	/// POSTのフォームに値を足す
	/// </summary>
	public WebConnect AddParam(string key, object value)
	{
		form.AddField(key, value.ToString());
		return this;
	}

	public void Request()
	{
		MultiRequest(new List<WebConnect> { this });
	}

	/// <summary>
	/// パスの ":id" を id にし、body をそのまま送る
	/// </summary>
	public void RequestOption(int id, string body)
	{
		RequestOptionID(id.ToString(), body);
	}

	public void RequestOptionID(string id, string body)
	{
		this.id = id;
		this.body = body;
		Request();
	}

	/// <summary>
	/// 順に送り、全部読み込めたら各 success を呼ぶ。失敗したらそのリクエストの error を呼んで止める
	/// </summary>
	public static void MultiRequest(List<WebConnect> webs)
	{
		if (runner == null)
		{
			runner = new GameObject("WebConnect").AddComponent<Runner>();
			Object.DontDestroyOnLoad(runner.gameObject);
		}
		// The list is copied, so changing the caller's list afterwards does not alter the batch
		// being sent.
		runner.StartCoroutine(Send(new List<WebConnect>(webs)));
	}

	static IEnumerator Send(List<WebConnect> webs)
	{
		foreach (WebConnect web in webs)
		{
			Reque.Item item = new Reque.Item { key = Api.GetApiKey(web.api) };
			// The path's ":id" takes the id set by RequestOptionID, and a trailing slash is always
			// appended.
			string url = Api.API_SERVER + Api.GetApiName(web.api).Replace(":id", web.id) + "/";
			if (web.type == Type.GET)
			{
				item.www = new WWW(url);
			}
			else
			{
				// A non-empty body goes as UTF-8 bytes with Reque's JSON header; otherwise the
				// form fields are posted.
				item.www = string.IsNullOrEmpty(web.body) ? new WWW(url, web.form) : new WWW(url, Encoding.UTF8.GetBytes(web.body), Reque.JSON_HEADER);
			}
			yield return Reque.Receive(item, true);
			if (item.code != Reque.ErrorCode.ERROR_OK)
			{
				web.error.Invoke(item.key, web);
				// Later requests are never sent, and no success fires, even for requests already
				// received.
				yield break;
			}
		}
		// Each success gets its API key and that request's own Data.
		webs.ForEach(web => web.success.Invoke(Api.GetApiKey(web.api), web.Data));
	}
}
