// Stand-in for UnityEngine.Time: game time advanced by the frame loop in fixed steps (EngineHost.FixedStep).
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; internal set; } = EngineHost.FixedStep;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
		internal static float fixedTime;

		internal static void Advance()
		{
			// Every frame lasts exactly FixedStep here, and realtimeSinceStartup follows it; Unity
			// measures the real elapsed time.
			unscaledDeltaTime = EngineHost.FixedStep;
			deltaTime = EngineHost.FixedStep * timeScale;
			time += deltaTime;
			realtimeSinceStartup += unscaledDeltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}
}
