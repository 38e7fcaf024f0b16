using System.Collections.Generic;
using UnityEngine;

public static class UserVoiceUtils
{
	/// <summary>
	/// What the help portal is told about the player's game: version, device and progress.
	/// </summary>
	public static Dictionary<string, string> GetDefaultParameters(Game game)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Version", SystemInfoHelper.BundleShortVersion + "-" + SystemInfoHelper.BundleVersion);
		parameters.Add("Device", SystemInfo.deviceModel);
		parameters.Add("PayingUser", game.Director.UserSettings.PayingUser.ToString());
		if (game.Director.CloudClient.HasValidUser)
		{
			parameters.Add("CloudId", game.Director.CloudClient.CachedMe.CloudId);
		}
		return parameters;
	}
}
