// Stand-in for Unity's Rigidbody: it carries the colliders of its object and children, which
// meet the triggers they overlap in each physics step (see Collider). No forces or gravity are
// simulated: the game moves its bodies by their transforms, as kinematic ones are moved.
namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		private bool m_IsKinematic;

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; }
		}
	}
}
