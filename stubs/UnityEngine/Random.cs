// Stand-in for the Unity engine's Random: one seedable generator behind Range (int: max exclusive; float: both
// ends inclusive); InitState or seed restarts the sequence.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		public static int seed
		{
			set { InitState(value); }
		}

		// max below min gives a value in (max, min], as Unity does, rather than throwing.
		public static int Range(int min, int max)
		{
			if (min == max) {
				return min;
			}
			return min < max ? generator.Next(min, max) : min - generator.Next(min - max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(generator.Next(int.MaxValue) / (double)(int.MaxValue - 1));
		}
	}
}
