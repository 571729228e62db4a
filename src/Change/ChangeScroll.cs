/*
 * Builds the scrollable list of transformations by joining the master list with the user's owned
 * entries, cloning a hidden template row for each record and wiring each record's detail, setting,
 * training and favorite actions back to handlers here. Start fills the table, creates the rows,
 * lets layout settle, then restores the scroll position from SelectedChangeData.ScrollPoz, which
 * OnClickTraining saves just before loading the training scene. Update keeps the owned/total
 * counter current. The setting action sends an equip request together with two refresh requests in
 * one MultiRequest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Api;
using LitJson;

namespace Change
{
	/// <summary>
	/// へんしんツリースクロール
	/// </summary>
	public class ChangeScroll : MonoBehaviour
	{
		/// <summary>
		/// お気に入り用PlayerPrefsキー
		/// </summary>
		public const string FAVORITE_KEY = "favorite_key";

		/// <summary>
		/// お気に入り最大数
		/// </summary>
		const int FAVORITE_MAX = 5;

		/// <summary>
		/// ダイアログ用の親
		/// </summary>
		[SerializeField]
		Transform DialogParent;

		/// <summary>
		/// インスタンスを生成する元になるオブジェクト
		/// </summary>
		[SerializeField]
		Transform ItemBase;

		/// <summary>
		/// スクロール
		/// </summary>
		[SerializeField]
		ScrollRect Scroll;

		/// <summary>
		/// へんしんレコード最大数表示用
		/// </summary>
		[SerializeField]
		Text ChangeTotalCount;

		/// <summary>
		/// へんしん詳細
		/// </summary>
		[SerializeField]
		ChangeDetailScreen ChangeDetail;

		/// <summary>
		/// テーブル
		/// </summary>
		List<ChangeRecord> Table = new List<ChangeRecord>();

		// Use this for initialization 
		void Awake()
		{
			// The template stays inactive so it never appears as a row itself; each clone is
			// switched back on when it is created.
			ItemBase.gameObject.SetActive(false);
		}

		IEnumerator Start()
		{
			SetChangeTable();

			yield return new WaitForEndOfFrame();

			int count = 0;

			Table.ForEach(record =>
			{
				// 生成
				Transform clone = Instantiate(ItemBase);
				clone.SetParent(Scroll.content, false);
				clone.gameObject.SetActive(true);
				// "D2" pads to two digits: Item00, Item01 and so on; from the hundredth row on,
				// names get three digits.
				clone.name = "Item" + count.ToString("D2");
				// アイテムにデータを送る
				ChangeItem item = clone.GetComponent<ChangeItem>();
				item.SetUp(record);

				++count;
			});

			// Rows added this frame are not laid out yet, so one frame passes and
			// ForceUpdateCanvases recomputes the content size before the normalized position is
			// set; otherwise the position would apply to a stale content height.
			yield return null;

			Canvas.ForceUpdateCanvases();
			Scroll.verticalNormalizedPosition = SelectedChangeData.ScrollPoz;
		}
		
		// Update is called once per frame
		void Update()
		{
			int total = Table.Count;

			if (total > 0)
			{
				// Recounted every frame; an empty table leaves the text as it was.
				int ownCount = Table.Count(record =>
				{
					return record.IsOwn;
				});

				ChangeTotalCount.text = ownCount + "/" + total;
			}
		}

		/// <summary>
		/// お気に入りに追加
		/// </summary>
		void OnClickFavorite(ChangeRecord record)
		{
			string savedJson = PlayerPrefs.GetString(FAVORITE_KEY, string.Empty);

			List<int> savedArray;

			// An empty string means nothing has been saved yet; otherwise the value is a JSON
			// array of change IDs.
			if (savedJson.Equals(string.Empty))
			{
				savedArray = new List<int>();
			}
			else
			{
				savedArray = JsonMapper.ToObject<List<int>>(savedJson);
			}

			if (!savedArray.Contains(record.changeID))
			{
				savedArray.Add(record.changeID);
			}

			// At most one ID is added per call, so removing index 0 once keeps the list at five or
			// fewer. Example: [1,2,3,4,5] plus 6 gives [1,2,3,4,5,6], then [2,3,4,5,6]. Favoriting
			// an ID already in the list neither adds it nor moves it.
			if (savedArray.Count > FAVORITE_MAX)
			{
				// 最大数を超えていたら古いものから削除していく
				savedArray.RemoveAt(0);
			}

			PlayerPrefs.SetString(FAVORITE_KEY, JsonMapper.ToJson(savedArray));

			// The confirmation appears even when the ID was already a favorite.
			OkDialog.ShowDialog(DialogParent, record.changeName + "を\nおきにいりへんしんに登録しました", null);
		}

		/// <summary>
		/// トレーニング画面に切り替え
		/// </summary>
		void OnClickTraining(ChangeRecord record)
		{
			// ScrollPoz is static, so the position survives the scene load and Start reads it back
			// when this list is rebuilt.
			SelectedChangeData data = Resources.Load("Change/SelectedChangeData") as SelectedChangeData;

			data.UpdateData(record, Scroll.verticalNormalizedPosition);

			// トレーニング画面に移動
			SceneManager.LoadScene("ChangeTraining");
		}

		/// <summary>
		/// へんしん詳細を表示
		/// </summary>
		void OnClickDetail(ChangeRecord record)
		{
			ChangeDetail.Show(record.changeID, null, null);
		}

		/// <summary>
		/// へんしんのセッティングを行う
		/// </summary>
		void OnClickSetting(ChangeRecord record)
		{
			RequestSetting(record);
		}

		void RequestSetting(ChangeRecord record)
		{
			List<WebConnect> webs = new List<WebConnect>();

			// Only this equip request has success and error listeners; the two GET requests that
			// follow reload the owned list and user data.
			WebConnect web = WebConnect.Create(API.CHANGE_EQUIP, WebConnect.Type.POST);
			web.AddParam("user_change_id", record.userChangeID);
			web.success.AddListener(OnSettingSuccess);
			web.error.AddListener(OnSettingError);

			webs.Add(web);

			//User化するためにへんしんリストとユーザーデータを更新する
			web = WebConnect.Create(API.CHANGE_HAVE_LIST, WebConnect.Type.GET);
			webs.Add(web);
			web = WebConnect.Create(API.USER_GET, WebConnect.Type.GET);
			webs.Add(web);


			// The blur is switched on here and is not cleared by this class.
			ComUtil.SetBlur(true);

			WebConnect.MultiRequest(webs);
		}

		void OnSettingSuccess(string key, object data)
		{
			// Rebuilds DataCore.user_change_status from the user data's equipped ID.
			DataManager.mDataCore.UpdateUserChangeStatus();

		}

		void OnSettingError(string key, WebConnect webc)
		{
			DialogError.Show(string.Empty, string.Empty, false);
		}

		/// <summary>
		/// テーブルを格納する
		/// </summary>
		void SetChangeTable()
		{
			// Both tables are reloaded before the join so it sees current master and ownership
			// data.
			DataManager.Reload(API.CHANGE_GET_LIST);
			DataManager.Reload(API.CHANGE_HAVE_LIST);

			// A left outer join: the group join collects the matching user rows, and
			// DefaultIfEmpty yields a single null for an unowned change. That gives such a row
			// UserChangeID 0, empty level strings and NextExp 0. A change with two user rows
			// yields two records.
			var tmpTable =
				from m in DataManager.mDataChange.response
				join uc in DataManager.mDataUserChange.response on m.id equals uc.change_id into ucm
				select new
			{
					ChangeID = m.id,
					ChangeName = m.name,
					ChangeNum = m.no,
					ChangeStar = m.rarity,
					IconPath = m.thumbnail_path,
					FrameNum = m.element_id,
					Own = ucm.DefaultIfEmpty()
			} into data
			from uc in data.Own
			select new
			{
					data.ChangeID,
					UserChangeID = uc == null ? 0 : uc.id,
					data.ChangeName,
					data.ChangeNum,
					ChangeLv = uc == null ? "" : uc.change_lv,
					data.ChangeStar,
					data.IconPath,
					data.FrameNum,
					SkillLv = uc == null ? "" : uc.change_skill_lv,
					NextExp = uc == null ? 0 : uc.next_lv_happer
			};

			// Cleared first so that calling this again does not duplicate rows.
			Table.Clear();

			foreach (var data in tmpTable)
			{
				ChangeRecord record = new ChangeRecord();
				record.changeID = data.ChangeID;
				record.userChangeID = data.UserChangeID;
				record.changeName = data.ChangeName;
				record.changeNum = data.ChangeNum;
				record.changeStar = data.ChangeStar;
				record.iconPath = data.IconPath;
				record.frameNum = data.FrameNum;
				record.changeLv = data.ChangeLv;
				record.skillLv = data.SkillLv;
				record.nextExp = data.NextExp;
				// アクションを設定
				record.detailAction.AddListener(OnClickDetail);
				record.settingAction.AddListener(OnClickSetting);
				record.trainingAction.AddListener(OnClickTraining);
				record.favoriteAction.AddListener(OnClickFavorite);
				Table.Add(record);
			}
		}
	}

}
