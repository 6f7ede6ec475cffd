// Stand-in for UnityEngine.Time, advanced by Engine.Step: every frame is 0.02 s of unscaled time.
namespace UnityEngine
{
	public static class Time
	{
		internal static double _time;
		internal static bool _inFixedStep;
		private static double _sinceLevelLoad;
		private static double _unscaledTime;
		private static float _deltaTime;
		private static float _timeScale = 1f;

		/// <summary>Inside FixedUpdate and the physics step, the fixed step, as Unity.</summary>
		public static float deltaTime { get { return _inFixedStep ? fixedDeltaTime : _deltaTime; } }

		/// <summary>
		/// Read-only here and always equal to the frame length, unlike Unity, where fixedDeltaTime
		/// can be set and does not follow the frame rate.
		/// </summary>
		public static float fixedDeltaTime { get { return Engine.FrameTime; } }

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value; }
		}

		public static float time { get { return (float)_time; } }

		public static float timeSinceLevelLoad { get { return (float)_sinceLevelLoad; } }

		public static float unscaledTime { get { return (float)_unscaledTime; } }

		internal static void Advance(float frame)
		{
			_unscaledTime += frame;
			_deltaTime = frame * _timeScale;
			_time += _deltaTime;
			_sinceLevelLoad += _deltaTime;
		}

		internal static void LevelLoaded()
		{
			_sinceLevelLoad = 0;
		}

		internal static void Reset()
		{
			_time = _sinceLevelLoad = _unscaledTime = 0;
			_deltaTime = 0f;
			_timeScale = 1f;
			_inFixedStep = false;
		}
	}
}
