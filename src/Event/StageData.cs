/*
 * Holds one stage row of a quest, its user record, and the half-stamina and ranking flags as a
 * ScriptableObject instance for a scroll list; Create sets all four properties together.
 */
using UnityEngine;

namespace Event
{
    public class StageData : InfiniteItemData
    {
        public DataQuest_Response_Quests Data { get; set; }
        public DataUserQuest_Response UserData { get; set; }
        public bool IsStaminaHalf { get; set; }
        public bool IsRanking { get; set; }

        public static StageData Create(
            DataQuest_Response_Quests data, DataUserQuest_Response userData, bool isStaminaHalf, bool isRanking)
        {
            var model = ScriptableObject.CreateInstance<StageData>();
            model.Data = data;
            model.UserData = userData;
            model.IsStaminaHalf = isStaminaHalf;
            model.IsRanking = isRanking;
            return model;
        }
    }
}
