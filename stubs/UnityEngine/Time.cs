// Stand-in for UnityEngine's Time and Random (Unity 4 engine API): a fixed real step per frame, scaled by timeScale; a seeded random.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;       // scaled seconds since start
		internal static double s_LevelTime;  // scaled seconds since the level loaded
		internal static double s_RealTime;   // real seconds since start
		internal static float s_DeltaTime;

		public static float time { get { return (float)s_Time; } }
		public static float timeSinceLevelLoad { get { return (float)s_LevelTime; } }
		public static float deltaTime { get { return EngineLoop.s_InFixedUpdate ? fixedDeltaTime : s_DeltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)s_RealTime; } }

		internal static void Advance(float realStep)
		{
			s_RealTime += realStep;
			s_DeltaTime = realStep * timeScale;
			s_Time += s_DeltaTime;
			s_LevelTime += s_DeltaTime;
		}

		internal static void Reset()
		{
			s_Time = s_LevelTime = s_RealTime = 0;
			s_DeltaTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}

	public static class Random
	{
		private const int Seed = 12345;
		private static System.Random s_Random = new System.Random(Seed);

		// From min up to max, max left out.
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_Random.Next(min, max);
		}

		internal static void Reset()
		{
			s_Random = new System.Random(Seed);
		}
	}
}
