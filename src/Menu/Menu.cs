/*
 * Handles the menu screen's buttons. Scene buttons load a scene. Dialog buttons, gated by
 * TapTimer, fetch the data each dialog needs through Request, then open it with Show on
 * CanvasBaseFront. Show wires the negative button to Close, which removes the blur and dismisses
 * the top dialog. The member-ID setting reopens itself after each set or release.
 */
using System.Linq;
using DialogCreator;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using static Api;

namespace Menu
{
	/// <summary>
	/// <remarks>メニュー系はScene構成.
	/// メニュー画面コントローラ. ボタンからサブ画面のシーンとダイアログ(MenuDialogEnum)を開く.
	/// </remarks>
	/// </summary>
	public class Menu : MonoBehaviour
	{
		private Transform DialogParent;

		private void Awake()
		{
			// Found by name at wake-up; a scene without CanvasBaseFront throws here.
			DialogParent = GameObject.Find("CanvasBaseFront").transform;
		}

		private void Start()
		{
			Tutorial.Play();
		}

		/// <summary>
		/// サブ画面のシーンを開く
		/// </summary>
		public void OnScene(string scene)
		{
			SoundManager.PlaySE(SE.UI_TAP);
			SceneManager.LoadScene(scene);
		}

		/// <summary>
		/// MenuDialogEnum のダイアログを開く. 表示に要るデータは先に取得する
		/// </summary>
		public void OnDialog(int dialog)
		{
			SoundManager.PlaySE(SE.UI_TAP);
			// The tap sound plays even when TapTimer blocks the tap.
			if (!TapTimer.CanTap) return;
			switch ((MenuDialogEnum)dialog)
			{
				case MenuDialogEnum.INFO:
					// The model is built inside the callback, so mDataInfo is read only after the
					// list request has succeeded.
					Request(() => Show(MenuDialogEnum.INFO, new InfoDialogModel { itemDataList = DataManager.mDataInfo.response
						.Select(info => new InfoDialogItem.Data(info.id, info.title, info.category_id, info.start_at)).ToList() }), Get(API.INFOM_GET_LIST));
					break;
				case MenuDialogEnum.TERM: Show(MenuDialogEnum.TERM, TermDialogModel.Create()); break;
				case MenuDialogEnum.COMMERCIAL: Show(MenuDialogEnum.COMMERCIAL, CommercialDialogModel.Create()); break;
				case MenuDialogEnum.EDIT_NAME:
					var edit = new EditNameDialogModel();
					// On OK, the new name is posted under "name", and the top dialog closes once
					// that request succeeds.
					edit.okClick.AddListener(name => Request(Close, Post(API.USER_NAME, "name", name)));
					Show(MenuDialogEnum.EDIT_NAME, edit);
					break;
				case MenuDialogEnum.GEM_INFO: Request(() => Show(MenuDialogEnum.GEM_INFO, new GemInfoDialogModel()), Get(API.USER_GET)); break;
				case MenuDialogEnum.RALRILIO_SETTING: ShowRalrilio(); break;
			}
		}

		/// <summary>
		/// アプリIDを添えてシェアする
		/// </summary>
		public void OnShare()
		{
			SoundManager.PlaySE(SE.UI_TAP);
			ShareDialog.ShowDialog(DialogParent);
		}

		/// <summary>
		/// ストアのレビューを開く
		/// </summary>
		public void OnReview()
		{
			SoundManager.PlaySE(SE.UI_TAP);
			ReviewDialog.ShowDialog(DialogParent);
		}

		/// <summary>
		/// 会員ID設定. 未登録なら入力したIDを登録し, 登録済みなら解除の確認を開く. 終わると開き直す
		/// </summary>
		private void ShowRalrilio()
		{
			Request(() =>
			{
				var setting = new RalrilioSettingDialogModel();
				var id = DataManager.mDataRalrilioIdSearch.response.ralrilio_id;
				// An empty or missing id means no registration and is not passed to DESUtil.
				setting.ralrilioId = string.IsNullOrEmpty(id) ? string.Empty : DESUtil.Decrypt(id);
				setting.ralrilioRank = DataManager.mDataLogin.GetRalrilioClass();
				setting.ralrilioPoint = DataManager.mDataUser.response.total_ralrilio_point;
				setting.settingClick.AddListener(input =>
				{
					// The branch depends on the id loaded when the dialog opened. With no id, the
					// input is registered. Otherwise the release confirmation opens with the input
					// as the id.
					if (string.IsNullOrEmpty(setting.ralrilioId))
					{
						Request(ReopenRalrilio, Post(API.RALRILIO_ID_SET, "ralrilio_id", input));
						return;
					}
					var release = new RalrilioIdReleaseDialogModel { ralrilioId = input };
					release.releaseClick.AddListener(ralrilioId => Request(ReopenRalrilio, Post(API.RALRILIO_ID_RELEASE, "ralrilio_id", ralrilioId)));
					Show(MenuDialogEnum.RALRILIO_RELEASE, release);
				});
				Show(MenuDialogEnum.RALRILIO_SETTING, setting);
			}, Get(API.RALRILIO_ID_SEARCH), Get(API.USER_GET));
		}

		private void ReopenRalrilio()
		{
			// Closing every dialog first stops the setting dialog, and any release dialog, from
			// stacking under the new copy.
			DialogController.Instance.DismissAll();
			ShowRalrilio();
		}

		/// <summary>
		/// 閉じるボタン(negativeClick)で一番上のダイアログを閉じる
		/// </summary>
		private void Show(MenuDialogEnum dialog, BaseDialogModel model)
		{
			model.negativeClick.AddListener(Close);
			DialogController.Instance.ShowModal((int)dialog, DialogParent, model);
		}

		private void Close()
		{
			// Blur is turned off on every close, even when other dialogs remain open.
			ComUtil.SetBlur(false);
			DialogController.Instance.Dismiss();
		}

		/// <summary>
		/// 順に送り, すべて成功したら done. 失敗はエラーダイアログ
		/// </summary>
		private void Request(UnityAction done, params WebConnect[] webs)
		{
			foreach (var web in webs) web.error.AddListener(OnError);
			// Only the last request gets the success callback, so done runs once, after that
			// request succeeds. An empty webs array would throw in Last.
			webs.Last().success.AddListener((key, data) => done());
			WebConnect.MultiRequest(webs.ToList());
		}

		private static WebConnect Get(API api)
		{
			return WebConnect.Create(api, WebConnect.Type.GET);
		}

		private static WebConnect Post(API api, string key, string value)
		{
			return WebConnect.Create(api, WebConnect.Type.POST).AddParam(key, value);
		}

		private void OnError(string key, WebConnect web)
		{
			DialogError.Show(Reque.GetErrorString(key, false), Reque.GetErrorCode(false, false).ToString(), false);
		}
	}
}
