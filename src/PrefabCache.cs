using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the listed prefabs of the loaded theme in memory while the theme is in use, so spawning
/// them during a run does not load them; Deinitialize lets them go before the theme is unloaded.
/// </summary>
public class PrefabCache : MonoBehaviour
{
	public List<string> prefabs;

	private List<Object> loaded = new List<Object>();

	public void Initialize()
	{
		Deinitialize();

		if (prefabs == null)
			return;

		for (int i = 0; i < prefabs.Count; i++)
		{
			var prefab = ThemeManager.Instance.LoadAsset(prefabs[i], typeof(GameObject));
			if (prefab != null)
				loaded.Add(prefab);
		}
	}

	public void Deinitialize()
	{
		for (int i = 0; i < loaded.Count; i++)
			ThemeManager.Instance.UnloadAsset(loaded[i]);

		loaded.Clear();
	}
}
