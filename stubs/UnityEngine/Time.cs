// Stand-in for Unity's Time: every frame is 1/30 s, scaled by timeScale, so runs repeat exactly.
// UnityEngine.Player advances it.
namespace UnityEngine
{
	public sealed class Time
	{
		internal const double FrameLength = 1.0 / 30.0;

		internal static double s_Time;
		internal static double s_RealTime;
		internal static double s_LevelTime;
		internal static int s_FrameCount;
		static float s_TimeScale = 1f;

		public static float deltaTime
		{
			get { return (float)(FrameLength * s_TimeScale); }
		}

		public static float time
		{
			get { return (float)s_Time; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		/// <summary>
		/// Grows by a fixed 1/30 s per frame, whatever timeScale is, not by the wall clock as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup
		{
			get { return (float)s_RealTime; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)s_LevelTime; }
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_RealTime = 0;
			s_LevelTime = 0;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}

		internal static void Advance()
		{
			s_FrameCount++;
			s_Time += FrameLength * s_TimeScale;
			s_LevelTime += FrameLength * s_TimeScale;
			s_RealTime += FrameLength;
		}
	}
}
