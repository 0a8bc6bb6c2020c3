// Stand-in for the Unity engine (UnityEngine): random numbers.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();

		internal static void Seed(int seed) { generator = new System.Random(seed); }

		// 0..1, both ends included
		public static float value { get { return (float)(generator.Next(0, (1 << 24) + 1) / (double)(1 << 24)); } }

		// min..max, both ends included
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min..max-1; min when the range is empty
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

		public static int RandomRange(int min, int max) { return Range(min, max); }
	}
}
