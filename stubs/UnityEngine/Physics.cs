// Stand-in for Unity's Physics: ray and sphere casts against the world boxes of the enabled
// colliders on active objects (triggers included, as Unity 4 does by default), nearest first,
// honouring the layer mask.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(ray, 0f, out hitInfo, distance, layerMask);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo)
		{
			return SphereCast(ray, radius, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		/// <summary>A sphere swept along the ray, taken as the ray against boxes grown by the radius.</summary>
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(ray, radius, out hitInfo, distance, layerMask);
		}

		private static bool Cast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask)
		{
			List<RaycastHit> hits = CastAll(ray, radius, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		private static List<RaycastHit> CastAll(Ray ray, float radius, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders())
			{
				RaycastHit hit = new RaycastHit();
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && CastBox(ray, c.bounds, radius, distance, c, ref hit))
				{
					hits.Add(hit);
				}
			}
			hits.Sort(delegate(RaycastHit a, RaycastHit b) { return a.distance.CompareTo(b.distance); });
			return hits;
		}

		/// <summary>The enabled colliders on active objects.</summary>
		internal static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.IsLive)
				{
					list.Add(c);
				}
			}
			return list;
		}

		/// <summary>
		/// The ray against a box grown by a radius (slab test). A ray that starts inside the box
		/// does not hit it, as in Unity.
		/// </summary>
		internal static bool CastBox(Ray ray, Bounds box, float radius, float maxDistance, Collider collider, ref RaycastHit hit)
		{
			Vector3 min = box.min - Vector3.one * radius;
			Vector3 max = box.max + Vector3.one * radius;
			Vector3 o = ray.origin;
			Vector3 d = ray.direction;
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > max[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i];
				float t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > enter)
				{
					enter = t1;
					axis = i;
				}
				exit = Mathf.Min(exit, t2);
			}
			if (axis < 0 || enter > exit || enter < 0f || enter > maxDistance)
			{
				return false;
			}
			Vector3 normal = Vector3.zero;
			normal[axis] = d[axis] > 0f ? -1f : 1f;
			hit = new RaycastHit(normal, enter, collider);
			return true;
		}
	}
}
