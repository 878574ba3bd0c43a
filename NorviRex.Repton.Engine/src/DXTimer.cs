using System.Diagnostics;

namespace DirectX
{
	/// <summary>
	/// Measures the time between passes of the game loop.
	/// </summary>
	public class DXTimer
	{
		static Stopwatch stopwatch = null;
		static double lastTime = 0;

		public static void Init()
		{
			stopwatch = new Stopwatch();
		}

		public static void Start()
		{
			stopwatch.Start();
			lastTime = 0;
		}

		/// <summary>
		/// Milliseconds since the previous call, or since Start for the first one.
		/// </summary>
		public static double GetElapsedMilliseconds()
		{
			double now = stopwatch.Elapsed.TotalMilliseconds;
			double elapsed = now - lastTime;
			lastTime = now;
			return elapsed;
		}
	}
}
