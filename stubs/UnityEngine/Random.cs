// Stand-in for UnityEngine.Random: Range for floats (max included) and ints (max excluded); a setting may seed it.
using System;

namespace UnityEngine
{
	public static class Random
	{
		internal static System.Random source = new System.Random();

		public static float Range(float min, float max)
		{
			return min + (float)source.NextDouble() * (max - min);
		}

		public static int Range(int min, int max)
		{
			return max <= min ? min : source.Next(min, max);
		}

		public static float value { get { return (float)source.NextDouble(); } }

		public static int seed
		{
			set { source = new System.Random(value); }
		}
	}
}
