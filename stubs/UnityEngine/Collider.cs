// Stand-in for Unity's Collider: a shape for physics queries. Every shape is handled as its
// box in world space (the local shape through the transform's position, rotation and scale,
// boxed again along the world axes), which is enough for the game's boxes and capsules.
// Trigger contacts: a CharacterController finds the triggers its box overlaps after each move,
// a collider carried by a Rigidbody finds them in the physics step; the triggers entered, stayed
// in and left are reported in the physics step, OnTriggerEnter/Stay/Exit on both sides.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		private bool m_Enabled = true;
		private bool m_IsTrigger;
		private List<Collider> m_Triggers = new List<Collider>();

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

		/// <summary>The Rigidbody that carries it: on its object or the nearest parent.</summary>
		internal Rigidbody AttachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		/// <summary>Passes through the other collider: itself or its own hierarchy's.</summary>
		internal bool Ignores(Collider c)
		{
			return c == this || c.transform.IsChildOf(transform);
		}

		/// <summary>The push that takes box a out of box b along the axis that needs the least, if they overlap.</summary>
		internal static bool Overlap(Bounds a, Bounds b, out Vector3 push)
		{
			push = Vector3.zero;
			float best = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float up = b.max[i] - a.min[i];
				float down = a.max[i] - b.min[i];
				if (up <= 0f || down <= 0f)
				{
					return false;
				}
				float amount = up < down ? up : -down;
				if (Mathf.Abs(amount) < best)
				{
					best = Mathf.Abs(amount);
					push = Vector3.zero;
					push[i] = amount;
				}
			}
			return true;
		}

		/// <summary>Notes the triggers its box is in now against those of last time, for the next report.</summary>
		internal void UpdateTriggers(List<Collider> triggers)
		{
			Bounds a = bounds;
			List<Collider> inside = new List<Collider>();
			Vector3 push;
			foreach (Collider c in triggers)
			{
				if (Overlap(a, c.bounds, out push))
				{
					inside.Add(c);
				}
			}
			List<Collider> before = m_Triggers;
			m_Triggers = inside;
			foreach (Collider c in before)
			{
				if (c != null && !inside.Contains(c))
				{
					Send(c, "OnTriggerExit");
				}
			}
			foreach (Collider c in inside)
			{
				Send(c, before.Contains(c) ? "OnTriggerStay" : "OnTriggerEnter");
			}
		}

		// As in Unity, trigger contacts found by a move are reported in the next physics step, not
		// during Move itself; those of a Rigidbody's colliders in the step that finds them.
		private void Send(Collider trigger, string message)
		{
			s_Contacts.Add(new KeyValuePair<Collider, KeyValuePair<Collider, string>>(this, new KeyValuePair<Collider, string>(trigger, message)));
		}

		static readonly List<KeyValuePair<Collider, KeyValuePair<Collider, string>>> s_Contacts = new List<KeyValuePair<Collider, KeyValuePair<Collider, string>>>();

		static Collider()
		{
			Player.PhysicsStep += PhysicsStep;
		}

		// The colliders carried by a Rigidbody meet the triggers they overlap, then every contact
		// found since the last step is reported.
		static void PhysicsStep()
		{
			if (Object.FindObjectOfType(typeof(Rigidbody)) != null)
			{
				List<Collider> live = Physics.LiveColliders();
				foreach (Collider c in live)
				{
					if (c.AttachedRigidbody == null)
					{
						continue;
					}
					List<Collider> triggers = new List<Collider>();
					foreach (Collider other in live)
					{
						if (other.isTrigger && !c.Ignores(other))
						{
							triggers.Add(other);
						}
					}
					c.UpdateTriggers(triggers);
				}
			}
			ReportContacts();
		}

		static void ReportContacts()
		{
			KeyValuePair<Collider, KeyValuePair<Collider, string>>[] contacts = s_Contacts.ToArray();
			s_Contacts.Clear();
			foreach (KeyValuePair<Collider, KeyValuePair<Collider, string>> contact in contacts)
			{
				Collider collider = contact.Key;
				Collider trigger = contact.Value.Key;
				string message = contact.Value.Value;
				if (trigger != null && collider != null)
				{
					trigger.SendMessage(message, collider, SendMessageOptions.DontRequireReceiver);
				}
				if (collider != null && trigger != null)
				{
					collider.SendMessage(message, trigger, SendMessageOptions.DontRequireReceiver);
				}
			}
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
