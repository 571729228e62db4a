/*
 * Holds a target battle count and the list of rewards tied to reaching it.
 */
using System.Collections.Generic;

public class DataGamestart_Response_Battles
{
    public int target_battle_count;
    public List<DataGamestart_Response_Battles_Reward> rewards;
}
