// Stand-in for UnityEngine's Time: the clock that Engine.Step advances (scaled game time, unscaled real time, frame count).
namespace UnityEngine {
	public static class Time {
		internal static double timeD;
		internal static double realtime;
		internal static double levelTime;
		internal static bool inFixedStep;
		static float frameDeltaTime;

		public static float time { get { return (float)timeD; } }
		public static float realtimeSinceStartup { get { return (float)realtime; } }
		public static float timeSinceLevelLoad { get { return (float)levelTime; } }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; }
		public static float fixedDeltaTime { get; internal set; }

		// Inside FixedUpdate this is the fixed step, as in Unity.
		public static float deltaTime {
			get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; }
			internal set { frameDeltaTime = value; }
		}

		static Time() {
			ResetClock();
		}

		// frameCount keeps counting, so per-frame caches in static game code never see an old frame number again.
		internal static void ResetClock() {
			timeD = 0;
			realtime = 0;
			levelTime = 0;
			inFixedStep = false;
			frameDeltaTime = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
