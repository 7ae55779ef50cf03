// Stand-in for UnityEngine.Random: one seeded generator; int ranges exclude the maximum, float ranges include it.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// A float in [0, 1], both ends included.
		public static float value { get { return rng.Next(0x1000001) / (float)0x1000000; } }

		public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }

		public static int Range(int minInclusive, int maxExclusive)
		{
			return minInclusive < maxExclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;
		}

		// A point inside the circle of radius 1, evenly spread.
		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = (float)(rng.NextDouble() * 2 * System.Math.PI), radius = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
			}
		}
	}
}
