namespace DradaVel
{
	/// <summary>
	/// Times a named step of the game (such as "/loading/awake") into BasicProfiler; the step ends
	/// when the returned timer is disposed.
	/// </summary>
	public static class PerformanceMonitor
	{
		public static BasicProfilerTimer TimeThis(string name)
		{
			return new BasicProfilerTimer(name);
		}
	}
}
