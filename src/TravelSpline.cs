using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dotted path of the travel map: a smooth strip drawn through its dots, in this object's
/// space.
/// </summary>
public class TravelSpline : MonoBehaviour
{
	public List<TravelNodeDot> nodes;
	public MeshFilter meshFilter;
	public float width = 0.02f;
	public int segments = 32;

	private Spline2 spline = new Spline2();
	private Mesh mesh;

	/// <summary>
	/// Rebuilds the strip through the dots where they stand now. width is a half-width.
	/// </summary>
	public void UpdateMesh()
	{
		spline.Nodes.Clear();
		for (int i = 0; i < nodes.Count; i++)
			spline.Nodes.Add(transform.InverseTransformPoint(nodes[i].transform.position));

		spline.MakeDirty();

		if (mesh == null)
			mesh = new Mesh();

		var vertices = new List<Vector3>();
		var triangles = new List<int>();
		float segmentSize = spline.FullLength / segments;

		for (int i = 0; i <= segments; i++)
		{
			float t = i * segmentSize;
			Vector2 pos = spline.Evaluate(t);
			Vector2 dir = spline.Evaluate(t + 0.01f) - pos;
			if (i == segments)
				dir = pos - spline.Evaluate(t - 0.01f);
			dir.Normalize();
			Vector2 normal = new Vector2(-dir.y, dir.x);

			int vertex0 = vertices.Count;
			vertices.Add(pos + normal * width);
			vertices.Add(pos - normal * width);

			if (i < segments)
			{
				triangles.Add(vertex0);
				triangles.Add(vertex0 + 3);
				triangles.Add(vertex0 + 1);

				triangles.Add(vertex0);
				triangles.Add(vertex0 + 2);
				triangles.Add(vertex0 + 3);
			}
		}

		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateBounds();

		if (meshFilter != null)
			meshFilter.mesh = mesh;
	}
}
