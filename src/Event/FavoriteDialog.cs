/*
 * Modal dialog that lets the player pick one of their favorite characters or their current one,
 * then hands back the chosen id. ShowDialog instantiates the prefab under a modal background,
 * stores the callback and starts Show. OnUpdate builds the favorites table from JSON in
 * PlayerPrefs joined with the change master data, and binds each record and the current character
 * to FavoriteItem slots. Choosing a slot stores its id and dismisses the dialog, and DismissExec
 * calls the callback with that id before destroying the dialog.
 */
using DialogCreator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using LitJson;

namespace Event {
	public class FavoriteDialog : BaseDialog {
		[SerializeField]
		private Button BtnClose;
		[SerializeField]
		private Transform[] FavoriteChanges;
		[SerializeField]
		private Transform UserChange;

		private Action<int?> Act;
		/// <summary>
		/// Stays null unless a slot is chosen, so closing with the close button passes null to the
		/// callback.
		/// </summary>
		private int? UserChangeId = null;

		private List<Change.ChangeRecord> Table = new List<Change.ChangeRecord>();

		public static void ShowDialog(Transform parent, Action<int?> callback) {
			GameObject obj = Instantiate(Resources.Load("Event/FavoriteDialog") as GameObject);
			obj.transform.SetParent(CreateModalBg(parent), false);
			((RectTransform)obj.transform).anchoredPosition = Vector2.zero;

			FavoriteDialog dialog = obj.GetComponent<FavoriteDialog>();
			dialog.Act = callback;
			dialog.StartCoroutine(dialog.Show());
		}

		protected override void OnCreate()
		{
			BtnClose.onClick.AddListener(() => OnClick(BtnType.CLOSE));
		}

		protected override void OnUpdate() {
			SetChangeTable();

			int count = 0;
			// Records fill FavoriteChanges in order, so Table must hold no more records than there
			// are slots; slots beyond the record count keep whatever they showed before.
			Table.ForEach(record => {
				FavoriteItem f = FavoriteChanges[count].GetComponent<FavoriteItem>();
				f.SetUp(record, i => {
					UserChangeId = i;
					StartCoroutine(Dismiss());
				});
				count++;
			});

			// The current character is turned into a ChangeRecord from HenshinMaster data so it
			// can use the same FavoriteItem setup as the favorites.
			HenshinMaster.HenshinRecord r = HenshinMaster.GetRecord4Playable(DataManager.mDataUser.response.user_change_id);
			Change.ChangeRecord u = new Change.ChangeRecord();
			u.changeID		= r.ID;
			u.changeName	= r.Name;
			u.changeNum		= r.No;
			u.changeStar	= r.Rarity;
			u.iconPath		= r.IconPath;
			u.frameNum		= r.Attr;

			UserChange.GetComponent<FavoriteItem>().SetUp(u, i => {
				UserChangeId = i;
				StartCoroutine(Dismiss());
			});

			gameObject.SetActive(true);
		}


		private void OnClick(BtnType type)
		{
			SoundManager.PlaySE(SE.UI_TAP);
			if (TapTimer.CanTap)
			{
				switch (type)
				{
				case BtnType.FAVORITE: break;
				case BtnType.CLOSE:
					StartCoroutine(Dismiss());
					break;
				}
			}
		}

		protected override IEnumerator DismissExec()
		{
			// The callback and destroy run only after SleepExec finishes.
			yield return StartCoroutine("SleepExec");
			Act(UserChangeId);
			DestroyDialog();
		}

		private void SetChangeTable() {
			string jsonString = PlayerPrefs.GetString("favorite_key");
			List<int> favChangeIDs = JsonMapper.ToObject<List<int>>(jsonString);
			// When the stored JSON yields null, the method returns before Table.Clear, so the
			// previous table contents are shown again.
			if (favChangeIDs == null) return;
			
			// An inner join: favorite ids with no master entry are dropped, the order follows the
			// master response, and a duplicated favorite id gives duplicate records.
			var changes = DataManager.mDataChange.response
				.Join(favChangeIDs, m => m.id, i => i,
				       (m, uc) => new { m.id, m.name, m.no, m.rarity, m.thumbnail_path, m.element_id });
			Table.Clear();
			foreach(var m in changes)
			{
				Change.ChangeRecord record 	= new Change.ChangeRecord();
				record.changeID 			= m.id;
				record.changeName 			= m.name;
				record.changeNum 			= m.no;
				record.changeStar 			= m.rarity;
				record.iconPath				= m.thumbnail_path;
				record.frameNum				= m.element_id;
				Table.Add(record);
			}
		}

		private enum BtnType
		{
			FAVORITE,
			CLOSE,
		}
	}
}
