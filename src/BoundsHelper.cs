using UnityEngine;

public static class BoundsHelper
{
	/// <summary>
	/// The world box around the renderers of the given objects, and of their children when
	/// includeChildren is set. Objects without renderers add their position, and null entries are
	/// skipped.
	/// </summary>
	public static Bounds GetBoundsFromGameObject(bool includeChildren, GameObject[] gameObjects)
	{
		Bounds bounds = new Bounds();
		bool empty = true;
		for (int i = 0; i < gameObjects.Length; i++)
		{
			GameObject go = gameObjects[i];
			if (go == null)
			{
				continue;
			}

			Renderer[] renderers = includeChildren ? go.GetComponentsInChildren<Renderer>() : go.GetComponents<Renderer>();
			if (renderers.Length == 0)
			{
				Encapsulate(ref bounds, ref empty, new Bounds(go.transform.position, Vector3.zero));
			}
			for (int j = 0; j < renderers.Length; j++)
			{
				Encapsulate(ref bounds, ref empty, renderers[j].bounds);
			}
		}
		return bounds;
	}

	/// <summary>
	/// Draws the twelve edges of the box as debug lines for duration seconds (0 is one frame).
	/// </summary>
	public static void DrawBounds(Bounds bounds, Color color, float duration)
	{
		Vector3 min = bounds.min;
		Vector3 max = bounds.max;
		Vector3[] corners = new Vector3[8];
		for (int i = 0; i < 8; i++)
		{
			corners[i] = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
		}

		// Corners whose indices differ in one bit share an edge.
		for (int i = 0; i < 8; i++)
		{
			for (int bit = 1; bit < 8; bit <<= 1)
			{
				if ((i & bit) == 0)
				{
					Debug.DrawLine(corners[i], corners[i | bit], color, duration);
				}
			}
		}
	}

	private static void Encapsulate(ref Bounds bounds, ref bool empty, Bounds other)
	{
		if (empty)
		{
			bounds = other;
			empty = false;
		}
		else
		{
			bounds.Encapsulate(other);
		}
	}
}
