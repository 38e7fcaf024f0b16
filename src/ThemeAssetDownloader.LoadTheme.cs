using System;
using System.Collections;
using UnityEngine;

public partial class ThemeAssetDownloader
{
	/// <summary>
	/// Loads theme's bundle, from the cache or else from its download path, reporting progress.
	/// The default theme has no bundle: its assets are the build's own, so it is ready at once.
	/// Ends with loaded(bundle), or failed(error) when the bundle can't be had.
	/// </summary>
	public IEnumerator LoadTheme(ThemeTypes theme, Action<float> progress, Action<AssetBundle> loaded, Action<string> failed)
	{
		if (theme == ThemeManager.DefaultTheme)
		{
			progress(1f);
			yield break;
		}
		while (!Caching.ready)
		{
			yield return null;
		}
		using (WWW www = WWW.LoadFromCacheOrDownload(GetThemeDownloadPath(theme), GetThemeVersion(theme)))
		{
			while (!www.isDone)
			{
				progress(www.progress);
				yield return null;
			}
			if (!string.IsNullOrEmpty(www.error))
			{
				failed(www.error);
				yield break;
			}
			AssetBundle bundle = www.assetBundle;
			if (bundle == null)
			{
				failed("not a theme: " + www.url);
				yield break;
			}
			progress(1f);
			loaded(bundle);
		}
	}
}
