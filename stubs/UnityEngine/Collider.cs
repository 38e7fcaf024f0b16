// Stand-in for Unity's Collider: a shape for physics queries. Every shape is handled as its
// box in world space (the local shape through the transform's position, rotation and scale,
// boxed again along the world axes), which is enough for the game's boxes and capsules.
namespace UnityEngine
{
	public class Collider : Component
	{
		private bool m_Enabled = true;
		private bool m_IsTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		/// <summary>The shape's box in world space.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 center;
				Vector3 size;
				GetLocalBox(out center, out size);
				return WorldBox(transform, center, size);
			}
		}

		/// <summary>The shape's box in the transform's own space.</summary>
		internal virtual void GetLocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.zero;
		}

		/// <summary>Takes part in physics: enabled, on an active object, not destroyed.</summary>
		internal bool IsLive
		{
			get { return m_Enabled && this != null && gameObject != null && gameObject.activeInHierarchy; }
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return IsLive && Physics.CastBox(ray, bounds, 0f, distance, this, ref hitInfo);
		}

		/// <summary>The world box that holds a local box after the transform.</summary>
		internal static Bounds WorldBox(Transform transform, Vector3 center, Vector3 size)
		{
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(transform.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
				b.Encapsulate(transform.TransformPoint(center + corner));
			}
			return b;
		}

		/// <summary>The local box of a capsule of a radius and height along an axis (0 x, 1 y, 2 z).</summary>
		internal static Vector3 CapsuleSize(float radius, float height, int direction)
		{
			Vector3 size = Vector3.one * (radius * 2f);
			size[direction] = Mathf.Max(height, radius * 2f);
			return size;
		}
	}
}
