/*
 * Builds the chapter list for the event screen and relays taps on it. Create filters the quest
 * master by event type with the highest id first, then keeps quests that have already started and
 * also have user records. It hands that list to the scroll controller, or on a ranking screen with
 * nothing left it shows a tallying notice instead. Taps from the scroll controller reach
 * onItemClick through OnClick, which Awake subscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Globalization;

using UnityEngine;
using UnityEngine.Events;


namespace Event
{
    public class ChapterList : MonoBehaviour
    {
        [Serializable]
        public class OnItemClick : UnityEvent<DataQuest_Response, Dictionary<string, DataUserQuest_Response>, bool>
        { }
        public OnItemClick onItemClick = new OnItemClick();

        [SerializeField]
        Transform DialogParent;
        [SerializeField]
        ChapterScrollController ChapterCtrl;
        [SerializeField]
        EventParam Param;

        /// <summary>
        /// Accepted start_at_text patterns: MM and dd need two digits while M and d take one or
        /// two, and both HH and hh are tried for the hour; text matching none of them drops the
        /// quest.
        /// </summary>
        private string[] DateFormats = new string[] {
            "yyyy/MM/dd HH:mm", "yyyy/MM/dd hh:mm", "yyyy/M/d HH:mm", "yyyy/M/d hh:mm"
        };

        List<ChapterData> DataList = new List<ChapterData>();
        /// <summary>
        /// Reflects the list built by the latest Create call and is false before any call.
        /// </summary>
        public bool HasChapter { get { return DataList.Count > 0; } }

        void Awake()
        {
            ChapterCtrl.click.AddListener(OnClick);
        }

        #region Event

        public IEnumerator Create(bool isRanking)
        {
            DataList = ConvertCapter(GetList());

            yield return null;

            if (HasChapter)
            {
                // The controller gets the list only after one frame and the following end-of-frame
                // point have passed.
                yield return new WaitForEndOfFrame();
                ChapterCtrl.UpdateDataList(DataList);
                ChapterCtrl.Init();
            }
            else if (isRanking)
            {
                // On an empty ranking list, darken and blur behind an OK notice, and undo both
                // when the notice is closed.
                var bg = DialogParent.FindChild("PanelBackBlack").gameObject;
                bg.SetActive(true);

                ComUtil.SetBlur(true);

                var msg = "ランキング結果集計中です\n\n報酬と順位は\n順次プレゼントにてお知らせします";
                OkDialog.ShowDialog(DialogParent, msg, () => {
                    bg.SetActive(false);

                    ComUtil.SetBlur(false);
                });
            }
        }

        /// <summary>
        /// A quest is kept when its start text parses, that time is before the local clock, and
        /// some dictionary in the user-quest response has its id string as a key; the first such
        /// dictionary supplies the records. With a null or empty response, every quest is dropped.
        /// </summary>
        List<ChapterData> ConvertCapter(List<DataQuest_Response> dataList)
        {
            var chapters = new List<ChapterData>();
            var now = System.DateTime.Now;
            dataList.ForEach(data =>
            {
                DateTime result;
                bool isSucceed = DateTime.TryParseExact(data.start_at_text, DateFormats, null, DateTimeStyles.None, out result);
                if (isSucceed && result < now)
                {
                    if (DataManager.mDataUserQuest.response != null && DataManager.mDataUserQuest.response.Count > 0)
                    {
                        var userQ = DataManager.mDataUserQuest.response.Where(uq => uq.ContainsKey(data.id.ToString()));
                        if (userQ != null && userQ.Count() > 0)
                        {
                            var uQuest = userQ.First()[data.id.ToString()];
                            var chapter = ChapterData.Create(data, uQuest);
                            chapters.Add(chapter);
                        }
                    }
                }
            });

            return chapters;
        }

        /// <summary>
        /// SPECIAL keeps group types strictly between Normal and RankingHard, excluding both
        /// bounds; any type other than NORMAL and SPECIAL keeps only RankingHard.
        /// </summary>
        List<DataQuest_Response> GetList()
        {
            List<DataQuest_Response> dataList = DataManager.mDataQuest.response;
            if (Param.etype == EventParam.EventType.NORMAL)
            {
                dataList = dataList.Where(data => { return data.quest_group_type == (int)QuestType.Normal; }).ToList();
            }
            else if (Param.etype == EventParam.EventType.SPECIAL)
            {
                dataList = dataList.Where(data => {
                    return data.quest_group_type < (int)QuestType.RankingHard && data.quest_group_type > (int)QuestType.Normal;
                }).ToList();
            }
            else
            {
                dataList = dataList.Where(data =>
                {
                    return data.quest_group_type == (int)QuestType.RankingHard;
                }).ToList();
            }

            dataList = dataList.OrderByDescending(data => data.id).ToList();

            return dataList;
        }

        void OnClick(DataQuest_Response chapter, Dictionary<string, DataUserQuest_Response> userQuest, bool isStaminaHalf)
        {
            onItemClick.Invoke(chapter, userQuest, isStaminaHalf);
        }

        #endregion
    }
}
