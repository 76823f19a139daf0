// Stand-in for NGUI: BetterList<T> (only the members the game calls).
using System;

public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add(T item)
	{
		if (size == buffer.Length) Array.Resize(ref buffer, Math.Max(32, size << 1));
		buffer[size++] = item;
	}
}
