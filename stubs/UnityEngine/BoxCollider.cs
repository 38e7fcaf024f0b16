// Stand-in for Unity's BoxCollider: a box of a size around a centre, in the object's space.
namespace UnityEngine
{
	public sealed class BoxCollider : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override void GetLocalBox(out Vector3 center, out Vector3 size)
		{
			center = m_Center;
			size = m_Size;
		}
	}
}
