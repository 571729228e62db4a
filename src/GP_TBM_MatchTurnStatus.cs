/// <summary>
/// Turn-based turn statuses, numbered zero through three from invited to complete.
/// </summary>
public enum GP_TBM_MatchTurnStatus {
    MATCH_TURN_STATUS_INVITED = 0,
    MATCH_TURN_STATUS_MY_TURN = 1,
    MATCH_TURN_STATUS_THEIR_TURN = 2,
    MATCH_TURN_STATUS_COMPLETE = 3
}
