/*
 * Holds an immutable pair that compares by value.
 */
using System.Collections.Generic;

/// <summary>
/// X と Y の組（値が同じなら等しい）
/// </summary>
public class ValuePair<T1, T2>
{
	public T1 X { get; private set; }
	public T2 Y { get; private set; }

	public ValuePair(T1 x, T2 y)
	{
		X = x;
		Y = y;
	}

	public override bool Equals(object obj)
	{
		var other = obj as ValuePair<T1, T2>;
		// A pair with other type arguments, or null, is not equal.
		return other != null && EqualityComparer<T1>.Default.Equals(X, other.X) && EqualityComparer<T2>.Default.Equals(Y, other.Y);
	}

	public override int GetHashCode()
	{
		// E.g. component hashes 2 and 5 give 2 * 31 + 5 = 67.
		return EqualityComparer<T1>.Default.GetHashCode(X) * 31 + EqualityComparer<T2>.Default.GetHashCode(Y);
	}
}
