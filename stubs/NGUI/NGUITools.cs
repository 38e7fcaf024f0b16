// Replacement for NGUI's NGUITools: the helpers the game calls (layers, random numbers).
using UnityEngine;

static public class NGUITools
{
	/// <summary>
	/// Puts the object and everything under it on the layer.
	/// </summary>
	static public void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;

		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
			SetLayer(t.GetChild(i).gameObject, layer);
	}

	/// <summary>
	/// A random integer from min to max, both included.
	/// </summary>
	static public int RandomRange(int min, int max)
	{
		if (min >= max) return min;
		return Random.Range(min, max + 1);
	}
}
