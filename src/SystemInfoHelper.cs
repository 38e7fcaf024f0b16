using UnityEngine;

/// <summary>
/// What the game asks of the device and of its own package.
/// </summary>
public static class SystemInfoHelper
{
	// The package's version code, which the build sets; Unity has no runtime call for it.
	private const string VERSION_CODE = "1";

	// Below this much memory (in MB) the game leaves out what it can spare.
	private const int LOW_MEMORY_MB = 1024;

	// A screen this many inches across or more is a tablet's.
	private const float TABLET_INCHES = 7f;

	public static string BundleIdentifier
	{
		get { return Application.bundleIdentifier; }
	}

	/// <summary>
	/// The build number, a whole number that grows with every release.
	/// </summary>
	public static string BundleVersion
	{
		get { return VERSION_CODE; }
	}

	/// <summary>
	/// The version players see, such as 1.2.0.
	/// </summary>
	public static string BundleShortVersion
	{
		get { return Application.version; }
	}

	public static bool IsLowMemoryDevice()
	{
		return SystemInfo.systemMemorySize < LOW_MEMORY_MB;
	}

	public static bool IsLowPerformanceDevice()
	{
		return SystemInfo.processorCount < 2 || IsLowMemoryDevice();
	}

	/// <summary>
	/// Measured from the screen's pixels and dpi; a screen that reports no dpi counts as a phone.
	/// </summary>
	public static bool IsTablet()
	{
		float dpi = Screen.dpi;
		if (dpi <= 0f)
		{
			return false;
		}
		float width = Screen.width / dpi;
		float height = Screen.height / dpi;
		return Mathf.Sqrt(width * width + height * height) >= TABLET_INCHES;
	}
}
