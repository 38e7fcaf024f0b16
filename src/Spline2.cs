using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A smooth curve through its nodes in the plane (Catmull-Rom, the end nodes doubled). It is
/// parameterised by the length of the polyline through the nodes: Evaluate runs from 0 to
/// FullLength, and RealLength is the length of the curve itself. After changing Nodes in place,
/// call MakeDirty and CalculateSpline.
/// </summary>
public class Spline2
{
	private const int StepsPerSegment = 16;

	public List<Vector2> Nodes = new List<Vector2>();

	private List<float> nodeDistances = new List<float>();
	private bool dirty = true;
	private float fullLength;
	private float realLength;

	public float FullLength
	{
		get
		{
			CalculateSpline();
			return fullLength;
		}
	}

	public float RealLength
	{
		get
		{
			CalculateSpline();
			return realLength;
		}
	}

	public void MakeDirty()
	{
		dirty = true;
	}

	public void CalculateSpline()
	{
		if (!dirty)
			return;

		dirty = false;

		nodeDistances.Clear();
		fullLength = 0f;
		for (int i = 0; i < Nodes.Count; i++)
		{
			if (i > 0)
				fullLength += Vector2.Distance(Nodes[i - 1], Nodes[i]);

			nodeDistances.Add(fullLength);
		}

		realLength = 0f;
		for (int i = 0; i + 1 < Nodes.Count; i++)
		{
			Vector2 previous = Nodes[i];
			for (int step = 1; step <= StepsPerSegment; step++)
			{
				Vector2 point = EvaluateSegment(i, (float)step / StepsPerSegment);
				realLength += Vector2.Distance(previous, point);
				previous = point;
			}
		}
	}

	/// <summary>
	/// The point at distance t along the node polyline, clamped to the curve's ends.
	/// </summary>
	public Vector2 Evaluate(float t)
	{
		CalculateSpline();

		if (Nodes.Count == 0)
			return Vector2.zero;

		if (Nodes.Count == 1 || t <= 0f)
			return Nodes[0];

		if (t >= fullLength)
			return Nodes[Nodes.Count - 1];

		int segment = 0;
		while (segment + 2 < Nodes.Count && nodeDistances[segment + 1] <= t)
			segment++;

		float segmentLength = nodeDistances[segment + 1] - nodeDistances[segment];
		float local = segmentLength > 0f ? (t - nodeDistances[segment]) / segmentLength : 0f;

		return EvaluateSegment(segment, local);
	}

	private Vector2 EvaluateSegment(int segment, float t)
	{
		Vector2 p0 = Nodes[Mathf.Max(segment - 1, 0)];
		Vector2 p1 = Nodes[segment];
		Vector2 p2 = Nodes[segment + 1];
		Vector2 p3 = Nodes[Mathf.Min(segment + 2, Nodes.Count - 1)];

		float t2 = t * t;
		float t3 = t2 * t;

		return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
	}
}
