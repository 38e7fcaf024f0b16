using System;
using UnityEngine;

/// <summary>
/// A box an element is fitted to (a rail's length, a zone's area), in the element's own space.
/// Its size and centre are saved with the module and read back through Load.
/// </summary>
[Serializable]
public class Boundable
{
	public Bounds Bounds;

	public void DrawGizmos()
	{
		Gizmos.color = new Color(1f, 1f, 0f, 0.5f);
		DrawBox();
	}

	public void DrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		DrawBox();
	}

	private void DrawBox()
	{
		Vector3 min = Bounds.min;
		Vector3 max = Bounds.max;
		// The box is drawn as its outline in the xy plane, where the game is played.
		Gizmos.DrawLine(new Vector3(min.x, min.y, 0), new Vector3(max.x, min.y, 0));
		Gizmos.DrawLine(new Vector3(max.x, min.y, 0), new Vector3(max.x, max.y, 0));
		Gizmos.DrawLine(new Vector3(max.x, max.y, 0), new Vector3(min.x, max.y, 0));
		Gizmos.DrawLine(new Vector3(min.x, max.y, 0), new Vector3(min.x, min.y, 0));
	}
}
