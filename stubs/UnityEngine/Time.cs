// Stand-in for the Unity engine: the clock. Game time advances with each frame that Engine.RunFrame runs;
// realtimeSinceStartup is the real clock.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		private static Stopwatch sClock = Stopwatch.StartNew();
		private static float sTimeScale = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
				internal static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return sTimeScale; }
			set { sTimeScale = value < 0f ? 0f : value; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)sClock.Elapsed.TotalSeconds; }
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * sTimeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			sClock.Restart();
			sTimeScale = 1f;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			time = 0f;
			frameCount = 0;
		}
	}
}
