// Plain stand-in for UnityEngine.Random (Unity engine stand-in): a seedable random source over System.Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static int _seed = Environment.TickCount;
		private static System.Random _random = new System.Random(_seed);

		public static int seed
		{
			get { return _seed; }
			set
			{
				_seed = value;
				_random = new System.Random(value);
			}
		}

		// In [0, 1], both ends included.
		public static float value { get { return _random.Next(0, 16777217) / 16777216f; } }

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// max is excluded; an empty range gives min.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return _random.Next(min, max);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f)
						return p;
				}
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f)
						return p;
				}
			}
		}
	}
}
