using UnityEngine;

public class DataGamestart_Response_Battles_Reward {
    /// <summary>
    /// Three ints on one line, each still a separate public field.
    /// </summary>
    public int type, count, change_id;

    /// <summary>報酬種別. ORB はハッパー、GUILD_ORB はポイント (2 はジェム、3 はへんしん).</summary>
    public enum RewardType
    {
        ORB = 1,
        GUILD_ORB = 4,
    }
}
