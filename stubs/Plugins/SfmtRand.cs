// Stand-in for the SFMT (SIMD-oriented Fast Mersenne Twister) random number library: hands on to
// System.Random. Create() gives one shared generator, since callers make one per block in a frame.
public sealed class SfmtRand
{
	static SfmtRand shared;
	readonly System.Random random;

	SfmtRand(int seed) { random = new System.Random(seed); }

	public static SfmtRand Create() { return shared ?? (shared = new SfmtRand(System.Environment.TickCount)); }

	/// <summary>Makes the following draws repeatable (tests).</summary>
	public static void Seed(int seed) { shared = new SfmtRand(seed); }

	/// <summary>0 to max-1; 0 when max is 0.</summary>
	public int NextInt(int max) { return random.Next(max); }
}
