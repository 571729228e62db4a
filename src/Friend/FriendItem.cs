using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Friend
{
    public class FriendItem : UIBehaviour
    {
        /// <summary>
        /// Resetting Inited makes the next Update rebuild this row from the new data; pooled rows
        /// are reused this way instead of being destroyed.
        /// </summary>
        public static void UpdateData(FriendItem item, FriendItemData data)
        {
            item.Data = data;
            item.Inited = false;
        }
        
        [UnityEngine.SerializeField]
        private Image Icon = null;
        [UnityEngine.SerializeField]
        private Image Frame = null;
        [UnityEngine.SerializeField]
        private Text PlayerName = null;
        [UnityEngine.SerializeField]
        private Text PlayerLv = null;
        [UnityEngine.SerializeField]
        private Text Comment = null;
        [UnityEngine.SerializeField]
        private Text LastPlayTime = null;
        [UnityEngine.SerializeField]
        private Button BtnCommon = null;

        [UnityEngine.SerializeField]
        private Sprite[] Frames = new Sprite[5];
        [UnityEngine.SerializeField]
        private Sprite[] BtnImages = new Sprite[3];

        // The labels' first texts, kept as the format strings for every later assignment.
        private string nameFormat, lvFormat, commentFormat;

        /// <summary>
        /// アイテムボタンを押した時のイベント
        /// </summary>
        public OnClick onClick = new OnClick();

        /// <summary>
        /// アイテムデータ
        /// </summary>
        public FriendItemData Data
        {
            get;
            set;
        }

        /// <summary>
        /// 初期化したか
        /// </summary>
        public bool Inited
        {
            get;
            set;
        }
       
        void Update()
        {
            // Runs once per data assignment; Update keeps being called, so without the Inited flag
            // the formats below would be reapplied every frame.
            if (!Inited && Data != null)
            {   
                // A missing master entry or sprite hides the icon by making it fully transparent,
                // so the previous friend's icon never stays visible on a reused row; a found one
                // makes it opaque again.
                Sprite icon = GetHenshinIcon(Data.henshinId);
                if (icon != null)
                {
                    Icon.sprite = icon;
                    Icon.color = Color.white;
                }
                else
                {
                    Icon.sprite = null;
                    Icon.color = Color.clear;
                }
               
                int attr = GetAttr(Data.henshinId);
                // element_id indexes Frames directly, so it must stay within 0..4 for the five
                // serialized sprites; -1 means no master entry.
                if (attr >= 0)
                {
                    Frame.sprite = Frames[attr];
                    Frame.color = Color.white;
                }
                else
                {
                    Frame.sprite = null;
                    Frame.color = Color.clear;
                }

                // The label's first text is kept as the format string, so it must contain {0}; a
                // reused row formats the new data from it again.
                if (nameFormat == null)
                {
                    nameFormat = PlayerName.text;
                    lvFormat = PlayerLv.text;
                    commentFormat = Comment.text;
                }
                PlayerName.text = string.Format(nameFormat, Data.playerName);
                PlayerLv.text = string.Format(lvFormat, Data.playerLv);
                string comment = Data.comment;
                // Comments longer than 15 characters are cut to 14 plus "...", e.g. a 20-character
                // comment shows as 17 characters.
                if (comment.Length > 15)
                {
                    comment = comment.Substring(0, 14) + "...";
                }

                Comment.text = string.Format(commentFormat, comment);
                LastPlayTime.text = Data.lastLoginDate;

                // Removing before adding keeps exactly one listener on both buttons even after
                // this block runs again for new data.
                GetComponent<Button>().onClick.RemoveListener(BtnAction);
                GetComponent<Button>().onClick.AddListener(BtnAction);

                BtnCommon.onClick.RemoveListener(BtnAction);
                BtnCommon.onClick.AddListener(BtnAction);

                // The item type's numeric value indexes BtnImages, so every FriendItemType must
                // stay within 0..2.
                BtnCommon.image.sprite = BtnImages[(int)Data.itemType];
                BtnCommon.image.SetNativeSize();
                // A reused row starts enabled; the check below disables it again if already sent.
                BtnCommon.interactable = true;

                Inited = true;
            }

            // Checked every frame so a row whose gift has already been sent stays disabled; a row
            // reused for a friend with sent == 0 was enabled again above.
            if (Data != null && Data.itemType == FriendItemType.FRIEND_LIST)
            {
                if (Data.sent > 0)
                {
                    BtnCommon.interactable = false;
                }
            }

        }

        void BtnAction()
        {
            SoundManager.PlaySE(SE.UI_TAP);

            // The tap sound always plays, but the event only fires when TapTimer allows a tap,
            // which filters out rapid repeated taps.
            if (TapTimer.CanTap)
            {
                onClick.Invoke(this);
            }
        }

        DataChange_Response GetHenshin(int id)
        {
            return HenshinMaster.GetChangeData(id);
        }

        Sprite GetHenshinIcon(int id)
        {
            var sprite = default(Sprite);

            DataChange_Response res = GetHenshin(id);
            if (res != null)
            {
                // Thumbnails are requested at 110 x 110.
                sprite = DLImage.GetSprite(res.thumbnail_path, 110, 110);
            }

            return sprite;
        }

        int GetAttr(int id)
        {
            int attr = -1;
            DataChange_Response res = GetHenshin(id);
            if (res != null)
            {
                attr = res.element_id;
            }

            return attr;
        }

        /// <summary>
        /// The argument is passed to the DateTime constructor, which takes ticks, not milliseconds.
        /// Spans over 7 days give one fixed text; under one minute counts as logged in.
        /// </summary>
        string GetLastLoginText (long dateTimeMillis) {
			System.DateTime n = System.DateTime.Now;
			System.DateTime d = new System.DateTime (dateTimeMillis);
			System.TimeSpan span = n - d;

			if (span.Days > 0) {
                if (span.Days > 7)
                {
                    return "1週間以上前";
                }
                else
                {
                    return span.Days + "日前";
                }
			    
			} else if (span.Hours > 0) {
				return span.Hours + "時間前";
			} else if (span.Minutes > 0) {
				return span.Minutes + "分前";
			} else {
				return "ログイン中";
			}
		}

        /// <summary>
        /// ハッパー送信のボタンを無効にする
        /// </summary>
        public void BtnDisable()
        {
            BtnCommon.interactable = false;
            // Setting sent keeps the button disabled in Update and makes this row count as sent
            // when the send-all button state is recalculated.
            Data.sent = 1;
        }

        /// <summary>
        /// アイテムボタンのイベントクリッククラス
        /// </summary>
        public class OnClick : UnityEvent<FriendItem> {}
    }
}
