// Stand-in for ExtRandom<T>, a small outside random helper, drawing on UnityEngine.Random.
using UnityEngine;

public class ExtRandom<T>
{
	// True with probability factor/space.
	public static bool Chance(int factor, int space)
	{
		return Random.Range(0, space) < factor;
	}

	// A shuffled copy.
	public static T[] Shuffle(T[] a)
	{
		T[] r = (T[])a.Clone();
		for (int i = r.Length - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			T t = r[i];
			r[i] = r[j];
			r[j] = t;
		}
		return r;
	}

	public static T Choice(T[] a)
	{
		return a[Random.Range(0, a.Length)];
	}
}
