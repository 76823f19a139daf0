using System;

/// <summary>
/// Seeded generator with java.util.Random's 48-bit linear congruence, so a seed gives the same sequence
/// on every side that uses it. getIndex counts the values drawn since the last seeding.
/// </summary>
public class RandomLop
{
	private const long multiplier = 0x5DEECE66DL;
	private const long mask = (1L << 48) - 1;
	private long seed;
	private int index;

	public RandomLop() : this(DateTime.UtcNow.Ticks)
	{
	}

	public RandomLop(long seed)
	{
		setSeed(seed);
	}

	public void setSeed(long seed)
	{
		this.seed = (seed ^ multiplier) & mask;
		index = 0;
	}

	public int getIndex()
	{
		return index;
	}

	private int next(int bits)
	{
		seed = (seed * multiplier + 0xBL) & mask;
		index++;
		return (int)((ulong)seed >> (48 - bits));
	}

	public int nextInt()
	{
		return next(32);
	}

	/// <summary>
	/// Uniform in [0, n); n must be positive.
	/// </summary>
	public int nextInt(int n)
	{
		if (n <= 0)
			throw new ArgumentException("n must be positive");
		if ((n & -n) == n)
			return (int)((n * (long)next(31)) >> 31);
		int bits, val;
		do
		{
			bits = next(31);
			val = bits % n;
		}
		while (bits - val + (n - 1) < 0);
		return val;
	}

	/// <summary>
	/// True with a chance of a in b.
	/// </summary>
	public bool hit(int a, int b)
	{
		return nextInt(b) < a;
	}

	/// <summary>
	/// A count between a and b, both included.
	/// </summary>
	public int getCount(int a, int b)
	{
		if (b < a)
		{
			int t = a;
			a = b;
			b = t;
		}
		return a + nextInt(b - a + 1);
	}
}
