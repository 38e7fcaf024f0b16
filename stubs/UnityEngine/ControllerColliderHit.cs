// Stand-in for Unity's ControllerColliderHit: a collider that a CharacterController's Move ran
// into, sent to the controller's object in OnControllerColliderHit.
namespace UnityEngine
{
	public class ControllerColliderHit
	{
		internal Collider m_Collider;

		public Collider collider
		{
			get { return m_Collider; }
		}
	}
}
