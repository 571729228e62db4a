using UnityEngine;
using UnityEngine.Events;

namespace Change
{
	/// <summary>
	/// キセキ1件分のデータ
	/// </summary>
	public class ChangeRecord
	{
		/// <summary>
		/// changeID identifies the card definition, while userChangeID identifies the user's owned
		/// copy of it.
		/// </summary>
		public int changeID;
		public int userChangeID;
		public string changeName;
		public int changeNum;
		public int changeStar;
		public string iconPath;
		public int frameNum;
		public string changeLv;
		public string skillLv;
		public int nextExp;

		/// <summary>
		/// 詳細表示アクション
		/// </summary>
		public OnDetail detailAction = new OnDetail();
		/// <summary>
		/// Concrete subclasses are needed because the generic UnityEvent&lt;T&gt; cannot be
		/// instantiated directly.
		/// </summary>
		public class OnDetail: UnityEvent<ChangeRecord>
		{
		}
		/// <summary>
		/// 設定アクション
		/// </summary>
		public OnSetting settingAction = new OnSetting();
		public class OnSetting: UnityEvent<ChangeRecord>
		{
		}
		/// <summary>
		/// 稽古アクション
		/// </summary>
		public OnTraining trainingAction = new OnTraining();
		public class OnTraining: UnityEvent<ChangeRecord>
		{
		}
		/// <summary>
		/// お気に入りアクション
		/// </summary>
		public OnFavorite favoriteAction = new OnFavorite();
		public class OnFavorite: UnityEvent<ChangeRecord>
		{
		}

		/// <summary>
		/// 持ってるか
		/// </summary>
		/// <returns><c>true</c>, if owned, <c>false</c> otherwise.</returns>
		public bool IsOwn {
			get {
				// Ownership is decided only by userChangeID being above 0.
				return userChangeID > 0;
			}
		}
	}
}
