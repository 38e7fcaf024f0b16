// Stand-in for Unity's RaycastHit: where a ray or a swept sphere met a collider.
namespace UnityEngine
{
	public struct RaycastHit
	{
		private Vector3 m_Normal;
		private float m_Distance;
		private Collider m_Collider;

		internal RaycastHit(Vector3 normal, float distance, Collider collider)
		{
			m_Normal = normal;
			m_Distance = distance;
			m_Collider = collider;
		}

		public Vector3 normal
		{
			get { return m_Normal; }
		}

		public float distance
		{
			get { return m_Distance; }
		}

		public Collider collider
		{
			get { return m_Collider; }
		}
	}
}
