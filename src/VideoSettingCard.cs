using UnityEngine;

/// <summary>
/// Picks a quality level from what the device reports about its graphics memory, for devices that
/// have no saved video settings yet.
/// </summary>
public static class VideoSettingCard
{
	/// <summary>
	/// The graphics memory, in MB, from which each quality level up is chosen.
	/// </summary>
	static readonly int[] MemoryPerLevel = new int[] { 0, 256, 512, 1024 };

	public static bool IsCanDetect()
	{
		return SystemInfo.graphicsMemorySize > 0;
	}

	public static int DetectQualitySetting()
	{
		int level = 0;
		for (int i = 0; i < MemoryPerLevel.Length; i++)
		{
			if (SystemInfo.graphicsMemorySize >= MemoryPerLevel[i])
			{
				level = i;
			}
		}
		// Low performance devices stay on the lowest level whatever their card.
		if (SystemInfoHelper.IsLowPerformanceDevice())
		{
			level = 0;
		}
		return Mathf.Min(level, QualitySettings.names.Length - 1);
	}
}
