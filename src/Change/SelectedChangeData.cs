using UnityEngine;

namespace Change
{
	/// <summary>
	/// シーン間で値の引き渡しを行う
	/// </summary>
	public class SelectedChangeData : ScriptableObject
	{
		/// <summary>
		/// へんしんのデータ
		/// </summary>
		public DataChange_Response ChangeData { get; set; }

		/// <summary>
		/// ユーザーへんしんのデータ
		/// </summary>
		public DataUserchange_Response UserChangeData { get; set; }

		/// <summary>
		/// シーンが切り替わっても共有される値
		/// 何ページ目か
		/// </summary>
		public static int Page {
			get;
			set;
		}

		/// <summary>
		/// シーンが切り替わっても共有される値
		/// スクロールの位置
		/// </summary>
		public static float ScrollPoz {
			get;
			set;
		}

		/// <summary>
		/// タブが切り替わった？
		/// </summary>
		public static bool IsTabClick {
			get;
			set;
		}

		/// <summary>
		/// 選択したへんしんのデータの更新
		/// </summary>
		/// <param name="record">Record.</param>
		/// <param name="page">Page.</param>
		public void UpdateData(ChangeRecord record, int page)
		{
			// Find returns null when no entry matches, so ChangeData can be null.
			ChangeData = DataManager.mDataChange.response.Find(data =>
			{
				return (data.id == record.changeID);
			});

			// For unowned records userChangeID is 0, so UserChangeData is null unless an owned
			// entry has ID 0.
			UserChangeData = DataManager.mDataUserChange.response.Find(data =>
			{
				return (data.id == record.userChangeID);
			});

			// Page is static, so it survives scene loads while the instance fields depend on the
			// asset instance.
			Page = page;
		}

		/// <summary>
		/// 選択したへんしんのデータの更新
		/// </summary>
		/// <param name="record">Record.</param>
		/// <param name="poz">スクロールの位置</param>
		public void UpdateData(ChangeRecord record, float poz)
		{
			ChangeData = DataManager.mDataChange.response.Find(data =>
			{
				return (data.id == record.changeID);
			});

			UserChangeData = DataManager.mDataUserChange.response.Find(data =>
			{
				return (data.id == record.userChangeID);
			});

			// ScrollPoz is static so the list screen can read it after the scene is reloaded.
			ScrollPoz = poz;
		}
    }
    }
