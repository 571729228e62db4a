/// <summary>
/// Turn-based match list orderings, where most recent is zero and social is one.
/// </summary>
public  enum  GP_TBM_MatchesSortOrder {
    SORT_ORDER_MOST_RECENT_FIRST = 0,
    SORT_ORDER_SOCIAL_AGGREGATION = 1,
}
