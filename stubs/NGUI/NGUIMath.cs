// Replacement for NGUI's NGUIMath: the bounds of a UI hierarchy in world space.
using UnityEngine;

static public class NGUIMath
{
	/// <summary>
	/// World-space box around every active widget at or under the transform; an empty box at the
	/// transform's position when there is none.
	/// </summary>
	static public Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(trans.position, Vector3.zero);

		bool first = true;
		Bounds b = new Bounds();

		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (!w.enabled) continue;

			Vector2 size = w.relativeSize;
			Vector2 offset = w.pivotOffset;
			Transform wt = w.cachedTransform;

			for (int c = 0; c < 4; ++c)
			{
				Vector3 corner = new Vector3(offset.x + ((c & 1) == 0 ? 0f : size.x), offset.y - ((c & 2) == 0 ? 0f : size.y), 0f);
				Vector3 world = wt.TransformPoint(corner);

				if (first)
				{
					b = new Bounds(world, Vector3.zero);
					first = false;
				}
				else b.Encapsulate(world);
			}
		}

		if (first) return new Bounds(trans.position, Vector3.zero);
		return b;
	}
}
