// Replacement for NGUI's UIGrid: lays its children out in cells of cellWidth by cellHeight, in
// rows (Horizontal) or columns (Vertical) of at most maxPerLine, starting at its own origin and
// going right and down.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;

	/// <summary>
	/// Cells per row (or column); 0 puts all children on one line.
	/// </summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	/// <summary>
	/// Orders the children by name instead of by their order under the grid.
	/// </summary>
	public bool sorted = false;

	/// <summary>
	/// Leaves inactive children out, so they take no cell.
	/// </summary>
	public bool hideInactive = true;

	/// <summary>
	/// Set to lay the children out on the next update.
	/// </summary>
	public bool repositionNow = false;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		Transform t = transform;
		List<Transform> children = new List<Transform>();

		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
		}

		if (sorted) children.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });

		int x = 0;
		int y = 0;

		for (int i = 0; i < children.Count; ++i)
		{
			Transform child = children[i];
			float z = child.localPosition.z;
			child.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, z) :
				new Vector3(cellWidth * y, -cellHeight * x, z);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
