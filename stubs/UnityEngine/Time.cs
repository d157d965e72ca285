// Part of the engine stand-in: Time, advanced by a fixed step each frame (deterministic).
namespace UnityEngine
{
	public static partial class Time
	{
		public const float Step = 1f / 30f;
		internal static double s_time;
		internal static double s_unscaledTime;
		internal static double s_realtime;
		internal static int s_frameCount;
		private static float s_timeScale = 1f;

		public static float time { get { return (float)s_time; } }
		public static float unscaledTime { get { return (float)s_unscaledTime; } }
		/// <summary>
		/// Counts fixed steps, not real elapsed time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }
		public static float timeSinceLevelLoad { get { return (float)s_time; } }
		public static float deltaTime { get { return Step * s_timeScale; } }
		public static float unscaledDeltaTime { get { return Step; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		/// <summary>
		/// The setter ignores the value, unlike Unity's, which changes the physics step.
		/// </summary>
		public static float fixedDeltaTime { get { return Step; } set { } }
		public static int frameCount { get { return s_frameCount; } }

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance()
		{
			s_time += Step * s_timeScale;
			s_unscaledTime += Step;
			s_realtime += Step;
		}

		internal static void Reset()
		{
			s_time = 0;
			s_unscaledTime = 0;
			s_realtime = 0;
			s_frameCount = 0;
			s_timeScale = 1f;
		}
	}
}
