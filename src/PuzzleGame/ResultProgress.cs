/*
 * Orders the phases of the result screen and keeps the state they share. Init snapshots the user
 * data before the finish request is sent. SetUp gives the shared PuzzleResultProgressionData to
 * the rank-up, experience and level-up phases, in that order, and to the reward dialog. Next and
 * HasNext then walk that queue, skipping phases that report nothing to show.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace PuzzleGame
{
    public class ResultProgress : MonoBehaviour
    {
        [SerializeField] PuzzleResultProgressionData Data;
        [SerializeField] ResultRankUp RankingUp;
        [SerializeField] ResultExpUp ExpUp;
        [SerializeField] ResultLvUp LvUp;
        [SerializeField] ResultReward Reward;

        List<IResultAction> ActList;
        Queue<IResultAction> ActQueue;

        void Awake()
        {
            ActList = new List<IResultAction>
            {
                RankingUp,
                ExpUp,
                LvUp
            };

            // All three phases start hidden, and Next turns each one on only when it is reached.
            ActList.ForEach(act => act.SetActive(false));
        }

        public void Init()
        {
            Data.OldUser = new OldUserData();
            Data.OldUser.User = DataManager.mDataUser.response;
            Data.OldUser.UserChangeList = DataManager.mDataUserChange.response;
            Data.OldUser.OldStamina = DataManager.mDataCore.stamina_max;
        }

        public void SetUp()
        {
            ActList.ForEach(result => result.SetUp(Data));
            ActQueue = new Queue<IResultAction>(ActList);
            // ActList is dropped after the queue is built, so SetUp can be called only once. A
            // second call would throw on the null list.
            ActList = null;
            Reward.SetUp(Data);
        }

        public bool HasNext()
        {
            // True if any queued phase still has something to show, so phases with nothing to show
            // do not count.
            var nextAct = ActQueue.Where(act => !act.IsNone()).ToList();
            return nextAct.Count > 0;
        }

        public IResultAction Next()
        {
            // Phases with nothing to show are dequeued and dropped for good. Returns null when
            // none is left.
            while (ActQueue.Count > 0)
            {
                var next = ActQueue.Dequeue();
                if (!next.IsNone())
                {
                    next.SetActive(true);
                    return next;
                }
            }
            return null;
        }

        public IResultAction GetRewardDialog()
        {
            return Reward;
        }
    }

}
