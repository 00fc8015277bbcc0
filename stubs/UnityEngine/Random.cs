// Stand-in for the Unity engine: the random number generator.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random sRandom = new System.Random();
		private static int sSeed = 0;

		public static int seed
		{
			get { return sSeed; }
			set
			{
				sSeed = value;
				sRandom = new System.Random(value);
			}
		}

		/// Between min and max, both included.
		public static float Range(float min, float max)
		{
			return min + (float)sRandom.NextDouble() * (max - min);
		}

		/// From min included to max excluded; min when they are equal.
		public static int Range(int min, int max)
		{
			return max <= min ? min : sRandom.Next(min, max);
		}
	}
}
