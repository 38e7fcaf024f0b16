// Stand-in for Unity's Renderer: keeps its materials and flags and draws nothing. A renderer
// starts with one blank material of its own, as a renderer from a prefab would have.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool m_Enabled = true;
		private Material[] m_Materials;
		private bool m_CastShadows = true;
		private bool m_ReceiveShadows = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool castShadows
		{
			get { return m_CastShadows; }
			set { m_CastShadows = value; }
		}

		public bool receiveShadows
		{
			get { return m_ReceiveShadows; }
			set { m_ReceiveShadows = value; }
		}

		private Material[] Shared
		{
			get
			{
				if (m_Materials == null)
				{
					m_Materials = new Material[] { new Material(Shader.Find("Diffuse")) };
					m_Materials[0].name = "Default-Diffuse";
				}
				return m_Materials;
			}
		}

		public Material sharedMaterial
		{
			get { return Shared.Length > 0 ? Shared[0] : null; }
			set
			{
				if (Shared.Length == 0)
				{
					m_Materials = new Material[1];
				}
				m_Materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])Shared.Clone(); }
		}

		/// <summary>The first material, made this renderer's own copy on first read.</summary>
		public Material material
		{
			get
			{
				Material[] m = Shared;
				if (m.Length == 0 || m[0] == null)
				{
					return null;
				}
				return Own(0);
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				Material[] m = Shared;
				for (int i = 0; i < m.Length; i++)
				{
					if (m[i] != null)
					{
						Own(i);
					}
				}
				return (Material[])m_Materials.Clone();
			}
		}

		private Material Own(int index)
		{
			Material m = m_Materials[index];
			if (m.m_Owner != this)
			{
				m = new Material(m);
				m.name = m_Materials[index].name + " (Instance)";
				m.m_Owner = this;
				m_Materials[index] = m;
			}
			return m;
		}

		/// <summary>
		/// World box of the mesh of this object's MeshFilter, or a box of no size at the
		/// transform's position.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				if (mesh == null)
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				return Collider.WorldBox(transform, mesh.bounds.center, mesh.bounds.size);
			}
		}
	}
}
