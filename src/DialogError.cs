/*
 * Shows a modal error dialog whose title and message come from the app-update and maintenance
 * flags, the current request error code, or text passed by the caller. The static Show sends those
 * two states to DialogNewApp or DialogMaint first. Otherwise it splits the error code into
 * category and flag bits, picks a message and calls _Show on the instance stored in Awake, so
 * Awake must have run before Show.
 */
using UnityEngine;

public class DialogError : MenuBase
{
	private const string ERROR_MESSAGE_TITLE = "エラー";
	private const string ERROR_MESSAGE_001 = "予期せぬエラーが発生しました";
	private const string ERROR_MESSAGE_002 = "通信エラーが発生しました\n電波の良い所で再度試してください";

	public static DialogError instance;

	// Use this for initialization
	void Awake () 
	{
		base.Awake();
		instance = this;
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update () {
	
	}

	// 表示
	public void _Show(string title , string message)
	{
		Reque.Cancel();
		instance.transform.FindChild("TextTitle").GetComponent<UnityEngine.UI.Text>().text = title;
		instance.transform.FindChild("TextError").GetComponent<UnityEngine.UI.Text>().text = message;
		instance.gameObject.SetActive(true);
		// Moving to the last sibling makes the dialog draw above its sibling UI elements.
		transform.SetAsLastSibling ();
	}

	public static void Show(string title = "", string message = "", bool force = false)
	{
		// アプリアップデート
		if(DataManager.mDataCore.version_app_check)
		{
			DialogNewApp.Show();
			return;
		}
		// メンテナンス中
		if(DataManager.mDataCore.maint_on)
		{
			DialogMaint.Show();
			return;
		}
		Reque.ErrorCode errCode = Reque.GetErrorCode(false, true);

		Reque.ErrorCode category = (Reque.ErrorCode.ERROR_CATEGORY_MASK & errCode);  
		Reque.ErrorCode flag =  (Reque.ErrorCode.ERROR_FLAG_MASK & errCode);

		// エラーメッセージが事前に指定されている場合は優先で表示
		if(errCode == Reque.ErrorCode.ERROR_OK|| force)
		{
			// Caller text is used only when both title and message are non-empty, so with the
			// empty defaults even a forced call falls through to the error-code messages.
			if(title != string.Empty && message != string.Empty)
			{ 
				instance._Show(title , message);
				return;
			}
		}

		// Json読み込みエラー
		if(category == Reque.ErrorCode.ERROR_JSON)
		{
			if( (flag & ((Reque.ErrorCode.ERROR_JSON_VALIABLE | Reque.ErrorCode.ERROR_JSON_DATA_NULL ) )) > 0  && DataManager.mDataError != null)
			{
				instance._Show(DataManager.mDataError.response.title ,  DataManager.mDataError.response.message);
				return;
			}
			else
			{
				instance._Show(ERROR_MESSAGE_TITLE ,  ERROR_MESSAGE_001);
			}
		}

		/// 通信系エラーは電波の良い所で
		if(category == Reque.ErrorCode.ERROR_NETWORK)
		{
			// Connection-type flags get the retry-with-better-signal message, and any other
			// network flag gets the generic one.
			if( (flag & ((Reque.ErrorCode.ERROR_NULL |Reque.ErrorCode.ERROR_CANT_CONNECT | Reque.ErrorCode.ERROR_CONNECTION ) ) ) > 0 ||  (flag & ((Reque.ErrorCode.ERROR_CANT_CONNECT ) ) ) > 0 ||  (flag & ((Reque.ErrorCode.ERROR_RESPONSE_TIMEOUT ) ) ) > 0)
			{
				instance._Show(ERROR_MESSAGE_TITLE ,  ERROR_MESSAGE_002);
			}else
			{
				instance._Show(ERROR_MESSAGE_TITLE  ,  ERROR_MESSAGE_001);
			}
		}
		else	// それ以外のエラーは予期せぬエラー
		{
			instance._Show(ERROR_MESSAGE_TITLE ,  ERROR_MESSAGE_001);
		}
	}
}
