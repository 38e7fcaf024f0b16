// Stand-in for Unity's MeshFilter: holds the mesh a MeshRenderer would draw.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		private Mesh m_Mesh;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}

		/// <summary>
		/// Reading gives this filter its own copy of a mesh it shares with others; a mesh set here
		/// that no filter owns yet becomes this filter's own.
		/// </summary>
		public Mesh mesh
		{
			get
			{
				if (m_Mesh != null && m_Mesh.m_Owner != this)
				{
					Mesh copy = m_Mesh.Copy();
					copy.name = m_Mesh.name + " Instance";
					copy.m_Owner = this;
					m_Mesh = copy;
				}
				return m_Mesh;
			}
			set
			{
				m_Mesh = value;
				if (value != null && value.m_Owner == null)
				{
					value.m_Owner = this;
				}
			}
		}
	}
}
