/*
 * Wraps one quest chapter and the user's quest records in a ScriptableObject instance, so the
 * chapter scroll list can hold it as an item built through Create.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Event
{
    public class ChapterData : InfiniteItemData
    {
        public DataQuest_Response Data { get; set; }
        public Dictionary<string, DataUserQuest_Response> UserData { get; set; }

        public static ChapterData Create(DataQuest_Response data, Dictionary<string, DataUserQuest_Response> userData)
        {
            var model = ScriptableObject.CreateInstance<ChapterData>();
            model.Data = data;
            model.UserData = userData;
            return model;
        }
    }
}
