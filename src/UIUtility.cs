using UnityEngine;

/// <summary>
/// Sizes and layers for the views of a ViewManager.
/// </summary>
public static class UIUtility
{
	/// <summary>
	/// Keeps the width and makes the height fit the screen's aspect, less the height adjust in
	/// pixels. For example 3.2 x 4.8 on a 1080 x 1920 screen gives 3.2 x 5.69.
	/// </summary>
	public static Vector2 AdjustHeightForScreenAspect(Vector2 size, int heightAdjust)
	{
		return new Vector2(size.x, size.x * (Screen.height - heightAdjust) / Screen.width);
	}

	/// <summary>
	/// Keeps the height and makes the width fit the screen's aspect, less the height adjust in
	/// pixels.
	/// </summary>
	public static Vector2 AdjustWidthForScreenAspect(Vector2 size, int heightAdjust)
	{
		return new Vector2(size.y * Screen.width / (Screen.height - heightAdjust), size.y);
	}

	/// <summary>
	/// Puts the object and everything under it on the layer.
	/// </summary>
	public static void SetGameObjectLayerRecursively(Transform t, int layer)
	{
		t.gameObject.layer = layer;
		foreach (Transform child in t)
			SetGameObjectLayerRecursively(child, layer);
	}

	/// <summary>
	/// Makes every light under the object light only the layers of the mask.
	/// </summary>
	public static void SetLightsCullingMaskRecursively(Transform t, int mask)
	{
		foreach (Light light in t.GetComponentsInChildren<Light>(true))
			light.cullingMask = mask;
	}
}
