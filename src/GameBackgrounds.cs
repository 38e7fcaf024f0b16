using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The backdrops shown behind the loading view before the game is up: prefabs of the default
/// theme, made once under the view's renderer.
/// </summary>
public class GameBackgrounds : MonoBehaviour
{
	public List<GameObject> backgrounds;

	private List<GameObject> loaded = new List<GameObject>();

	public void LoadBackgrounds(Transform parent)
	{
		if (loaded.Count > 0 || backgrounds == null)
			return;

		for (int i = 0; i < backgrounds.Count; i++)
		{
			var go = Instantiate(backgrounds[i]) as GameObject;
			go.transform.parent = parent;
			go.transform.localPosition = backgrounds[i].transform.localPosition;
			go.transform.localRotation = backgrounds[i].transform.localRotation;
			go.transform.localScale = backgrounds[i].transform.localScale;
			loaded.Add(go);
		}
	}
}
