/*
 * Drives the event quest screen: the chapter list, the stage list on a horizontal snap view,
 * starting a stage, and stamina recovery when a start fails. Start reads the event type saved in
 * PlayerPrefs and builds the chapter list. A chapter click builds the stage list and slides to it,
 * switching Mode to STAGE, and Back undoes that. A stage click sends one GAME_START request,
 * guarded by IsSelectedStage. Success fills PuzzlePreData and loads the Puzzle scene, while a
 * stamina error opens a chain of recovery dialogs whose exits clear the guard.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.SceneManagement;

using DialogCreator;
using Shop;

namespace Event {
	public class Quest : MonoBehaviour 
	{
		public const string EVENT_PARAM = "event_param";

		private enum MODE{
			CHAPTER,
			STAGE
		}
		/// <summary>
		/// CHAPTER while the chapter list is shown and STAGE after sliding to stages; OnClickBack
		/// branches on it.
		/// </summary>
		private MODE Mode;

		//GameStart実行時のエラーコード
		private const int STAMINA_ERROR = 9;

		//データ
		[SerializeField]
		private PuzzlePreData PuzzleData;
		[SerializeField]
		private HorizontalScrollSnap Snap;
	
		[SerializeField]
		private EventParam Param;
		[SerializeField]
		private ChapterList Chapter;
		[SerializeField]
		private StageList Stage;
		[SerializeField]
		private Transform DialogParent;

		[SerializeField]
		private Button BtnBack;
		[SerializeField]
		private Button BtnRanking;

		private string SelectedQuestName { get; set; }
		/// <summary>
		/// Saved at stage click and copied into PuzzleData.ralrilioID once the start succeeds.
		/// </summary>
		private int UserChangeId;
		/// <summary>
		/// Set on stage click so further taps send nothing. The non-stamina error path and every
		/// exit of the recovery dialogs clear it. The success path leaves it set while the scene
		/// changes.
		/// </summary>
		private bool IsSelectedStage { get; set; }
		private bool IsEvent { get; set; }
		private bool IsRanking { get; set; }

		#region 初期化
		void Awake() 
		{
			Chapter.onItemClick.AddListener(OnClickChapter);
			Stage.onItemClick.AddListener(OnClickStage);	

			BtnBack.onClick.RemoveAllListeners();
			BtnBack.onClick.AddListener(OnClickBack);
			BtnRanking.onClick.RemoveAllListeners();
			BtnRanking.onClick.AddListener(OnClickRnking);

		}

		private void OnClickBack()
		{
			SoundManager.PlaySE(SE.UI_TAP);
			if (TapTimer.CanTap)
			{
				switch (Mode)
				{
				// Back from the chapter list leaves for Home; from the stage list it slides back
				// one screen.
				case MODE.CHAPTER:
					SceneManager.LoadScene("Home");
					break;
				case MODE.STAGE:
					Mode = MODE.CHAPTER;
					Snap.PreviousScreen();
					break;
				}
			}
		}

		private void OnClickRnking()
		{
			SoundManager.PlaySE(SE.UI_TAP);
			if (TapTimer.CanTap)
			{
				GetRankingList();
			}
		}

		// Use this for initialization
		void Start () 
		{
			Tutorial.Play();

						//NOTE: 的に飛ぶ偉業のため、イベントパラメータをシーン切り替え時に取得します
			Param.etype = (EventParam.EventType) PlayerPrefs.GetInt(EVENT_PARAM, 1);

			// A missing key defaults to 1, which is NORMAL. NORMAL and SPECIAL hide ranking, and
			// SPECIAL also sets IsEvent. NONE matches no case, so both flags stay false and the
			// ranking button keeps its scene state.
			switch (Param.etype)
			{
			case EventParam.EventType.NORMAL:
			case EventParam.EventType.SPECIAL:
				this.IsRanking = false;
				this.BtnRanking.gameObject.SetActive(false);
				if (Param.etype == EventParam.EventType.SPECIAL)
				{
					IsEvent = true;
				}
				break;
			case EventParam.EventType.RANKING:
				this.BtnRanking.gameObject.SetActive(true);
				IsRanking = true;
				break;
			}

			StartCoroutine(Chapter.Create(IsRanking));
		}
	
		void Update()
		{
			// Only disables the ranking button, and only while it is visible; nothing here enables
			// it again.
			if (!Chapter.HasChapter && BtnRanking.gameObject.activeInHierarchy)
			{
				BtnRanking.interactable = false;
			}
		}
		#endregion

		private void OnClickChapter(DataQuest_Response chapter, Dictionary<string, DataUserQuest_Response> userData, bool isStaminaHalf) {
			SelectedQuestName = chapter.name;
			// Mode becomes STAGE only in the callback given to Stage.Create, so a chapter tap does
			// not switch the mode by itself.
			StartCoroutine(Stage.Create(chapter, userData, isStaminaHalf, IsRanking, () => {
				Snap.NextScreen();
				Mode = MODE.STAGE;
			}));
		}

		private void OnClickStage(DataQuest_Response_Quests stage, int userChangeId) {
			if (!IsSelectedStage) {

				IsSelectedStage = true;

				UserChangeId = userChangeId;

				// The stage is attached as request data so OnSuccess gets the same quest object
				// back as its data argument.
				WebConnect web = WebConnect.Create (Api.API.GAME_START, WebConnect.Type.POST);
				web.Data = stage;
				web.success.AddListener (OnSuccess);
				web.error.AddListener (OnError);
				
				web.AddParam ("quest_id", stage.id);
				
				web.Request ();
			}
		}

		private void OnSuccess(string key, object data) {

			// ゲームスタートのパラメータを保存
			DataManager.mDataCore.stamina_max = DataManager.mDataGameStart.response.stamina_max;
			DataManager.mDataCore.stamina = DataManager.mDataGameStart.response.stamina;
			DataManager.mDataCore.recovery_finish_time = DataManager.mDataGameStart.response.recovery_finish_time;
			
			DataManager.mDataCore.Save();

			DataQuest_Response_Quests quest = data as DataQuest_Response_Quests;
			// If the returned data is not a quest, no scene loads and IsSelectedStage stays set.
			if (quest != null) {			
				PuzzleData.questId = quest.id;
				PuzzleData.questTitle = SelectedQuestName;
				PuzzleData.questSubTitle = quest.name;
				PuzzleData.isEvent = IsEvent || IsRanking;
				PuzzleData.isRanking = IsRanking;

				PuzzleData.timelimit = 5;
				// Indices 0 to 5 of init and drop hold fire, water, tree, light, dark and
				// recovery, in that order.
				PuzzleData.init[0] = quest.placement.fire;
				PuzzleData.init[1] = quest.placement.water;
				PuzzleData.init[2] = quest.placement.tree;
				PuzzleData.init[3] = quest.placement.light;
				PuzzleData.init[4] = quest.placement.dark;
				PuzzleData.init[5] = quest.placement.recovery;
				PuzzleData.drop[0] = quest.drop.fire;
				PuzzleData.drop[1] = quest.drop.water;
				PuzzleData.drop[2] = quest.drop.tree;
				PuzzleData.drop[3] = quest.drop.light;
				PuzzleData.drop[4] = quest.drop.dark;
				PuzzleData.drop[5] = quest.drop.recovery;
				PuzzleData.bgPath = quest.background_path;

				DataManager.Reload(Api.API.USER_GET);

				PuzzleData.ralrilioID = UserChangeId;

				PuzzleData.enemies = new List<int>();
				quest.battles.ForEach(battleData => {
					PuzzleData.enemies.Add(battleData.enemy_id);
				});


				// Gathers rewards across all battles, skipping a null battle list and battles with
				// null rewards.
				List<DataGamestart_Response_Battles_Reward> _reward = new List<DataGamestart_Response_Battles_Reward>();
				if (DataManager.mDataGameStart.response.battles != null) {
					foreach (DataGamestart_Response_Battles _battle in DataManager.mDataGameStart.response.battles) {
						if (_battle.rewards != null) {
							_reward.AddRange(_battle.rewards);
						}
					}
				}

				PuzzleData.isDrop = _reward.Count > 0;
				PuzzleData.dropType = -1;
				
				// dropType is -1 with no rewards, 0 when every reward is ORB, 2 when any is
				// non-ORB and any is GUILD_ORB, and 1 otherwise. For example, rewards {ORB,
				// GUILD_ORB} give 2.
				if (PuzzleData.isDrop) 
				{
					PuzzleData.dropType = 0;
					// _hasNonOrb is true when any reward is not of type ORB.
					bool _hasNonOrb = _reward.Exists(dropData => dropData.type != (int)DataGamestart_Response_Battles_Reward.RewardType.ORB);
					if (_hasNonOrb) 
					{
						bool _isGuildOrb = _reward.Exists(dropData => dropData.type == (int)DataGamestart_Response_Battles_Reward.RewardType.GUILD_ORB);
						PuzzleData.dropType = _isGuildOrb ? 2 : 1;
					}
				}

				FadeCamera.LoadLevel("Puzzle", 0.2f);
			}
		}

		private void OnError(string key, WebConnect web) {
			int _errorCode = GetErrorCode();
			// A stamina error keeps IsSelectedStage set until a recovery dialog exit clears it;
			// any other error clears it at once.
			if (_errorCode == STAMINA_ERROR) {
				ShowStaminaRecoverDialog();
			} else {
				IsSelectedStage = false;
				DialogError.Show(string.Empty, string.Empty, false);
			}
		}

		private int GetErrorCode() {
			int ret = -1;
			if (DataManager.mDataError != null && DataManager.mDataError.response != null) {
				// Strips every non-digit from the error title and parses what is left, so "Error
				// 9" gives 9 and "E1-2" gives 12. A title with no digits, or no error data,
				// returns -1.
				var reg = new Regex(@"[^0-9]");
				string value = reg.Replace(DataManager.mDataError.response.title, string.Empty);

				if( false == string.IsNullOrEmpty( value ) )
				{
					ret = int.Parse( value );
				}
			}

			return ret;
		}

		#region スタミナ回復アラート系

		//スタミナ回復確認ダイアログ
		private void ShowStaminaRecoverDialog()
		{
			//≪ブラ―
			ComUtil.SetBlur(true);

			//モデル生成
			StaminaAlertDialogModel		model = new StaminaAlertDialogModel();

			//ジェムショップ表示
			model.positiveClick.AddListener(StaminaRecoverGemCheckAndExec);
			
			//キャンセルでダイアログ閉じるだけ
			model.negativeClick.AddListener ( () => 
			                                 {
				// Cancelling re-enables stage taps, removes the blur and closes only the current
				// dialog.
				IsSelectedStage = false;
				ComUtil.SetBlur(false);
				DialogController.Instance.Dismiss();
			}
			);
			
			//表示(リソースは仮)
			DialogController.Instance.ShowModal<StaminaAlertDialogModel>(0, DialogParent, model);
		}

		//スタミナ回復処理呼び出しメソッド
		private void StaminaRecoverGemCheckAndExec()
		{
			//ジェム数チェック
			bool checked_result = (DataManager.mDataCore.gem > 0);
			// Any positive gem count goes straight to the recovery API; with zero gems the player
			// is offered a gem purchase.
			if (checked_result)
			{
				//実行
				StaminaRecover();
			}
			else
			{
				//OKダイアログ表示メソッド
				ShowConfirmDialog();
			}
		}

		//ジェム確認ダイアログ表示処理
		private void ShowConfirmDialog()
		{
			//モデル生成
			StaminaAlertGemBuyDialogModel	model = new StaminaAlertGemBuyDialogModel();

			//ジェム購入コルーチン
			model.positiveClick.AddListener(
				() => 
				{ 
					StartCoroutine(OpenShop()); 
			}
			);

			//Dialog閉じるだけ
			model.negativeClick.AddListener(DialogController.Instance.Dismiss);

			//表示(モーダルだけど背景はないので勝手に消える挙動)
			DialogController.Instance.ShowModal<StaminaAlertGemBuyDialogModel>
				(1, DialogParent, model);

		}

		//ジェム購入呼び出し処理
		private IEnumerator OpenShop()
		{
			// Closes all dialogs and waits half a second before opening the shop. Closing the shop
			// reopens the stamina dialog through the registered finish handler.
			DialogController.Instance.DismissAll();
			yield return new WaitForSeconds(0.5F);
			ShopGemBuy.instance.AddFinishClose(ShowStaminaRecoverDialog, true);
			ShopGemBuy.Show();
		}

		//スタミナ回復APIの呼び出し処理
		private void StaminaRecover()
		{
			
			//通信処理
			WebConnect web = WebConnect.Create(Api.API.GEM_RECOVER, WebConnect.Type.POST);
			web.success.AddListener(OnStaminaRecoverSuccess);
			web.error.AddListener(OnStaminaRecoverError);
			web.AddParam("data", "");
			web.Request();
			
		}

		//スタミナ回復成功
		private void OnStaminaRecoverSuccess(string key, object data)
		{

			SoundManager.PlaySE(SE.UI_STAMINA_RECOVERY);

			ComUtil.SetBlur(true);
			var _sb = new StringBuilder();
			_sb.AppendLine("ほうせきをつかって");
			_sb.AppendLine("スタミナを回復しました");
			OkDialog.ShowDialog(DialogParent, _sb.ToString(), StaminaDialogClose);
		}

		//スタミナ回復失敗
		private void OnStaminaRecoverError(string key, WebConnect webc)
		{
			
			// Registered before showing the error so that closing it runs StaminaDialogClose and
			// clears the stage guard.
			DialogError.instance.AddFinishClose(StaminaDialogClose, true);
			DialogError.Show(string.Empty, string.Empty, false);
			
		}

		//スタミナダイアログを閉じる処理
		private void StaminaDialogClose()
		{
			// Shared exit of the recovery flow: re-enables stage taps, removes the blur and closes
			// every dialog.
			IsSelectedStage = false;
			ComUtil.SetBlur(false);
			
			DialogController.Instance.DismissAll();
			
		}
		#endregion

		#region ランキング用
		private void GetRankingList() {
			WebConnect web = WebConnect.Create(Api.API.RANKING, WebConnect.Type.GET);
			web.success.AddListener(OnEankingSuccess);
			web.error.AddListener(OnRankingError);
			web.Request();
		}

		/// <summary>
		/// The Ranking scene loads whether the ranking request succeeds or fails.
		/// </summary>
		private void OnEankingSuccess(string key, object data) {
			SceneManager.LoadScene("Ranking");
		}

		private void OnRankingError(string key, WebConnect web) {
			SceneManager.LoadScene("Ranking");
		}
		#endregion
	}
}
