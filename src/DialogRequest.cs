/*
 * Runs the game's API calls through one modal dialog that blurs the screen, dims it with a black
 * overlay and starts one coroutine per request. At startup, LoadTitle chains three batches: a
 * login, then home, user, shop and similar data, then whichever master lists the server marks as
 * changed. Each batch's completion handler is registered on Reque before the matching ApiRequest
 * call. Follow-up dialogs for a new app, a download or an error are queued as close handlers, so
 * they appear once Close has run. VersionCheckAppMaster repeats the master-data step later, but
 * only when no front dialog is open.
 */
using UnityEngine.SceneManagement;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.IO;

/// <summary>
/// API実行ダイアログ.
/// 全てのAPIはこのダイアログで実行されます.
/// リクエスト時の初期化設定や引数の設定を細かく調整したい場合は、Api.callRequest系で使用しているCoroutineの引数で調整.
/// (Reque : API実行クラスを参照して下さい.)
/// </summary>
public class DialogRequest : MenuBase
{
	//--------------------------------------------------------------------------------------
	// 変数
	//--------------------------------------------------------------------------------------

	public static DialogRequest instance;

	//--------------------------------------------------------------------------------------
	// コンストラクタ.
	//--------------------------------------------------------------------------------------

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake()
	{
		// シングルトンパターン対応.
		instance = this;

		// 基本処理の呼び出し.
		base.Awake();
	}

	//--------------------------------------------------------------------------------------
	// 機能処理.
	//--------------------------------------------------------------------------------------

	/// <summary>
	/// アクティブ時に呼び出されます.
	/// </summary>
	protected override void OnEnable()
	{
		// ブラーをかける.
		ComUtil.SetBlur(true);

		// UI初期状態.
		state = false;
		// state stays false while requests run; Close sets it to true before the close handlers
		// fire.
		if (goBlack != null)
		{
			goBlack.SetActive(true);
		}
	}

	/// <summary>
	/// 閉じる.
	/// </summary>
	public override void Close()
	{
		// 閉じられる状態にして.
		state = true;

		// 半透明の絵を非表示にして.
		goBlack.SetActive(false);

		// アニメーションを呼んで終了処理を実行して貰う.
		OnAnimationFinished();
	}

	//--------------------------------------------------------------------------------------
	// 機能.
	//--------------------------------------------------------------------------------------

	/// <summary>
	/// ダイアログを表示する.
	/// </summary>
	public static void Show()
	{
		// Showing a dialog that is already active does nothing, so repeated ApiRequest calls in
		// one chain reuse the open dialog. On first opening, SetAsLastSibling draws it above its
		// sibling UI.
		if (!instance.gameObject.activeSelf)
		{
			instance.gameObject.SetActive(true);
			instance.transform.SetAsLastSibling();
		}
	}

	/// <summary>
	/// API実行の中身.
	/// </summary>
	/// <param name="reqs">リクエスト一覧.</param>
	public void ApiRequest(Hashtable reqs)
	{
		Show();

		// Reque is cleared and the stored server error is reset before each batch, so a server
		// message from an earlier batch cannot reach ShowErrorDialog.
		Reque.Clear();

		DataManager.mDataError = null;

		// リクエスト追加.
		foreach (string key in reqs.Keys)
		{
			string url;
			string param;
			bool api;
			int priority;
			// Each entry becomes an address, a body, an api flag and a priority; every key
			// then runs as its own coroutine at the same time.
			SystemDialogManager.CreateRequeParam((Dictionary<string, string>)reqs[key], out url, out param, out api, out priority);
			StartCoroutine(Reque.Request(key, url, param, api, priority));
		}
	}

	/// <summary>
	/// 起動時用.
	/// </summary>
	public void LoadTitle(string scene_name = "")
	{
		// リクエスト設定.
		Hashtable reqs = new Hashtable
		{
			{ Api.GetApiKey(Api.API.LOGIN), new Dictionary<string, string>
			{
				{"api", Api.GetApiName(Api.API.LOGIN)},
				{"data", "{\"information_id\":" + 0 + ",\"device_token\":\"" + Api.getDeviceToken() + "\"}"},
			}},
		};

		// リクエスト追加.
		Reque.AddDoneRequest((string key, bool result) =>
		{
			// The callback gets the key of the finished request and whether it succeeded. With
			// only the login in flight, success starts the second batch by refilling the same reqs
			// table, which the nested lambdas also capture.
			if (result)
			{
				reqs.Clear();
				reqs.Add(Api.GetApiKey(Api.API.HOME), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.HOME) } });
				reqs.Add(Api.GetApiKey(Api.API.USER_GET), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.USER_GET) } });
				reqs.Add(Api.GetApiKey(Api.API.CHANGE_HAVE_LIST), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.CHANGE_HAVE_LIST) } });
				reqs.Add(Api.GetApiKey(Api.API.GIFT_GET_LIST), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.GIFT_GET_LIST) } });
				reqs.Add(Api.GetApiKey(Api.API.SHOP_GET_ITEMS), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.SHOP_GET_ITEMS) } });
				// The member-rank image is fetched only when the login response gives a path that
				// is neither empty nor the literal "(deleted)". Its entry carries an img key
				// instead of api.
				if (DataManager.mDataLogin.response.ralrilio_class_path != "(deleted)" && DataManager.mDataLogin.response.ralrilio_class_path != string.Empty)
				{
					reqs.Add("ralrilio_class_path", new Dictionary<string, string> { { "img", DataManager.mDataLogin.response.ralrilio_class_path } });
				}
				reqs.Add(Api.GetApiKey(Api.API.FRIEND_REQUEST), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.FRIEND_REQUEST) } });
				reqs.Add(Api.GetApiKey(Api.API.MISSION), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.MISSION) } });

				// リクエスト追加.
				Reque.AddDoneRequest((string key1, bool result1) =>
				{
					// This handler runs as each request of the second batch completes. The work
					// below happens only once IsFinish reports the whole batch done.
					if (Reque.IsFinish())
					{
						if (!Reque.IsError())
						{
							// 会員ランク.
							try
							{
								// Downloaded images are written to persistentDataPath under fixed
								// names, replacing any earlier copy. A missing download is
								// skipped, and an IOException is ignored so a file failure does
								// not stop startup.
								WWW w1 = Reque.GetWWW("ralrilio_class_path", false);
								string name1 = "ralrilio_class_path.png";
								if (w1 != null)
								{
									File.Delete(Application.persistentDataPath + "/" + name1);
									File.WriteAllBytes(Application.persistentDataPath + "/" + name1, w1.bytes);
								}

								// アドバンスリクエストバナー.
								WWW w2 = Reque.GetWWW("lot_banner_path", false);
								if (w2 != null)
								{
									string name2 = "lot_banner_path.png";
									File.Delete(Application.persistentDataPath + "/" + name2);
									File.WriteAllBytes(Application.persistentDataPath + "/" + name2, w2.bytes);
								}
							}
							catch (IOException)
							{ }

							// バージョン変更要求に引っかかったら処理.
							if (DataManager.mDataCore.version_app_check)
							{
								// A required app update ends the chain here: the new-app dialog is
								// queued to show after this dialog has closed.
								OnFinishClose += () =>
								{
									DialogNewApp.Show();
								};

								Close();
							}
							// それ以外.
							else
							{
								// The third batch is rebuilt in the same table. Each master list
								// flagged as changed is requested, and each unchanged one is
								// loaded through DataManager.Reload instead. For example, with
								// only the enemy flag set, reqs holds ENEMY_GET_LIST while the
								// change and quest lists are reloaded.
								reqs.Clear();
								// データ変更.
								if (DataManager.mDataCore.version_change_check)
								{
									reqs.Add(Api.GetApiKey(Api.API.CHANGE_GET_LIST), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.CHANGE_GET_LIST) } });
								}
								else
								{
									DataManager.Reload(Api.API.CHANGE_GET_LIST);
								}
								// データ敵.
								if (DataManager.mDataCore.version_enemy_check)
								{
									reqs.Add(Api.GetApiKey(Api.API.ENEMY_GET_LIST), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.ENEMY_GET_LIST) } });
								}
								else
								{
									DataManager.Reload(Api.API.ENEMY_GET_LIST);
								}
								// データクエスト.
								if (DataManager.mDataCore.version_quest_check)
								{
									reqs.Add(Api.GetApiKey(Api.API.QUEST_GET_LIST), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.QUEST_GET_LIST) } });
								}
								else
								{
									DataManager.Reload(Api.API.QUEST_GET_LIST);
								}

								// With nothing to fetch, a given scene loads directly and the
								// banner closes; without a scene name the dialog just closes.
								if (reqs.Count == 0)
								{
									if (scene_name != string.Empty)
									{
										NoahManager.Instance.CloseBanner();
										SceneManager.LoadScene(scene_name);
									}
									else
									{
										Close();
									}
								}
								else
								{
									Reque.AddDoneRequest((string key2, bool result2) =>
									{
										// result2 is reported per request. A failed request closes
										// the dialog with an error at once, while successes wait
										// until the whole batch has finished. Both paths drop the
										// registered callbacks first.
										if (result2)
										{
											if (Reque.IsFinish() && !Reque.IsError())
											{
												Reque.ClearOnDoneRequest();
												AddFinishClose(() => 
												{
													DialogDownloading.NotMove = false;
													DialogNewDownload.Show(); 
												}
												, true);
												Close();
											}
										}
										// 通信できる状態でないエラー時.
										else
										{
											Reque.ClearOnDoneRequest();
											AddFinishClose(() =>
											{
												DialogError.Show("エラー1", Reque.GetErrorString(false), false);
											}
											, true);
											Close();
										}
										return;
									});
									// ApiRequest runs from inside the callback, so the third batch
									// starts while this dialog is still shown.
									ApiRequest(reqs);
								}
							}
						}
						else
						{
							// A second-batch error reports the numeric error code, unlike the
							// third batch, which uses the error string.
							Reque.ClearOnDoneRequest();
							OnFinishClose += () =>
							{
								DialogError.Show("エラー2", Reque.GetErrorCode(false, false).ToString(), false);
							};
							Close();
						}
					}
					return;
				}
				);

				// API実行.
				ApiRequest(reqs);
			}
			// 通信できる状態でないエラー時.
			else
			{
				// 通信処理のキャンセル処理.
				Reque.Cancel();

				// エラーダイアログ開放後に発生させる.
				AddFinishClose(() =>
				{

					// A failed login cancels the requests still running and, after the dialog
					// closes, reports the code for the failing key. Title and message are empty
					// here, so only the server JSON error branch of ShowErrorDialog can show
					// anything.
					ShowErrorDialog(Reque.GetErrorCode(key, false), string.Empty, string.Empty);
				}
				, true);

				// エラーを閉じる.
				Close();
			}
		}
		);

		// API実行.
		ApiRequest(reqs);
	}

	/// <summary>
	/// IDエラーを出力する.
	/// </summary>
	public void ShowErrorDialog(Reque.ErrorCode err, string title = "", string message = "")
	{
		// エラーを種別とフラグに分離.
		Reque.ErrorCode ecode = Reque.ErrorCode.ERROR_CATEGORY_MASK & err;
		// Two masks split the code into a category and flag bits. The server-provided text is
		// shown only when the category is JSON, a JSON or JSON_VALIABLE flag bit is set and a
		// server error is stored.
		Reque.ErrorCode eflag = Reque.ErrorCode.ERROR_FLAG_MASK & err;
		// エラーダイアログ.
		if (title != string.Empty && message != string.Empty)
		{
			// When both title and message are given and the JSON case also matches, two error
			// dialogs are shown, this one first.
			DialogError.Show(title, message, false);
		}

		// JSONエラー判定.
		if (ecode == Reque.ErrorCode.ERROR_JSON && (eflag & (Reque.ErrorCode.ERROR_JSON | Reque.ErrorCode.ERROR_JSON_VALIABLE)) > 0 && DataManager.mDataError != null)
		{
			DialogError.Show(DataManager.mDataError.response.title, DataManager.mDataError.response.message, false);
		}
	}

	/// <summary>
	/// バージョンチェック(アプリ、マスター).
	/// </summary>
	public void VersionCheckAppMaster(bool pause = true)
	{
		// The check does nothing when the front canvas is missing or any of its children is
		// active, so it does not open over another front dialog.
		GameObject canvas = GameObject.Find("CanvasBaseFront");
		if (canvas == null)
		{
			return;
		}
		for (int i = 0; i < canvas.transform.childCount; i++)
		{
			if (canvas.transform.GetChild(i).gameObject.activeSelf)
			{
				return;
			}
		}

		// バージョン変更要求に引っかかったら処理.
		if (DataManager.mDataCore.version_app_check)
		{
			// An app update takes precedence over maintenance, and maintenance takes precedence
			// over the master-data check.
			DialogNewApp.Show();
		}
		// メンテナンス中.
		else if (DataManager.mDataCore.maint_on)
		{
			DialogMaint.Show();
		}
		// それ以外.
		else
		{
			// リクエスト設定.
			Hashtable reqs = new Hashtable();
			// データ変更.
			if (DataManager.mDataCore.version_change_check)
			{
				reqs.Add(Api.GetApiKey(Api.API.CHANGE_GET_LIST), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.CHANGE_GET_LIST) } });
			}
			// データ敵.
			if (DataManager.mDataCore.version_enemy_check)
			{
				reqs.Add(Api.GetApiKey(Api.API.ENEMY_GET_LIST), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.ENEMY_GET_LIST) } });
			}
			// データクエスト.
			if (DataManager.mDataCore.version_quest_check)
			{
				reqs.Add(Api.GetApiKey(Api.API.QUEST_GET_LIST), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.QUEST_GET_LIST) } });
			}

			// Unlike LoadTitle, unchanged lists are not reloaded here. With none changed, the
			// method returns without showing this dialog.
			if (reqs.Count == 0)
			{
				return;
			}

			// リクエスト追加.
			Reque.AddDoneRequest((string key2, bool result2) =>
			{
				if (result2)
				{
					if (Reque.IsFinish() && !Reque.IsError())
					{
						Reque.ClearOnDoneRequest();
						AddFinishClose(() => 
						{
							// NotMove is set to true here, while LoadTitle sets it to false. pause
							// then picks the dialog: true shows DialogNewDownload and false shows
							// DialogDownloading.
							DialogDownloading.NotMove = true;
							if (pause)
							{
								DialogNewDownload.Show();
							}
							else
							{
								DialogDownloading.Show();
							}
						}
						, true);
						Close();
					}
				}
				// 通信できる状態でないエラー時.
				else
				{
					Reque.ClearOnDoneRequest();
					AddFinishClose(() =>
					{
						DialogError.Show("エラー1", Reque.GetErrorString(false), false);
					}
					, true);
					Close();
				}
				return;
			}
			);

			// API実行.
			ApiRequest(reqs);
		}
	}
}
