using UnityEngine;

public class DataGamestart_Response_Battles_Reward {
    /// <summary>
    /// Three ints on one line, each still a separate public field.
    /// </summary>
    public int type, count, change_id;
}
