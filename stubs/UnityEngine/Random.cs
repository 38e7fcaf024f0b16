// Stand-in for Unity's Random: pseudo-random numbers from one seedable generator, so a run
// repeats exactly. The generator starts from seed 0; setting seed starts it again.
namespace UnityEngine
{
	public sealed class Random
	{
		private static int s_Seed;
		private static System.Random s_Generator = new System.Random(0);

		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_Generator = new System.Random(value);
			}
		}

		// 0 to 1, both ends included, as Unity's.
		public static float value
		{
			get { return (float)(s_Generator.Next(0, 16777217) / 16777216.0); }
		}

		// min to max, both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min included, max excluded; min when the two are equal.
		public static int Range(int min, int max)
		{
			if (max > min)
			{
				return min + s_Generator.Next(max - min);
			}
			if (max < min)
			{
				return max + 1 + s_Generator.Next(min - max);
			}
			return min;
		}
	}
}
