using System.Collections.Generic;

/// <summary>
/// Sends the game's events, each with its parameters, to the analytics service.
/// </summary>
public abstract class AnalyticsBase
{
	protected void LogEvent(string name, Dictionary<string, object> parameters)
	{
		Servers.AnalyticsService.Send(name, parameters);
	}
}
