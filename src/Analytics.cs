/*
 * Builds each game event as a new dictionary of named parameters and hands it to
 * AnalyticsBase.LogEvent under a fixed event name; no state is kept between calls, so the methods
 * can run in any order.
 */
using System.Collections.Generic;

/// <summary>
/// The game's analytics events: what the player buys and levels up.
/// </summary>
public class Analytics : AnalyticsBase
{
	public void LogBoardPurchased(string name, string boardType, string boardClass)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["name"] = name;
		parameters["type"] = boardType;
		parameters["class"] = boardClass;
		LogEvent("boardPurchased", parameters);
	}

	public void LogBoardUpgrade(string name, string boardType, string boardClass, int level)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["name"] = name;
		parameters["type"] = boardType;
		parameters["class"] = boardClass;
		// The level goes in as a boxed int, unlike the string parameters.
		parameters["level"] = level;
		LogEvent("boardUpgrade", parameters);
	}

	public void LogCharacterPurchased(string name)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["name"] = name;
		LogEvent("characterPurchased", parameters);
	}

	/// <summary>
	/// Same single name parameter as characterPurchased; only the event name tells a token unlock
	/// from a purchase.
	/// </summary>
	public void LogCharacterUnlockedUsingTokens(string name)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["name"] = name;
		LogEvent("characterUnlockedUsingTokens", parameters);
	}

	public void LogSpinWheelPurchased(string category)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["category"] = category;
		LogEvent("spinWheelPurchased", parameters);
	}
}
