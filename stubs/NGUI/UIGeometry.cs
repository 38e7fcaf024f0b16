// Replacement for NGUI's UIGeometry: the vertex, UV, colour and triangle index buffers a mesh is
// built from.
using UnityEngine;

public class UIGeometry
{
	public BetterList<Vector3> verts = new BetterList<Vector3>();
	public BetterList<Vector2> uvs = new BetterList<Vector2>();
	public BetterList<Color32> cols = new BetterList<Color32>();
	public BetterList<int> indices = new BetterList<int>();

	public void Clear()
	{
		verts.Clear();
		uvs.Clear();
		cols.Clear();
		indices.Clear();
	}
}
