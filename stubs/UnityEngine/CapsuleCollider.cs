// Stand-in for Unity's CapsuleCollider: a capsule of a radius and height along an axis
// (0 x, 1 y, 2 z) around a centre, in the object's space; physics takes its box.
namespace UnityEngine
{
	public sealed class CapsuleCollider : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private float m_Radius = 0.5f;
		private float m_Height = 2f;
		private int m_Direction = 1;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		public int direction
		{
			get { return m_Direction; }
			set { m_Direction = value; }
		}

		internal override void GetLocalBox(out Vector3 center, out Vector3 size)
		{
			center = m_Center;
			size = CapsuleSize(m_Radius, m_Height, m_Direction);
		}
	}
}
