/*
 * Shuffles a list in place by swapping each element from the back with a random earlier-or-same
 * position.
 */
using System.Collections.Generic;

/// <summary>
/// リストの並びをランダムに入れ替える
/// </summary>
public static class ShuffleList<T>
{
	public static void Shuffle(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			// The integer overload of Range excludes its maximum, so j can be i itself.
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}
}
