using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sums the times BasicProfilerTimer measures, per name.
/// </summary>
public class BasicProfiler
{
	private static Dictionary<string, double> totalMilliseconds = new Dictionary<string, double>();
	private static Dictionary<string, int> counts = new Dictionary<string, int>();

	/// <summary>
	/// Adds one measured time to the name's total; with log the time and the total are written to
	/// the log as well.
	/// </summary>
	public static void Add(string name, double milliseconds, bool log)
	{
		double total;
		totalMilliseconds.TryGetValue(name, out total);
		int count;
		counts.TryGetValue(name, out count);

		total += milliseconds;
		count++;
		totalMilliseconds[name] = total;
		counts[name] = count;

		if (log)
		{
			Debug.Log(string.Format("{0}: {1:0.0} ms ({2} times, {3:0.0} ms in all)", name, milliseconds, count, total));
		}
	}
}
