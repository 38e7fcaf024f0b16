using UnityEngine;

/// <summary>
/// Holds the morph channel weights (0 to 100) of a morphed mesh; AnimationPlayer and Claw write
/// them, and each frame the mesh's vertices are blended from its morph targets by them.
/// </summary>
public class MorphAnimator : MonoBehaviour
{
	public float[] channels = new float[0];

	/// <summary>
	/// One target per channel, the offsets of the base mesh's vertices at 100%.
	/// </summary>
	public MegaMorphTarget[] targets = new MegaMorphTarget[0];

	public MeshFilter meshFilter;

	private Vector3[] baseVertices;
	private Vector3[] vertices;

	private void LateUpdate()
	{
		if (meshFilter == null || meshFilter.sharedMesh == null || targets.Length == 0)
			return;

		Mesh mesh = meshFilter.sharedMesh;

		if (baseVertices == null)
		{
			baseVertices = mesh.vertices;
			vertices = new Vector3[baseVertices.Length];
		}

		for (int v = 0; v < baseVertices.Length; v++)
			vertices[v] = baseVertices[v];

		for (int i = 0; i < Mathf.Min(channels.Length, targets.Length); i++)
		{
			MegaMorphTarget target = targets[i];
			float weight = channels[i] / 100f;

			target.percent = channels[i];

			if (target.points == null || weight == 0f)
				continue;

			for (int v = 0; v < Mathf.Min(target.points.Length, vertices.Length); v++)
				vertices[v] += target.points[v] * weight;
		}

		mesh.vertices = vertices;
	}
}
