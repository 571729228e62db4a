/*
 * Training screen for one selected change, where the player sends a happer amount: either a typed
 * number or exactly the cached next-level amount. Awake wires the buttons and calls UpdateInfo.
 * UpdateInfo reads the matching user-change record, caches its id, next-level cost, rates, ranks
 * and level in fields, and refreshes the panel. Training sends the training request through
 * DialogRequest, batched with the owned-list and user refreshes. If the returned change_lv_id is
 * higher than the cached one, PanelSet is hidden and PanelUp shows the old values beside the new
 * ones. ButtonOk then either leaves the scene or returns to the input panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace Change
{
	/// <summary>
	/// キセキの鍛錬.
	/// </summary>
	public class ChangeTraining : MonoBehaviour
	{

		public SelectedChangeData Selected;
		public Home.ElementSprites SprElements;
		public Home.RankSprites SprRanks;

		private GameObject goSet;
		private GameObject goUp;

		// 更新前情報
		private string oldRateAttack;
		private string oldRateDefense;
		private string oldRateHp;
		private string oldRateRecovery;
		private int oldChangeLvId;
		private string oldChangeLv;
		private string oldRankAttack;
		private string oldRankDefense;
		private string oldRankHp;
		private string oldRankRecovery;

		/// <summary>
		/// Set by UpdateInfo from the matching record and sent as user_change_id by both training
		/// buttons.
		/// </summary>
		private int userChangeId;
		/// <summary>
		/// Happer needed for the next level, as read by UpdateInfo; ButtonNextLevel sends exactly
		/// this amount.
		/// </summary>
		private int nextLvHapper;

		private bool isHapperInput;

		void Awake()
		{
			// ボタンオブジェクト
			GameObject.Find("ButtonBack").GetComponent<Button>().onClick.AddListener(() => {
				SoundManager.PlaySE(SE.UI_TAP);
				SceneManager.LoadScene("Change");
			});

			GameObject.Find("TextChangeName").GetComponent<Text>().text = Selected.ChangeData.name;

			UpdateInfo();

			// 稽古
			GameObject.Find("ButtonTraining").GetComponent<Button>().onClick.AddListener(() => {
				SoundManager.PlaySE(SE.UI_TAP);
				// The amount is read from the Text named TextHapperNum; UpdateInfo clears both
				// this Text and the InputField after each refresh.
				string strHapper = GameObject.Find("TextHapperNum").GetComponent<Text>().text;
				if (strHapper==string.Empty) {
					DialogError.Show("ハッパー枚数未入力", "稽古に使うハッパーの枚数を入力してください", true);
					return;
				}
				// Non-numeric text or overflow reads as 0 and gets the same dialog below.
				int happer;
				int.TryParse(strHapper, out happer);
				if (happer<=0) {
					DialogError.Show("ハッパー枚数未入力", "稽古に使うハッパーの枚数を入力してください", true);
					return;
				}

				Training(userChangeId, happer);
			});

			// 速習
			GameObject.Find("ButtonNextLevel").GetComponent<Button>().onClick.AddListener(() => {
				SoundManager.PlaySE(SE.UI_TAP);
				// The input is not checked here; the cached next-level amount is sent as it is,
				// and UpdateInfo disables this button when that amount is more than the happer
				// owned.
				Training(userChangeId, nextLvHapper);
			});

			// 決定
			GameObject.Find("ButtonOk").GetComponent<Button>().onClick.AddListener(() => {
				// Reads the response from the last training: a next_level_happer of zero returns
				// to the list scene, and any other value brings back the input panel with fresh
				// data.
				if (DataManager.mDataChangeTraining.response.next_level_happer == 0) {
					SceneManager.LoadScene("Change");
				}
				else {
					isHapperInput = true;
					goSet.SetActive(true);
					goUp.SetActive(false);
					UpdateInfo();
				}
			});

			// isHapperInput is false only while the rank-up panel is shown after a level-up.
			isHapperInput = true;

			// These are found after the listeners that use them are added. The listeners run only
			// on later clicks, so both fields are set by then.
			goSet = GameObject.Find("PanelSet");
			goSet.SetActive(true);
			goUp = GameObject.Find("PanelUp");
			goUp.SetActive(false);
		}

		void Start()
		{
			PlayerPrefs.SetInt(Selected.ChangeData.id.ToString(), 1);
			Navigation.UpdateAlertChange();

			Tutorial.Play();
		}

		void Update()
		{
			if (!isHapperInput) {
				return;
			}
		}

		/// <summary>
		/// 稽古する.
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="happer">Happer.</param>
		private void Training(int id, int happer)
		{
			// One batched request holds the training itself, then the owned-change list and the
			// user data with pri 1 and 2, so the screen can be rebuilt from refreshed DataManager
			// data.
			Hashtable sendTable = new Hashtable();
			// 特性稽古
			sendTable.Add(Api.GetApiKey(Api.API.CHANGE_TRAINING),
				new Dictionary<string, string>{{"api", Api.GetApiName(Api.API.CHANGE_TRAINING)},
				{"data", string.Format("{{\"user_change_id\":\"{0}\",\"happer\":{1}}}", id,happer)}});
			// キセキ一覧
			sendTable.Add(Api.GetApiKey(Api.API.CHANGE_HAVE_LIST), 
				new Dictionary<string, string>{{"api", Api.GetApiName(Api.API.CHANGE_HAVE_LIST)}, {"pri", "1"}});
			// ユーザー取得
			sendTable.Add(Api.GetApiKey(Api.API.USER_GET),
				new Dictionary<string, string>{{"api", Api.GetApiName(Api.API.USER_GET)}, {"pri", "2"}});

			// Receives a request key and a success flag. On success the screen is updated only
			// when Reque reports the queue finished with no error.
			Reque.AddDoneRequest((string key, bool result) => {
				if (result)
				{
					// 正常な場合
					if (Reque.IsFinish() && !Reque.IsError())
					{
						// A change_lv_id higher than the cached one means a level was gained. In
						// that case the cached id moves forward and the rank-up panel is filled
						// from the old snapshot and the refreshed records. Otherwise UpdateInfo
						// simply reloads the input panel.
						if (DataManager.mDataChangeTraining.response.change_lv_id > oldChangeLvId) {
							SoundManager.PlaySE(SE.UI_LEVELUP_CHANGE);
							oldChangeLvId = DataManager.mDataChangeTraining.response.change_lv_id;
							isHapperInput = false;
							goSet.SetActive(false);
							goUp.SetActive(true);
							UpdateRankUpInfo();
						}
						else {
							UpdateInfo();
						}
						DialogRequest.instance.Close();
					}
				}
				else
				{
					// 異常終了
					Reque.Cancel();
					DialogRequest.instance.AddFinishClose(() => {
						DialogError.Show("エラー3", Reque.GetErrorString(false) + "[key]" + key, false);
					}, true);
					DialogRequest.instance.Close();
					UpdateInfo();
				}
			});
			DialogRequest.instance.ApiRequest(sendTable);
		}

		private void UpdateInfo()
		{
			// アイコンセット
			Sprite illustSprite = DLImage.GetSprite(Selected.ChangeData.thumbnail_path, 110, 110);
			GameObject.Find("ImageChangeIcon").GetComponent<Image>().sprite = illustSprite;
			illustSprite = null;
			
			// 属性アトリビュート画像
			Sprite spr = null;
			switch (Selected.ChangeData.element_id)
			{
			case ((int)RalrilioAttr.FIRE):		spr = SprElements.fire; break;
			case ((int)RalrilioAttr.AQUA):		spr = SprElements.aqua; break;
			case ((int)RalrilioAttr.NATURAL):	spr = SprElements.natural; break;
			case ((int)RalrilioAttr.HOLY):		spr = SprElements.holy; break;
			case ((int)RalrilioAttr.DARK):		spr = SprElements.dark; break;
			}
			GameObject.Find("ImageChangeFrame").GetComponent<Image>().sprite = spr;

			// Deferred query: each ElementAt(0) runs it again over the current mDataUserChange and
			// throws when no record matches this change.
			var ct = from p in DataManager.mDataUserChange.response
				where p.change_id == Selected.ChangeData.id
				select new {
				id = p.id,
				nextLvHapper = p.next_lv_happer,
				rateAttack = p.rate_attack,
				rateDefense = p.rate_defense,
				rateHp = p.rate_hp,
				rateRecovery = p.rate_recovery,
				rankAttack = p.status_rank_attack,
				rankDefense = p.status_rank_defense,
				rankHp = p.status_rank_hp,
				rankRecovery = p.status_rank_recovery,
				changeLv = p.change_lv,
				changeLvId = p.change_lv_id
			};
			userChangeId = ct.ElementAt(0).id;
			nextLvHapper = ct.ElementAt(0).nextLvHapper;
			oldRateAttack = ct.ElementAt(0).rateAttack;
			oldRateDefense = ct.ElementAt(0).rateDefense;
			oldRateHp = ct.ElementAt(0).rateHp;
			oldRateRecovery = ct.ElementAt(0).rateRecovery;
			oldRankAttack = ct.ElementAt(0).rankAttack;
			oldRankDefense = ct.ElementAt(0).rankDefense;
			oldRankHp = ct.ElementAt(0).rankHp;
			oldRankRecovery = ct.ElementAt(0).rankRecovery;
			oldChangeLv = ct.ElementAt(0).changeLv;
			oldChangeLvId = ct.ElementAt(0).changeLvId;

			// キセキ情報セット
			GameObject.Find("TextChangeLv").GetComponent<Text>().text = ct.ElementAt(0).changeLv;
			GameObject.Find("TextSkillLv").GetComponent<Text>().text = DataManager.mDataUserChange.response.Where(p => p.change_id == Selected.ChangeData.id).ElementAt(0).change_skill_lv;
			// ハッパー進捗
			float barRatio = 0;
			try {
				float current = DataManager.mDataUserChange.response.Where(p => p.change_id == Selected.ChangeData.id).ElementAt(0).current_level_happer;
				float next = DataManager.mDataUserChange.response.Where(p => p.change_id == Selected.ChangeData.id).ElementAt(0).next_lv_happer;
				// The expression reduces to current / (next + current), so current 30 and next 70
				// give 0.3. If the lookup throws, the empty catch leaves the ratio at 0.
				barRatio = (next - (next - current)) / (next + current);
			}
			catch(System.Exception) {
			}
			// Caps the bar's x-scale at 1.
			barRatio = (barRatio>1.0f)? 1.0f : barRatio;
			GameObject.Find("ImageBarGreen").GetComponent<RectTransform>().localScale = new Vector3(barRatio, 1, 1);
			// "#,0" groups thousands with no decimals under the current culture, so 12345 shows as
			// 12,345.
			GameObject.Find("TextNextLevel").GetComponent<Text>().text = string.Format("{0:#,0}", DataManager.mDataUserChange.response.Where(p => p.change_id == Selected.ChangeData.id).ElementAt(0).next_lv_happer);
			if (DataManager.mDataUserChange.response.Where(p => p.change_id == Selected.ChangeData.id).ElementAt(0).next_lv_happer > DataManager.mDataCore.happer
				&& DataManager.mDataUserChange.response.Where(p => p.change_id == Selected.ChangeData.id).ElementAt(0).next_lv_happer > 0 ) {
				// 稽古に必要なハッパーが持ってるハッパーより大きい＋0より大きいなら灰色にして速習できないようにする
				GameObject.Find("ButtonNextLevel").GetComponent<Button>().interactable = false;
			}

			// 稽古テキストボックスの空文字
			GameObject.Find("InputField").GetComponent<InputField>().text = string.Empty;
			GameObject.Find("TextHapperNum").GetComponent<Text>().text = string.Empty;
		}

		/// <summary>
		/// ランクアップ画面
		/// </summary>
		private void UpdateRankUpInfo()
		{
			// goUpPage holds the four status panels; the level and skill texts are found directly
			// under goUp.
			Transform goUpPage = goUp.transform.Find("Panel");
			var ct = from p in DataManager.mDataUserChange.response
				where p.change_id == Selected.ChangeData.id
				select new {
				rateAttack = p.rate_attack,
				rateDefense = p.rate_defense,
				rateHp = p.rate_hp,
				rateRecovery = p.rate_recovery,
				rankAttack = p.status_rank_attack,
				rankDefense = p.status_rank_defense,
				rankHp = p.status_rank_hp,
				rankRecovery = p.status_rank_recovery
			};

			// キセキ情報セット
			goUp.transform.Find("ImageChangeLv").transform.Find("TextChangeLv").GetComponent<Text>().text =
				string.Format("{0} → {1}", oldChangeLv, DataManager.mDataChangeTraining.response.change_lv);
			goUp.transform.Find("ImageSkillLv").transform.Find("TextSkillLv").GetComponent<Text>().text =
				DataManager.mDataUserChange.response.Where(p => p.change_id == Selected.ChangeData.id).ElementAt(0).change_skill_lv;

			// Old values are right-aligned in five characters and followed by an arrow, so a rate
			// of "1.2" becomes "  1.2→". This lines them up with the new values, which are padded
			// the same way below.
			Transform goStatus = goUpPage.transform.Find("PanelStatusOldValue").transform;
			goStatus.transform.Find("TextLabelAttack").GetComponent<Text>().text = 
				string.Format("{0,5}→", oldRateAttack);
			goStatus.transform.Find("TextLabelDefense").GetComponent<Text>().text = 
				string.Format("{0,5}→", oldRateDefense);
			goStatus.transform.Find("TextLabelHp").GetComponent<Text>().text = 
				string.Format("{0,5}→", oldRateHp);
			goStatus.transform.Find("TextLabelRecover").GetComponent<Text>().text = 
				string.Format("{0,5}→", oldRateRecovery);

			goStatus = goUpPage.transform.Find("PanelStatusNewValue").transform;
			goStatus.transform.Find("TextLabelAttack").GetComponent<Text>().text = 
				string.Format("{0,5}", ct.ElementAt(0).rateAttack);
			goStatus.transform.Find("TextLabelDefense").GetComponent<Text>().text = 
				string.Format("{0,5}", ct.ElementAt(0).rateDefense);
			goStatus.transform.Find("TextLabelHp").GetComponent<Text>().text = 
				string.Format("{0,5}", ct.ElementAt(0).rateHp);
			goStatus.transform.Find("TextLabelRecover").GetComponent<Text>().text = 
				string.Format("{0,5}", ct.ElementAt(0).rateRecovery);

			// ランク
			Hashtable hashRankImage = new Hashtable();
			hashRankImage.Add("SS", SprRanks.ss);
			hashRankImage.Add("S", SprRanks.s);
			hashRankImage.Add("A", SprRanks.a);
			hashRankImage.Add("B", SprRanks.b);
			hashRankImage.Add("C", SprRanks.c);
			hashRankImage.Add("D", SprRanks.d);
			hashRankImage.Add("E", SprRanks.e);
			// Old ranks come from the snapshot and new ones from the refreshed records.
			goStatus = goUpPage.transform.Find("PanelStatusOldRank").transform;
			string key = oldRankAttack;
			goStatus.transform.Find("ImageAtk").GetComponent<Image>().sprite = hashRankImage[key] as Sprite;
			key = oldRankDefense;
			goStatus.transform.Find("ImageDef").GetComponent<Image>().sprite = hashRankImage[key] as Sprite;
			key = oldRankHp;
			goStatus.transform.Find("ImageHp").GetComponent<Image>().sprite = hashRankImage[key] as Sprite;
			key = oldRankRecovery;
			goStatus.transform.Find("ImageRec").GetComponent<Image>().sprite = hashRankImage[key] as Sprite;

			goStatus = goUpPage.transform.Find("PanelStatusNewRank").transform;
			key = ct.ElementAt(0).rankAttack;
			goStatus.transform.Find("ImageAtk").GetComponent<Image>().sprite = hashRankImage[key] as Sprite;
			key = ct.ElementAt(0).rankDefense;
			goStatus.transform.Find("ImageDef").GetComponent<Image>().sprite = hashRankImage[key] as Sprite;
			key = ct.ElementAt(0).rankHp;
			goStatus.transform.Find("ImageHp").GetComponent<Image>().sprite = hashRankImage[key] as Sprite;
			key = ct.ElementAt(0).rankRecovery;
			goStatus.transform.Find("ImageRec").GetComponent<Image>().sprite = hashRankImage[key] as Sprite;
		}
	}
}
