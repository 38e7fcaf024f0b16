// Stand-in for Unity's CharacterController: a capsule moved by Move. It is handled as its world
// box: Move sweeps the motion in steps no longer than half its height, and after each step it is
// pushed out of each solid collider it overlaps, along the axis that needs the smallest push (or
// up onto a ledge no higher than stepOffset), so a fast move does not pass through a thin box;
// hits are sent to its object in OnControllerColliderHit, and the triggers it enters, stays in
// and leaves get OnTriggerEnter/Stay/Exit on both sides. Colliders of its own hierarchy are
// passed through.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class CharacterController : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private float m_Radius = 0.5f;
		private float m_Height = 2f;
		private float m_StepOffset = 0.3f;
		private bool m_IsGrounded;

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

		/// <summary>Whether the last Move ended on something below.</summary>
		public bool isGrounded
		{
			get { return m_IsGrounded; }
		}

		internal override void GetLocalBox(out Vector3 center, out Vector3 size)
		{
			center = m_Center;
			size = CapsuleSize(m_Radius, m_Height, 1);
		}

		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			List<Collider> solids = new List<Collider>();
			List<Collider> triggers = new List<Collider>();
			foreach (Collider c in Physics.LiveColliders())
			{
				if (Ignores(c))
				{
					continue;
				}
				if (c.isTrigger)
				{
					triggers.Add(c);
				}
				else
				{
					solids.Add(c);
				}
			}
			int steps = Mathf.Max(1, Mathf.CeilToInt(motion.magnitude / (m_Height * 0.5f)));
			for (int step = 0; step < steps; step++)
			{
				transform.position += motion / steps;
				foreach (Collider c in solids)
				{
					Bounds a = bounds;
					Bounds b = c.bounds;
					Vector3 push;
					if (!Overlap(a, b, out push))
					{
						continue;
					}
					float stepUp = b.max.y - a.min.y;
					if (push.y <= 0f && stepUp <= m_StepOffset)
					{
						push = new Vector3(0f, stepUp, 0f);
					}
					transform.position += push;
					Vector3 normal = push.normalized;
					flags |= normal.y > 0.5f ? CollisionFlags.Below : normal.y < -0.5f ? CollisionFlags.Above : CollisionFlags.Sides;
					if (!hits.Exists(h => h.m_Collider == c))
					{
						ControllerColliderHit hit = new ControllerColliderHit();
						hit.m_Collider = c;
						hits.Add(hit);
					}
				}
			}
			m_IsGrounded = (flags & CollisionFlags.Below) != 0;
			foreach (ControllerColliderHit hit in hits)
			{
				SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
			UpdateTriggers(triggers);
			return flags;
		}
	}
}
