/*
 * Builds the stage list for one chapter and turns a stage tap into a follow-up choice. Create is a
 * coroutine: it waits for the end of the frame, pairs each quest with its user progress, feeds the
 * result to StageScrollController and then runs the caller's callback. A tap on a row arrives
 * through the controller's click event and opens FavoriteDialog over a blurred background. A
 * non-null answer from that dialog is forwarded with the quest through onItemClick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Event
{
    public class StageList : MonoBehaviour
    {
        [Serializable]
        public class OnItemClick : UnityEvent<DataQuest_Response_Quests,int>
        {
        }
        /// <summary>
        /// Carries the tapped quest together with the integer chosen in FavoriteDialog.
        /// </summary>
        public OnItemClick onItemClick = new OnItemClick();

        [SerializeField]
        private Transform DialogParent;
        [SerializeField]
        private StageScrollController StageCtrl;
        
        private void Awake()
        {
            StageCtrl.click.AddListener(OnClick);
        }

        public IEnumerator Create(DataQuest_Response chapter, Dictionary<string, DataUserQuest_Response> userData, bool isStaminaHalf, bool isRanking, Action callback)
        {
            // Waits one frame end before building, so callers have to start this with
            // StartCoroutine.
            yield return new WaitForEndOfFrame();

            List<StageData> list = new List<StageData>();

            // Newest ids come first. A quest without an entry in userData under its id as a string
            // is left out. For example, ids 1, 2 and 3 with user keys "1" and "3" give the list
            // [3, 1].
            var dataList = chapter.quests.OrderByDescending(data => data.id).ToList();
            dataList.ForEach(stage =>
            {
                if (userData.ContainsKey(stage.id.ToString()))
                {
                    list.Add(StageData.Create(stage, userData[stage.id.ToString()], isStaminaHalf,isRanking));
                }
            });

            // The data list is replaced before Init, so Init lays out rows for the new data.
            StageCtrl.UpdateDataList(list);
            StageCtrl.Init();

            callback();
        }

        private void OnClick(DataQuest_Response_Quests data)
        {
            SoundManager.PlaySE(SE.UI_TAP);
            ComUtil.SetBlur(true);
            // Blur is switched off in every case, but the choice is forwarded only when the dialog
            // returns a non-null value, for example when it is not closed without a pick.
            FavoriteDialog.ShowDialog(DialogParent,(i)=> {
                if(i != null)
                {
                    onItemClick.Invoke(data, (int)i);
                }
                ComUtil.SetBlur(false);
                
            });
        }
    }
}
