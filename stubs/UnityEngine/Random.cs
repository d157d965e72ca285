// Part of the engine stand-in: Random, deterministic (a seeded System.Random).
namespace UnityEngine
{
	public static partial class Random
	{
		private const int DefaultSeed = 0;
		private static int s_seed = DefaultSeed;
		private static System.Random s_random = new System.Random(DefaultSeed);

		public static int seed
		{
			get { return s_seed; }
			set { InitState(value); }
		}

		public static void InitState(int seed)
		{
			s_seed = seed;
			s_random = new System.Random(seed);
		}

		internal static void ResetState() { InitState(DefaultSeed); }

		// 0..1, both ends included.
		public static float value
		{
			get { return (float)(s_random.Next() / (double)(int.MaxValue - 1)); }
		}

		// min and max included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min included, max excluded.
		public static int Range(int min, int max)
		{
			if (max > min) return s_random.Next(min, max);
			if (max < min) return s_random.Next(max + 1, min + 1);
			return min;
		}
	}
}
