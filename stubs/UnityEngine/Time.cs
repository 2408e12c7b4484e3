// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
using System.Diagnostics;

namespace UnityEngine
{
	// Game time advances only through EngineHost.Frame(dt); realtimeSinceStartup is the wall clock,
	// kept at least as far on as the unscaled frame time.
	public static class Time
	{
		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static int s_FrameCount;
		static float s_Unscaled;
		static double s_RealOffset;
		static Stopwatch s_Clock = Stopwatch.StartNew();
		static float s_TimeScale = 1f;
		const float MaximumDeltaTime = 1f / 3f;	// Unity's default Time.maximumDeltaTime: a stalled frame moves game time on by a third of a second at most

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get { return s_FrameCount; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }

		public static float realtimeSinceStartup
		{
			get { return (float)(s_Clock.Elapsed.TotalSeconds + s_RealOffset); }
		}

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			s_DeltaTime = System.Math.Min(dt, MaximumDeltaTime) * s_TimeScale;
			s_Time += s_DeltaTime;
			s_Unscaled += dt;
			s_FrameCount++;
			double real = s_Clock.Elapsed.TotalSeconds + s_RealOffset;
			if (s_Unscaled > real) s_RealOffset += s_Unscaled - real;
		}

		/// <summary>
		/// Not in Unity: puts every clock and setting back to its startup value, restarting the
		/// wall clock too.
		/// </summary>
		internal static void Reset()
		{
			s_Time = 0f;
			s_DeltaTime = 0f;
			s_FrameCount = 0;
			s_Unscaled = 0f;
			s_RealOffset = 0;
			s_Clock = Stopwatch.StartNew();
			s_TimeScale = 1f;
			fixedDeltaTime = 0.02f;
			unscaledDeltaTime = 0f;
		}
	}
}
