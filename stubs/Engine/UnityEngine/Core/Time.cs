// Stand-in for UnityEngine.Time: a fixed frame step (EngineLoop.Step advances one frame), scaled and
// unscaled time, timeScale and frameCount.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Seconds of unscaled time one EngineLoop.Step plays (1/30 s unless changed).</summary>
		public static float frameStep = 1f / 30f;

		static float s_TimeScale = 1f;
		static float s_Time, s_UnscaledTime, s_DeltaTime, s_UnscaledDeltaTime;
		static int s_FrameCount;
		internal static bool s_InFixedStep;
		internal static float s_FixedTime;

		internal static void Advance()
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = frameStep;
			s_DeltaTime = frameStep * s_TimeScale;
			s_UnscaledTime += s_UnscaledDeltaTime;
			s_Time += s_DeltaTime;
		}

		internal static void Reset()
		{
			s_TimeScale = 1f;
			s_Time = s_UnscaledTime = s_DeltaTime = s_UnscaledDeltaTime = s_FixedTime = 0f;
			s_FrameCount = 0;
		}


		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; } }
		public static float unscaledTime { get { return s_UnscaledTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		/// <summary>
		/// Here realtimeSinceStartup is the unscaled time built from fixed frame steps, not
		/// wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get { return s_FrameCount; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}
	}
}
