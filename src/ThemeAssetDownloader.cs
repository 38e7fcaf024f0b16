/*
 * Downloads theme asset bundles and tracks the downloads in progress, one entry per theme.
 * StartDownload skips cached themes, hands back an unfinished entry, or resets an entry and runs
 * LoadTheme in a Fiber that reports progress, success or error. Cache checks combine the download
 * path with a version read from the configuration, so SetConfigurationManager must be called
 * first.
 */
using Fibers;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ThemeAssetDownloader
{
	public class DownloadingTheme
	{
		public ThemeTypes theme;

		public Action<float> OnProgress;

		public Action OnFinished;

		public bool isFinished;

		public Fiber fiber;

		public string error;
	}

	private ConfigurationManager configurationManager;

	/// <summary>
	/// A successful download removes its entry, while a failed one stays with its error set, so
	/// TryGetDownloadingTheme can still report the failure.
	/// </summary>
	private Dictionary<ThemeTypes, DownloadingTheme> downloadingThemes = new Dictionary<ThemeTypes, DownloadingTheme>();

	private static string GetRuntimeBuildType()
	{
		return "Production";
	}

	private static string GetRuntimePlatform()
	{
		return "android";
	}

	public static string GetThemeCrcFileName(ThemeTypes theme)
	{
		return GetThemeCrcFileName(theme, SystemInfoHelper.BundleVersion);
	}

	public static string GetThemeCrcFileName(ThemeTypes theme, string version)
	{
		return string.Format("{0}_v{1}.crc.txt", theme, version);
	}

	/// <summary>
	/// The build's default theme is read from the application's own package assets; every other
	/// theme comes from a remote path made of the fixed build type, platform and file name.
	/// </summary>
	private string GetThemeDownloadPath(ThemeTypes theme)
	{
		if (theme == ThemeManager.DefaultThemeWhenBuilding)
		{
			return "jar:file://" + Application.dataPath + "!/assets/" + GetThemeFileName(theme);
		}
		return "http://static.themes.example/SkylineSkaters/Themes/" + GetRuntimeBuildType() + "/" + GetRuntimePlatform() + "/" + GetThemeFileName(theme);
	}

	public static string GetThemeFileName(ThemeTypes theme)
	{
		return GetThemeFileName(theme, SystemInfoHelper.BundleVersion);
	}

	/// <summary>
	/// For example, theme Rio with version "2.1" gives "Rio_v2.1.theme".
	/// </summary>
	public static string GetThemeFileName(ThemeTypes theme, string version)
	{
		return string.Format("{0}_v{1}.theme", theme, version);
	}

	private int GetThemeVersion(ThemeTypes theme)
	{
		return configurationManager.Config.ThemeAssetVersions.GetThemeAssetVersion(theme);
	}

	public bool IsThemeDownloaded(ThemeTypes theme)
	{
		string themeDownloadPath = GetThemeDownloadPath(theme);
		int themeVersion = GetThemeVersion(theme);
		// Cached only when this exact path and configured version are cached; a version bump
		// counts as not downloaded.
		return Caching.IsVersionCached(themeDownloadPath, themeVersion);
	}

	public void SetConfigurationManager(ConfigurationManager configurationManager)
	{
		this.configurationManager = configurationManager;
	}

	public DownloadingTheme StartDownload(ThemeTypes theme)
	{
		if (IsThemeDownloaded(theme))
		{
			return null;
		}
		DownloadingTheme value;
		// A running download is returned as is; a finished entry, for instance one that failed, is
		// reused and restarted.
		if (downloadingThemes.TryGetValue(theme, out value))
		{
			if (!value.isFinished)
			{
				return value;
			}
		}
		else
		{
			value = new DownloadingTheme();
			downloadingThemes.Add(theme, value);
		}
		value.theme = theme;
		value.isFinished = false;
		value.error = null;
		// Any earlier fiber is terminated so that two loads never report to the same entry.
		if (value.fiber != null)
		{
			value.fiber.Terminate();
		}
		value.fiber = new Fiber(LoadTheme(theme, delegate (float p)
		{
			if (value.OnProgress != null)
			{
				value.OnProgress(p);
			}
		}, delegate (AssetBundle bundle)
		{
			// The bundle is only needed in the cache, so it is unloaded with its assets before
			// listeners are told.
			bundle.Unload(true);
			value.isFinished = true;
			if (value.OnFinished != null)
			{
				value.OnFinished();
			}
			downloadingThemes.Remove(theme);
		}, delegate (string error)
		{
			value.isFinished = true;
			value.error = error;
			if (value.OnFinished != null)
			{
				value.OnFinished();
			}
		}));
		return value;
	}

	public void StopAllDownloads()
	{
		foreach (KeyValuePair<ThemeTypes, DownloadingTheme> downloadingTheme in downloadingThemes)
		{
			downloadingTheme.Value.fiber.Terminate();
		}
		downloadingThemes.Clear();
	}

	public bool TryGetDownloadingTheme(ThemeTypes theme, out DownloadingTheme downloadingTheme)
	{
		return downloadingThemes.TryGetValue(theme, out downloadingTheme);
	}
}
