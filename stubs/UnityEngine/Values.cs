// Stand-in for Unity's value types and small statics: Vector2, Vector3, Rect, Color, Mathf,
// Random (seedable), Time (advanced by Engine.Step) and Screen.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

		public override string ToString() { return "RGBA(" + r.ToString("0.000") + ", " + g.ToString("0.000") + ", " + b.ToString("0.000") + ", " + a.ToString("0.000") + ")"; }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static void InitState(int seed) { s_random = new System.Random(seed); }

		// Upper bound excluded (an empty range gives min).
		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }

		// Both bounds included.
		public static float Range(float min, float max) { return min + (float)(s_random.NextDouble() * (max - min)); }
	}

	public static class Time
	{
		internal static double s_time;
		internal static int s_frame;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			// Unlike Unity, deltaTime here is not capped at Time.maximumDeltaTime, so a long step
			// passes through whole, scaled by timeScale.
			deltaTime = dt * timeScale;
			s_time += deltaTime;
			s_frame++;
		}

		internal static void Reset()
		{
			s_time = 0;
			s_frame = 0;
			deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
		}
	}

	public static class Screen
	{
		// Settable on the stand-in so the host can try other screen shapes.
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
