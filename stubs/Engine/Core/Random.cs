// Stand-in for the game engine's Random (not the real engine): one seedable generator.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		// min inclusive, max exclusive; min when the range is empty.
		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)generator.NextDouble();
		}

		public static float value
		{
			get { return (float)generator.NextDouble(); }
		}
	}
}
