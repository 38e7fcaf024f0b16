using System;
using System.Diagnostics;

/// <summary>
/// Times from its creation to Dispose and adds the time to BasicProfiler under its name; a second
/// Dispose adds nothing.
/// </summary>
public class BasicProfilerTimer : IDisposable
{
	private string name;
	private bool log;
	private Stopwatch stopwatch;

	public BasicProfilerTimer(string name) : this(name, false)
	{
	}

	/// <summary>
	/// With log the time is also written to the log when the timer ends.
	/// </summary>
	public BasicProfilerTimer(string name, bool log)
	{
		this.name = name;
		this.log = log;
		stopwatch = Stopwatch.StartNew();
	}

	public void Dispose()
	{
		if (stopwatch == null)
		{
			return;
		}

		stopwatch.Stop();
		BasicProfiler.Add(name, stopwatch.Elapsed.TotalMilliseconds, log);
		stopwatch = null;
	}
}
