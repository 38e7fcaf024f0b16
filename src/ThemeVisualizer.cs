using UnityEngine;

/// <summary>
/// Returns the assigned visual as the prefab for the base class.
/// </summary>
public class ThemeVisualizer : Instantiator2
{
	public string gameElementID;

	public GameObject visual;

	protected override GameObject GetPrefab()
	{
		return GetVisual();
	}

	public GameObject GetVisual()
	{
		return visual;
	}
}
