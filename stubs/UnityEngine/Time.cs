// Stand-in for Unity's Time (engine stand-in): game and real time as the host's frames advance
// them (each frame is 1/30 s of real time).
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameRealTime = 1f / 30f;

		internal static float gameTime;
		internal static float realTime;
		internal static float levelLoadTime;
		internal static bool inFixedStep;
		internal static int frames;

		private static float scale = 1f;
		private static float fixedStep = 0.02f;

		/// <summary>Game time of the frame: 1/30 s of real time times timeScale; inside FixedUpdate the fixed step.</summary>
		public static float deltaTime { get { return inFixedStep ? fixedStep : FrameRealTime * scale; } }

		/// <summary>The fixed step, in game time.</summary>
		public static float fixedDeltaTime
		{
			get { return fixedStep; }
			set { fixedStep = value > 0f ? value : fixedStep; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		public static float realtimeSinceStartup { get { return realTime; } }

		public static float timeSinceLevelLoad { get { return gameTime - levelLoadTime; } }

		public static int frameCount { get { return frames; } }

		internal static void Reset()
		{
			gameTime = 0f;
			realTime = 0f;
			levelLoadTime = 0f;
			inFixedStep = false;
			frames = 0;
			scale = 1f;
			fixedStep = 0.02f;
		}
	}
}
