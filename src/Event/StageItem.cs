/*
 * Renders one row of a recycled stage list and reports taps on it. The scroll controller hands
 * each row a StageData through UpdateItem, which leads to UpdateUI. UpdateUI fills in the title,
 * the star images or their hidden state in ranking mode, the New or Clear badge, and the stamina
 * cost. A tap goes through the tap timer, plays a sound and raises click with the stage's quest
 * data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

using Event;

namespace Event
{
    /// <summary>
    /// ステージリストのアイテムクラス
    /// Data=StageData
    /// </summary>
    public class StageItem : InfiniteItem<StageData>
    {
        [SerializeField]
        private Button Content;
        [SerializeField]
        private Sprite[] StarSprites;
        [SerializeField]
        private Text Title;
        [SerializeField]
        private Image[] Stars;
        [SerializeField]
        private Text Stamina;
        [SerializeField]
        private Image Clear;
        [SerializeField]
        private Image New;

        private bool IsTouchDown { get; set; }
        private bool IsTouchUp { get; set; }

        [Serializable]
        public class OnClick : UnityEvent<DataQuest_Response_Quests>
        {
        }
        /// <summary>
        /// Raised with the quest data of the row that was tapped. StageScrollController re-binds
        /// this every time the row is reused.
        /// </summary>
        public OnClick click = new OnClick();

        protected override void Awake()
        {
            base.Awake();
            // Wired once in Awake, because the Button belongs to this row for its whole lifetime.
            Content.onClick.AddListener(OnContentClick);
        }

        public void OnContentClick()
        {
            // Taps the tap timer rejects are dropped without a sound.
            if (!TapTimer.CanTap)
            {
                return;
            }

            SoundManager.PlaySE(SE.UI_TAP);

            DataQuest_Response_Quests data = Data.Data;
            click.Invoke(data);
        }

        /// <summary>
        /// Called when a new StageData is bound to the row, so every visible element must be set
        /// again here to overwrite whatever the previous stage left behind.
        /// </summary>
        protected override void UpdateUI()
        {
            DateTime now = DateTime.Now;

            DataQuest_Response_Quests data = Data.Data;
            DataUserQuest_Response userData = Data.UserData;

            // タイトル
            SetTitle(data);
            // 獲得スコア分の★を表示する
            SetStarCount(userData,Data.IsRanking);
            // スタミナ
            SetStamina(data, Data.IsStaminaHalf);
        }

        private void SetTitle(DataQuest_Response_Quests stageData)
        {
            Title.text = stageData.name;
        }

        private void SetStarCount(DataUserQuest_Response userData, bool isRanking)
        {
            // The number of earned stars is the Length of score_name. It also decides the Clear
            // badge, even in ranking mode where the stars are hidden.
            var starCount = userData.score_name.Length;
            // ランキング
            if (isRanking)
            {
                for(int i = 0; i < Stars.Length;i++)
                {
                    this.Stars[i].gameObject.SetActive(false);
                }
            }        
            else
            {
                // Resets the first three stars to StarSprites[0] and then fills the first
                // starCount with StarSprites[1]. For example, starCount 2 shows two filled stars
                // and one empty one. Stars needs at least three entries and starCount must not
                // exceed Stars.Length, or indexing throws.
                for (int star = 0; star < 3; star++)
                {
                    Stars[star].sprite = StarSprites[0];
                }
                for (int star = 0; star < starCount; star++)
                {
                    Stars[star].sprite = StarSprites[1];
                }
            }

            SetClearOrNew(userData, starCount);
        }

        private void SetClearOrNew(DataUserQuest_Response userData, int starCount)
        {
            // まずは初期化
            this.New.enabled = false;
            this.Clear.enabled = false;

            // A New flag takes precedence: a new stage shows New even if it has stars, and Clear
            // appears only when is_new is zero and at least one star was earned.
            if (userData.is_new > 0)
            {
                this.New.enabled = true;
            }
            else if(starCount > 0)
            {
                this.Clear.enabled = true;
            }
        }

        private void SetStamina(DataQuest_Response_Quests stageData, bool isStaminaHalf)
        {
            int useStamina = stageData.use_stamina;
            Stamina.text = "スタミナ " + useStamina;
            if (isStaminaHalf)
            {
                // Half cost rounds up and is drawn in a highlight colour. For example, 5 becomes
                // 2.5 and then 3, 1 stays 1, and 0 stays 0.
                useStamina = Mathf.CeilToInt((float)useStamina / 2);
                Stamina.text = "スタミナ <color=\"#ffcc22\">"+ useStamina + "</color>";
            }
        }
    }
}
