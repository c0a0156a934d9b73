// Unity stand-in: UnityEngine.Time (advanced by the frame loop, EngineLoop.FrameDelta a frame; real time here is the frames' unscaled time).
namespace UnityEngine
{
	public sealed class Time
	{
		internal static float s_Time, s_DeltaTime, s_UnscaledTime, s_UnscaledDeltaTime, s_LevelLoadTime, s_FixedTime;
		internal static int s_FrameCount;
		static float s_TimeScale = 1f;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledTime { get { return s_UnscaledTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
		public static float fixedTime { get { return s_FixedTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		/// <summary>
		/// This is the last frame's deltaTime in this stub, unlike Unity, which smooths it over
		/// recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return s_DeltaTime; } }
		public static int frameCount { get { return s_FrameCount; } }
		public static int renderedFrameCount { get { return s_FrameCount; } }
		public static int captureFramerate { get; set; }
		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			s_Time = s_DeltaTime = s_UnscaledTime = s_UnscaledDeltaTime = s_LevelLoadTime = s_FixedTime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 0.3333333f;
		}
	}
}
