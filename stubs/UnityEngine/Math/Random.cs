// Unity stand-in: UnityEngine.Random (its own seeded generator).
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		static int s_Seed = Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);
		static readonly object s_Lock = new object();

		public static int seed
		{
			get { return s_Seed; }
			set { InitState(value); }
		}
		public static void InitState(int seed)
		{
			// The same seed gives a different sequence here than in Unity, because this stub draws
			// from System.Random rather than Unity's own generator.
			lock (s_Lock) { s_Seed = seed; s_Rng = new System.Random(seed); }
		}

		static double Next() { lock (s_Lock) return s_Rng.NextDouble(); }

		public static float value { get { return (float)Next(); } }

		// min and max included
		public static float Range(float min, float max) { return min + (max - min) * (float)Next(); }

		// min included, max excluded
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return min + (int)Math.Floor(Next() * ((long)max - min));
			return min - (int)Math.Floor(Next() * ((long)min - max));
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = Next() * Math.PI * 2.0, r = Math.Sqrt(Next());
				return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
			}
		}
		public static Vector3 onUnitSphere
		{
			get
			{
				double z = Next() * 2.0 - 1.0, a = Next() * Math.PI * 2.0, r = Math.Sqrt(1.0 - z * z);
				return new Vector3((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r), (float)z);
			}
		}
		public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(Next(), 1.0 / 3.0); } }
		public static Quaternion rotation
		{
			get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
		}
	}
}
