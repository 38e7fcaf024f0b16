using UnityEngine;

/// <summary>
/// Tells whether the game runs as the Xperia Games Club build on a Sony device, which gets a free
/// board.
/// </summary>
public class XperiaGamesClubManager
{
	/// <summary>
	/// The build for the club has "xperia" in its bundle identifier.
	/// </summary>
	public bool IsXperiaGamesClubBuild
	{
		get { return SystemInfoHelper.BundleIdentifier.ToLowerInvariant().Contains("xperia"); }
	}

	public bool IsSonyDevice
	{
		get { return SystemInfo.deviceModel.StartsWith("Sony"); }
	}
}
