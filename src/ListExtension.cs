/*
 * Splits a list lazily into consecutive groups using Skip and Take.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// リストの拡張メソッド
/// </summary>
public static class ListExtension
{
	/// <summary>
	/// count 個のほぼ同じ長さに分ける（余りは前から一つずつ）
	/// </summary>
	public static IEnumerable<IEnumerable<T>> Divide<T>(this List<T> list, int count)
	{
		int start = 0;
		for (int i = 0; i < count; i++)
		{
			// For example, 10 items into 3 groups gives sizes 4, 3 and 3. A count of 0 or less
			// yields no groups.
			int size = list.Count / count + (i < list.Count % count ? 1 : 0);
			yield return list.Skip(start).Take(size);
			start += size;
		}
	}
}
