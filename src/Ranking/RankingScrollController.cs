/*
 * Ties the infinite scroll controller to ranking rows.
 */
using UnityEngine;

namespace Ranking
{
	[RequireComponent(typeof(ScrollRectInfiniteSupport))]
	public class RankingScrollController : InfiniteScrollController<RankingItemData>
	{
	}
}
