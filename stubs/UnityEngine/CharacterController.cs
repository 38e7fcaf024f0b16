// Stand-in for Unity's CharacterController: a capsule moved by Move. It is handled as its world
// box: after the move it is pushed out of each solid collider it overlaps, along the axis that
// needs the smallest push (or up onto a ledge no higher than stepOffset), hits are sent to its
// object in OnControllerColliderHit, and the triggers it enters, stays in and leaves get
// OnTriggerEnter/Stay/Exit on both sides. Colliders of its own hierarchy and of layers set to
// ignore its layer (Physics.IgnoreLayerCollision) are passed through.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class CharacterController : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private float m_Radius = 0.5f;
		private float m_Height = 2f;
		private float m_StepOffset = 0.3f;
		private float m_SlopeLimit = 45f;
		private bool m_DetectCollisions = true;
		private bool m_IsGrounded;
		private Vector3 m_Velocity;
		private CollisionFlags m_CollisionFlags;
		private List<Collider> m_Triggers = new List<Collider>();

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

		public float stepOffset
		{
			get { return m_StepOffset; }
			set { m_StepOffset = value; }
		}

		public float slopeLimit
		{
			get { return m_SlopeLimit; }
			set { m_SlopeLimit = value; }
		}

		/// <summary>Whether other controllers collide with this one.</summary>
		public bool detectCollisions
		{
			get { return m_DetectCollisions; }
			set { m_DetectCollisions = value; }
		}

		/// <summary>Whether the last Move ended on something below.</summary>
		public bool isGrounded
		{
			get { return m_IsGrounded; }
		}

		/// <summary>The last Move's actual motion per second.</summary>
		public Vector3 velocity
		{
			get { return m_Velocity; }
		}

		public CollisionFlags collisionFlags
		{
			get { return m_CollisionFlags; }
		}

		internal override void GetLocalBox(out Vector3 center, out Vector3 size)
		{
			center = m_Center;
			size = CapsuleSize(m_Radius, m_Height, 1);
		}

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			transform.position = start + motion;
			CollisionFlags flags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			List<Collider> solids = new List<Collider>();
			List<Collider> triggers = new List<Collider>();
			foreach (Collider c in Physics.LiveColliders())
			{
				if (c == this || c.transform.IsChildOf(transform) || Physics.GetIgnoreLayerCollision(gameObject.layer, c.gameObject.layer))
				{
					continue;
				}
				CharacterController other = c as CharacterController;
				if (c.isTrigger)
				{
					triggers.Add(c);
				}
				else if (other == null || other.m_DetectCollisions)
				{
					solids.Add(c);
				}
			}
			foreach (Collider c in solids)
			{
				Bounds a = bounds;
				Bounds b = c.bounds;
				Vector3 push;
				if (!Overlap(a, b, out push))
				{
					continue;
				}
				transform.position += push;
				Vector3 normal = push.normalized;
				flags |= normal.y > 0.5f ? CollisionFlags.Below : normal.y < -0.5f ? CollisionFlags.Above : CollisionFlags.Sides;
				ControllerColliderHit hit = new ControllerColliderHit();
				hit.m_Controller = this;
				hit.m_Collider = c;
				hit.m_Normal = normal;
				hit.m_Point = Vector3.Max(b.min, Vector3.Min(b.max, a.center));
				hit.m_MoveDirection = motion.normalized;
				hit.m_MoveLength = motion.magnitude;
				hits.Add(hit);
			}
			float dt = Time.deltaTime;
			m_Velocity = dt > 0f ? (transform.position - start) / dt : Vector3.zero;
			m_CollisionFlags = flags;
			m_IsGrounded = (flags & CollisionFlags.Below) != 0;
			foreach (ControllerColliderHit hit in hits)
			{
				SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
			UpdateTriggers(triggers);
			return flags;
		}

		// The push that takes box a out of box b, if they overlap.
		private bool Overlap(Bounds a, Bounds b, out Vector3 push)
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
			float stepUp = b.max.y - a.min.y;
			if (push.y <= 0f && stepUp <= m_StepOffset)
			{
				push = new Vector3(0f, stepUp, 0f);
			}
			return true;
		}

		private void UpdateTriggers(List<Collider> triggers)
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
		// during Move itself.
		private void Send(Collider trigger, string message)
		{
			s_Contacts.Add(new KeyValuePair<CharacterController, KeyValuePair<Collider, string>>(this, new KeyValuePair<Collider, string>(trigger, message)));
		}

		static readonly List<KeyValuePair<CharacterController, KeyValuePair<Collider, string>>> s_Contacts = new List<KeyValuePair<CharacterController, KeyValuePair<Collider, string>>>();

		static CharacterController()
		{
			Player.PhysicsStep += ReportContacts;
		}

		static void ReportContacts()
		{
			KeyValuePair<CharacterController, KeyValuePair<Collider, string>>[] contacts = s_Contacts.ToArray();
			s_Contacts.Clear();
			foreach (KeyValuePair<CharacterController, KeyValuePair<Collider, string>> contact in contacts)
			{
				CharacterController controller = contact.Key;
				Collider trigger = contact.Value.Key;
				string message = contact.Value.Value;
				if (trigger != null && controller != null)
				{
					trigger.SendMessage(message, controller, SendMessageOptions.DontRequireReceiver);
				}
				if (controller != null && trigger != null)
				{
					controller.SendMessage(message, trigger, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
