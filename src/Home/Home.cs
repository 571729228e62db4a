/*
 * Drives the home screen. Awake caches scene objects such as DialogParent and wires buttons to web
 * requests, scene loads and dialogs. The Start coroutine then runs its startup steps in order, and
 * most of them wait for the previous one to finish: tutorial, review reminder, new-day check,
 * puzzle restart prompt, daily information dialog and finally the login bonus chain. Update
 * refreshes the gift and mission badges every frame from DataManager data. Success handlers that
 * need server results read them from DataManager rather than from their data argument.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DialogCreator;
using Menu;


namespace Home
{
	/// <summary>
	/// ホーム画面.
	/// </summary>
	public class Home : MonoBehaviour
	{
		[SerializeField]
		private GameObject PresentBox;
		/// <summary>
		/// Badge that Update shows only while GetGiftCount is positive, with AllGiftCount holding
		/// the number.
		/// </summary>
		[SerializeField]
		private GameObject PresentBadge;
		//獲得件数表示
		[SerializeField]
		private Text AllGiftCount;

		/// <summary>
		/// ポンタアイコンのTexture
		/// </summary>
		public static Texture2D TextureRalrilio;

		/// <summary>
		/// ゲーム内お知らせ画面が開かれたことがある。
		/// </summary>
		public HomeInformation HomeInfo;
		/// <summary>
		/// PlayerPrefs key holding the last day, as yyyy/MM/dd, on which the startup information
		/// dialog was shown.
		/// </summary>
		private const string INFO_DATE = "info_date";
		/// <summary>
		/// Shows the login information list at most once per calendar day while HomeInfo.open is
		/// set. It calls callBack directly when it skips the dialog, or when the dialog's close is
		/// clicked. Start waits for that callback, so every path must reach it.
		/// </summary>
		private void ShowInfoDialog(Action callBack) {
			if (!HomeInfo.open) {
				callBack();
				return;
			}

			// With no stored day, the default date lies far in the past, so the first run counts
			// as a new day.
			var strDate = PlayerPrefs.GetString(INFO_DATE, "1970/01/01");
			var lastDate = DateTime.Parse(strDate);
			// Formatting and parsing again drops the time of day, so the difference is in whole
			// days. For example, a stored yesterday and now at any hour today give Days == 1.
			var nowDate = DateTime.Parse(DateTime.Now.ToString("yyyy/MM/dd"));
			TimeSpan ts = nowDate - lastDate;

			// 日付が変わると表示
			if(ts.Days > 0) {
				// Takes the list from the login response, unlike BtnInfo, which requests a fresh
				// list.
				var infoItemList = DataManager.mDataLogin.response.information;
				if(infoItemList == null || infoItemList.Count == 0) {
					callBack();
					return;
				}

				var model = new InfoDialogModel();
				model.itemDataList = new List<InfoDialogItem.Data>();

				infoItemList.ForEach(info => {
					var itemData = new InfoDialogItem.Data(info.id, info.title, info.category_id, info.start_at);
					model.itemDataList.Add(itemData);
				});

				model.negativeClick.AddListener(() => {
					ComUtil.SetBlur(false);
					DialogController.Instance.DismissAll();

					// Clearing the flag keeps the dialog from opening again on later days until
					// open is set again.
					HomeInfo.open = false;
					callBack();
				});

				ComUtil.SetBlur(true);

				// The day is saved before the dialog appears, so it counts as shown for today even
				// if the scene is left without closing it.
				var strNowDate = nowDate.ToString("yyyy/MM/dd");
				PlayerPrefs.SetString(INFO_DATE, strNowDate);
				PlayerPrefs.Save();

				// DialogParent is assigned in Awake, which runs before Start reaches this method.
				DialogController.Instance.ShowModal(0, DialogParent, model);
			} else {
				callBack();
			}
		}

		//ログインボーナスのカウント
		private int BonusCount;
		private Animator anim;

		[SerializeField]
		private Button BtnInfo;
		[SerializeField]
		private Button BtnMission;
		/// <summary>
		/// The parent of this text is the mission badge that Update toggles.
		/// </summary>
		[SerializeField]
		private Text MissionCount;
		[SerializeField]
		private Button Bunner;

		/// <summary>
		/// 最初の処理
		/// </summary>
		private void Awake()
		{
			//ログインボーナスのカウントを初期化
			BonusCount = 0;

			// ローカル画像使う方に変更したので、全部localにした
			if (TextureRalrilio == null) {
				// Kept in a static field, so later loads of the home scene reuse the texture
				// instead of loading it again.
				TextureRalrilio = DataManager.LoadImage("ralrilio_class_path.png");
			}
			//Sprite作成
			var ralrilioSprite = Sprite.Create(TextureRalrilio, new Rect(0, 0, TextureRalrilio.width, TextureRalrilio.height), new Vector2(0.5f, 0.5f));
			GameObject.Find("ButtonRalrilio").GetComponent<Image>().sprite = ralrilioSprite;

			// サブ共通UIを前面に表示するための親オブジェクト
			DialogParent = GameObject.Find("CanvasBaseFront").transform;

			// GameObject.Find only returns active objects, so the panels are looked up first and
			// goPanelQc is hidden only afterwards.
			goPanelQc = GameObject.Find("PanelQc");
			goPanelRalrilioClassHelp = GameObject.Find("PanelRalrilioClassHelp");

			Button btn = GameObject.Find("ButtonEvent").GetComponent<Button>();
			btn.onClick.AddListener(() => {
				SoundManager.PlaySE(SE.UI_TAP);
				//問題出し！ボタンを押した
				GetUserQuest();
			});
			btn = GameObject.Find("ButtonQcClose").GetComponent<Button>();
			btn.onClick.AddListener(() => {
				SoundManager.PlaySE(SE.UI_TAP);
				goPanelQc.SetActive(false);
			});
			goPanelQc.SetActive(false);
			btn = GameObject.Find("ButtonRalrilio").GetComponent<Button>();
			btn.onClick.AddListener(() => {
				SoundManager.PlaySE(SE.UI_TAP);
				Hashtable req = new Hashtable();

				// The four API entries go out together as one batch through DialogRequest. Each
				// key maps to a dictionary that names its API.
				req.Add(Api.GetApiKey(Api.API.HOME),new Dictionary<string, string>(){{"api",Api.GetApiName(Api.API.HOME)}});
				req.Add(Api.GetApiKey(Api.API.USER_GET),new Dictionary<string, string>(){{"api",Api.GetApiName(Api.API.USER_GET)}});
				req.Add(Api.GetApiKey(Api.API.CHANGE_HAVE_LIST),new Dictionary<string, string>(){{"api",Api.GetApiName(Api.API.CHANGE_HAVE_LIST)}});
				req.Add(Api.GetApiKey(Api.API.RALRILIO_ID_SEARCH),new Dictionary<string, string>(){{"api",Api.GetApiName(Api.API.RALRILIO_ID_SEARCH)}});

				// The callback acts only once Reque.IsFinish() reports the batch done. It then
				// closes the request dialog, and on close shows the ID info using the search
				// response.
				Reque.AddDoneRequest((string key, bool result) => {
					if(Reque.IsFinish()){
						var d = DialogRequest.instance;
						d.AddFinishClose(()=>{
							// A missing response and an empty ralrilio_id are both treated as having
							// no ID.
							var hasRalrilioId = (DataManager.mDataRalrilioIdSearch.response != null && !string.IsNullOrEmpty(DataManager.mDataRalrilioIdSearch.response.ralrilio_id));
							HomeRalrilioInfo.Show(hasRalrilioId);
						}, true);
						d.Close();
					}
				});
				DialogRequest.instance.ApiRequest(req);
			});

			btn = PresentBox.GetComponent<Button>();
			btn.onClick.AddListener(() =>
			{
				SoundManager.PlaySE(SE.UI_TAP);
				SceneManager.LoadScene("HomePresent");
			});

			BtnInfo.onClick.AddListener(() =>
			{
				SoundManager.PlaySE(SE.UI_TAP);
				WebConnect conect = WebConnect.Create(Api.API.INFOM_GET_LIST, WebConnect.Type.GET);
				conect.success.AddListener(OnInfoSuccess);
				conect.error.AddListener(OnInfoError);
				conect.Request();
			});

			BtnMission.onClick.AddListener(() => {
				SoundManager.PlaySE(SE.UI_TAP);
				WebConnect conect = WebConnect.Create(Api.API.MISSION, WebConnect.Type.GET);
				conect.success.AddListener(OnMissionSuccess);
				conect.error.AddListener(OnError);
				conect.Request();
			});

			Bunner.onClick.AddListener(() => {
				SoundManager.PlaySE(SE.UI_TAP);
				WebConnect conect = WebConnect.Create(Api.API.INFOM_GET_DETAIL, WebConnect.Type.GET);
				conect.success.AddListener(OnInfoDetailSuccess);
				conect.error.AddListener(OnError);
				// Requests one fixed information entry, and its detail is shown by
				// OnInfoDetailSuccess.
				conect.RequestOption(165, string.Empty);
			});
		}

		/// <summary>
		/// ギフト数を取得する
		/// </summary>
		/// <returns>The gift count.</returns>
		private int GetGiftCount()
		{
			// Adds friend gifts from core data and unread gifts from home data, skipping a source
			// that is null. For example, 2 friend gifts and 3 unread gifts give 5.
			int allGiftCnt = 0;

			if (DataManager.mDataCore != null)
			{
				allGiftCnt = allGiftCnt + DataManager.mDataCore.friend_gift;
			}
			if (DataManager.mDataHome != null)
			{
				allGiftCnt = allGiftCnt + DataManager.mDataHome.response.gift_unread;
			}

			return allGiftCnt;
		}

		/// <summary>
		/// Tutorial再生判定終了後再生開始.
		/// </summary>
		/// <returns>The start.</returns>
		private IEnumerator Start()
		{
			// Tutorial.Play decides whether a tutorial runs. The loop below yields one frame at a
			// time until it is no longer active.
			Tutorial.Play();

			while (Tutorial.IsActive())
			{
				yield return 0;
			}

			// アプリレビュー要求のケース
			var dialogEnable = true;
			var dialogParent = GameObject.Find("CanvasBaseFront").transform;
			// The callback clears dialogEnable, and the loop below holds startup until it does.
			ReviewReminderDialog.ShowDialog(dialogParent, () => {
				dialogEnable = false;
			});

			while (dialogEnable) {
				yield return 0;
			}

			//日付が変わって問題数が回復していたら、ローディング。
			long nowtime = long.Parse(DateTime.Now.ToString("yyyyMMdd"));
			// login_time is a yyyyMMdd number, so numeric order follows date order: an earlier
			// day's number is smaller than today's. It is updated first so the check does not fire
			// again. Start does not wait here: the following steps go on while DialogNewDate is
			// open, and closing it loads the Title scene.
			if (DataManager.mDataCore.login_time < nowtime)
			{
				DataManager.mDataCore.login_time = nowtime;
				//問題数が回復している所を表示。
				DialogNewDate.instance.AddFinishClose(() => {
					//新しい日付の状態でタイトルからやり直し。
					SceneManager.LoadScene("Title");
				}, true);
				DialogNewDate.Show();
			}

			// パズルリスタートのケース
			bool isRestart = true;
			// Uses DialogParent from Awake. The loop below waits until the restart dialog reports
			// back.
			PuzzleRestartDialog.ShowDialog(DialogParent, () => {
				isRestart = false;
			});

			while (isRestart) {
				yield return 0;
			}


			bool isFinish = false;
			// ShowInfoDialog reports back through its callback, which ends this wait.
			ShowInfoDialog(() => {
				isFinish = true;
			});
			while (!isFinish) {
				yield return 0;
			}

			//ログインボーナス表示
			if (DataManager.mDataLogin.response.gifts != null
				&& DataManager.mDataLogin.response.gifts.Count > 0)
			{
				//メニュー閉じるとき、次のメニュー開く
				HomeLoginBonus.instance.AddFinishClose(() =>
				{
					//すべての演出後
					if (BonusCount == DataManager.mDataLogin.response.gifts.Count)
					{
						// Setting gifts to null ends the chain, and a later Start on the same
						// login data skips the bonus.
						DataManager.mDataLogin.response.gifts = null;
						return;
					}

					//バナー繰り返し
					if (BonusCount < DataManager.mDataLogin.response.gifts.Count)
					{
						int type = DataManager.mDataLogin.response.gifts[BonusCount].type;
						int id = DataManager.mDataLogin.response.gifts[BonusCount].change_id;
						int cnt = DataManager.mDataLogin.response.gifts[BonusCount].count;

						HomeLoginBonus.Show(type, cnt, id);
						BonusCount++;
					}
				}, false);

				// The first gift is shown here and BonusCount becomes 1. Each close then shows the
				// next gift. With 3 gifts: this shows gift 0 (count 1), a close shows gift 1
				// (count 2), a close shows gift 2 (count 3), and the last close finds count equal
				// to 3 and clears the list.
				int typ = DataManager.mDataLogin.response.gifts[BonusCount].type;
				int id = DataManager.mDataLogin.response.gifts[BonusCount].change_id;
				int cnt = DataManager.mDataLogin.response.gifts[BonusCount].count;

				HomeLoginBonus.Show(typ, cnt, id);
				BonusCount++;
			}
		}

		/// <summary>
		/// 毎回の処理
		/// </summary>
		private void Update()
		{
			//ギフト獲得件数.
			int allGiftCnt = GetGiftCount();

			//ボタン有効化.
			PresentBadge.SetActive(false);

			//ギフトがあれば赤ボタン表示.
			if (allGiftCnt > 0)
			{
				// The badge is hidden every frame and shown again only for a positive count, so it
				// vanishes as soon as the count drops to 0. The text changes only while the badge
				// is shown.
				PresentBadge.SetActive(true);
				AllGiftCount.text = allGiftCnt.ToString();
			}

			// The mission badge is left untouched until mission data exists, for example after the
			// mission button's request.
			if (DataManager.mDataMission != null){
				DataMission.DataMission_Response response = DataManager.mDataMission.response;

				if (response.cleared.Count > 0){
					MissionCount.transform.parent.gameObject.SetActive(true);
					MissionCount.text = response.cleared.Count.ToString();
				}else{
					MissionCount.transform.parent.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// ユーザのイベント情報を取得します
		/// </summary>
		private void GetUserQuest()
		{
			// The result goes to OnQuestSuccess, which opens the quest panel, or to OnQuestError.
			WebConnect conect = WebConnect.Create(Api.API.USER_QUEST, WebConnect.Type.GET);
			conect.success.AddListener(OnQuestSuccess);
			conect.error.AddListener(OnQuestError);
			conect.Request();
		}

		private GameObject goPanelInfo;
		private GameObject goPanelQc;
		private GameObject goPanelRalrilioClassHelp;
		private Transform DialogParent;

		private void OnQuestSuccess(string key, object data)
		{
			goPanelQc.SetActive(true);

			// Listeners are replaced on every success, so opening the panel again does not stack
			// more handlers on these buttons.
			Button btnEvent = GameObject.Find("ButtonQcEvent").GetComponent<Button>();
			btnEvent.onClick.RemoveAllListeners();
			btnEvent.onClick.AddListener(() => {
				SoundManager.PlaySE(SE.UI_TAP);
				PlayerPrefs.SetInt("event_param", (int)EventParam.EventType.SPECIAL);
				SceneManager.LoadScene("Event");
			});

			Button btnNormal = GameObject.Find("ButtonQcNormal").GetComponent<Button>();
			btnNormal.onClick.RemoveAllListeners();
			btnNormal.onClick.AddListener(() => {
				SoundManager.PlaySE(SE.UI_TAP);
				PlayerPrefs.SetInt("event_param", (int)EventParam.EventType.NORMAL);
				SceneManager.LoadScene("Event");
			});

			Button btnRanking = GameObject.Find("ButtonQcRanking").GetComponent<Button>();
			btnRanking.onClick.RemoveAllListeners();
			btnRanking.onClick.AddListener(() => {
				SoundManager.PlaySE(SE.UI_TAP);
				PlayerPrefs.SetInt("event_param", (int)EventParam.EventType.RANKING);
				SceneManager.LoadScene("Event");
			});

			// The New marks are only switched on here; nothing in this class switches them off
			// again.
			if (IsNewEvent() == true)
			{
				Image image = btnEvent.transform.FindChild("New").GetComponent<Image>();
				image.enabled = true;
			}

			if (IsNewRanking() == true)
			{
				Image image = btnRanking.transform.FindChild("New").GetComponent<Image>();
				image.enabled = true;
			}
		}



		/// <summary>
		/// 新しいイベントがあるかどうかを取得する。
		/// </summary>
		/// <returns><c>true</c> if is new event; otherwise, <c>false</c>.</returns>
		private bool IsNewEvent() {
			var isNew = false;

			// mDataQuest is read right after this, so it must be set by this point.
			if ( DataManager.mDataQuest == null ) {
				DataManager.Reload(Api.API.QUEST_GET_LIST);
			}

			// ランキングはハート消費してプレイしないので除外し、常設イベントの場合は期限が2030年にしてあるのでここではチェックしない。
			var eventQuestList = DataManager.mDataQuest.response.Where(quest => {
				// Keeps quest group types strictly between Normal and RankingHard, which excludes
				// both ends.
				return (quest.quest_group_type > (int)Event.QuestType.Normal && quest.quest_group_type < (int)Event.QuestType.RankingHard);
			}).ToList();
			foreach ( var quest in eventQuestList ) {
				// Only the first user quest dictionary keyed by this quest's id is checked. Any
				// entry in it with is_new above 0 marks the quest new and stops the search.
				var userQuestList = DataManager.mDataUserQuest.response.Where(uq => {
					return uq.ContainsKey( quest.id.ToString() );
				}).ToList();
				if ( userQuestList.Count > 0 ) {
					var userSelectQuestInfoDict = userQuestList.First()[quest.id.ToString()];

					var isNewNum = userSelectQuestInfoDict.Count(c => c.Value.is_new > 0);
					if ( isNewNum > 0 ) {
						isNew = true;
						break;
					}
				}
			}

			return isNew;
		}

		/// <summary>
		/// 新しいランキングがあるかどうかを取得する。
		/// </summary>
		/// <returns><c>true</c> if is new ranking; otherwise, <c>false</c>.</returns>
		private bool IsNewRanking() {
			var isNew = false;

			if ( DataManager.mDataQuest == null ) {
				DataManager.Reload(Api.API.QUEST_GET_LIST);
			}

			var eventQuestList = DataManager.mDataQuest.response.Where(quest => {
				// Same scan as IsNewEvent, but only over quests whose group type equals
				// RankingHard.
				return quest.quest_group_type == (int)Event.QuestType.RankingHard;
			}).ToList();
			foreach ( var quest in eventQuestList ) {
				var userQuestList = DataManager.mDataUserQuest.response.Where(uq => {
					return uq.ContainsKey( quest.id.ToString() );
				}).ToList();
				if ( userQuestList.Count > 0 ) {
					var userSelectQuestInfoDict = userQuestList.First()[quest.id.ToString()];

					var isNewNum = userSelectQuestInfoDict.Count(c => c.Value.is_new > 0);
					if ( isNewNum > 0 ) {
						isNew = true;
						break;
					}
				}
			}

			return isNew;
		}

		private void OnQuestError(string key, WebConnect webc)
		{
			// The message text comes from Reque.GetErrorString(false).
			DialogError.Show("エラー", Reque.GetErrorString(false), false);
		}

		/// <summary>
		/// お知らせ一覧の取得に成功した時
		/// </summary>
		private void OnInfoSuccess(string key, object data)
		{
			//お知らせ一覧・データ一覧を取得.
			var infoItemList = DataManager.mDataInfo.response;

			// Unlike ShowInfoDialog, closing this list leaves HomeInfo.open and the stored day
			// unchanged.
			var model = new InfoDialogModel();
			model.itemDataList = new List<InfoDialogItem.Data>();

			infoItemList.ForEach(info => {
				var itemData = new InfoDialogItem.Data(info.id, info.title, info.category_id, info.start_at);
				model.itemDataList.Add(itemData);
			});

			model.negativeClick.AddListener(() => {
				ComUtil.SetBlur(false);
				DialogController.Instance.DismissAll();
			});

			ComUtil.SetBlur(true);

			DialogController.Instance.ShowModal(0, DialogParent, model);
		}

		//失敗時呼び出される関数.
		private void OnInfoError(string key, WebConnect web)
		{
			ComUtil.SetBlur(true);

			InfoDialogModel model = new InfoDialogModel();
			model.positiveClick.AddListener(() =>
			{
				ComUtil.SetBlur(false);
				DialogController.Instance.Dismiss();
			});
			model.itemDataList = new List<InfoDialogItem.Data>();

			DialogController.Instance.ShowModal(0, DialogParent, InfoDialogModel.NormalModel());
		}

		private void OnInfoDetailSuccess(string key, object data)
		{

			DataInfoDetail_Response response = DataManager.mDataInfoDetail.response;

			var model = new InfoDetailDialogModel();
			model.title = response.title;
			model.startDate = response.start_at;
			model.data.imgUrl = response.image_path;

			model.data.description = response.message;
			// The detail gets a link only when link_flag is positive; otherwise the URL is left
			// empty.
			model.data.detailUrl = (response.link_flag > 0) ? response.url : string.Empty;

			model.negativeClick.AddListener(() => {
				ComUtil.SetBlur(false);
				DialogController.Instance.Dismiss();
			});

			ComUtil.SetBlur(true);

			DialogController.Instance.ShowModal(1, DialogParent, model);
		}

		private void OnMissionSuccess(string key, object data)
		{
			// By the time the request succeeds, the mission data is loaded, and the HomeWork scene
			// is then opened asynchronously.
			SceneManager.LoadSceneAsync("HomeWork");
		}

		//失敗時呼び出される関数.
		private void OnError(string key, WebConnect web){
			// Shows an error dialog with an empty title and message.
			DialogError.Show(string.Empty, string.Empty, false);
		}
	}
}
