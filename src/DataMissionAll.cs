/*
 * Reply type for MISSION_REWARD_ALL, reading only the fields DataCommon declares.
 */
using UnityEngine;

public class DataMissionAll : DataCommon {
}
