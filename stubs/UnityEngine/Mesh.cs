// Stand-in for Unity's Mesh: vertex arrays and triangles kept as given, with bounds and
// normals computed from them. Nothing is uploaded or drawn.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Vector2[] m_UV = new Vector2[0];
		private Color[] m_Colors = new Color[0];
		private int[] m_Triangles = new int[0];
		private Bounds m_Bounds;

		// The filter that made this mesh as its own copy (MeshFilter.mesh).
		internal MeshFilter m_Owner;

		public Mesh()
		{
			name = string.Empty;
		}

		internal Mesh Copy()
		{
			Mesh copy = new Mesh();
			copy.name = name;
			copy.m_Vertices = m_Vertices;
			copy.m_Normals = m_Normals;
			copy.m_UV = m_UV;
			copy.m_Colors = m_Colors;
			copy.m_Triangles = m_Triangles;
			copy.m_Bounds = m_Bounds;
			return copy;
		}

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])m_Normals.Clone(); }
			set { m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_UV.Clone(); }
			set { m_UV = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		public Color[] colors
		{
			get { return (Color[])m_Colors.Clone(); }
			set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); }
		}

		/// <summary>Setting the triangles recalculates the bounds, as Unity does.</summary>
		public int[] triangles
		{
			get { return (int[])m_Triangles.Clone(); }
			set
			{
				int[] t = value == null ? new int[0] : value;
				for (int i = 0; i < t.Length; i++)
				{
					// An index outside the vertex array throws here, whereas Unity logs an error
					// and does not throw.
					if (t[i] < 0 || t[i] >= m_Vertices.Length)
					{
						throw new System.ArgumentException("Mesh.triangles: index " + t[i] + " is out of bounds (" + m_Vertices.Length + " vertices)");
					}
				}
				m_Triangles = (int[])t.Clone();
				RecalculateBounds();
			}
		}

		public Bounds bounds
		{
			get { return m_Bounds; }
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Normals = new Vector3[0];
			m_UV = new Vector2[0];
			m_Colors = new Color[0];
			m_Triangles = new int[0];
			m_Bounds = new Bounds();
		}

		/// <summary>
		/// The body is empty here, whereas Unity marks the mesh buffers for frequent updates, which
		/// affects only performance.
		/// </summary>
		public void MarkDynamic()
		{
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				m_Bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			for (int i = 1; i < m_Vertices.Length; i++)
			{
				b.Encapsulate(m_Vertices[i]);
			}
			m_Bounds = b;
		}

		/// <summary>Each vertex gets the normalized sum of the faces it belongs to.</summary>
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i];
				int b = m_Triangles[i + 1];
				int c = m_Triangles[i + 2];
				Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++)
			{
				n[i] = n[i].normalized;
			}
			m_Normals = n;
		}
	}
}
