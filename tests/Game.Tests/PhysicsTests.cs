using UnityEngine;
using Xunit;

public class PhysicsTests
{
	public class TriggerCounter : MonoBehaviour
	{
		public int enters;
		public int exits;
		void OnTriggerEnter(Collider other) { enters++; }
		void OnTriggerExit(Collider other) { exits++; }
	}

	static BoxCollider Box(string name, Vector3 position, Vector3 size, int layer)
	{
		GameObject go = new GameObject(name, typeof(BoxCollider));
		go.transform.position = position;
		go.layer = layer;
		BoxCollider box = go.GetComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	static CharacterController Controller(Vector3 position)
	{
		GameObject go = new GameObject("Player", typeof(CharacterController));
		go.transform.position = position;
		return go.GetComponent<CharacterController>();
	}

	[Fact]
	public void MoveLandsOnABoxAndIsGrounded()
	{
		TestSetup.ResetPlayer();
		Box("Ground", Vector3.zero, new Vector3(10f, 1f, 10f), 0);
		CharacterController controller = Controller(new Vector3(0f, 2f, 0f));

		CollisionFlags flags = controller.Move(new Vector3(0.2f, -1f, 0f));

		Assert.Equal(CollisionFlags.Below, flags);
		Assert.True(controller.isGrounded);
		Assert.Equal(1.5f, controller.transform.position.y, 4);
		Assert.Equal(0.2f, controller.transform.position.x, 4);
	}

	[Fact]
	public void TriggerIsEnteredOnceAndLeftOnce()
	{
		TestSetup.ResetPlayer();
		BoxCollider zone = Box("Zone", new Vector3(3f, 0f, 0f), Vector3.one, 0);
		zone.isTrigger = true;
		TriggerCounter onZone = zone.gameObject.AddComponent<TriggerCounter>();
		CharacterController controller = Controller(Vector3.zero);
		TriggerCounter onPlayer = controller.gameObject.AddComponent<TriggerCounter>();

		for (int i = 0; i < 12; i++)
		{
			controller.Move(new Vector3(0.5f, 0f, 0f));
			Player.Frame();
		}

		Assert.Equal(1, onZone.enters);
		Assert.Equal(1, onPlayer.enters);
		Assert.Equal(1, onZone.exits);
		Assert.Equal(0f, controller.transform.position.y, 4);
	}

	[Fact]
	public void RaycastHitsTheNearestBoxOnTheMask()
	{
		TestSetup.ResetPlayer();
		Box("Masked", new Vector3(0f, 0f, 3f), Vector3.one, 9);
		BoxCollider near = Box("Near", new Vector3(0f, 0f, 5f), Vector3.one, 8);
		Box("Far", new Vector3(0f, 0f, 10f), Vector3.one, 0);

		RaycastHit hit;
		bool found = Physics.Raycast(new Ray(Vector3.zero, Vector3.forward), out hit, 100f, (1 << 8) | 1);

		Assert.True(found);
		Assert.Same(near, hit.collider);
		Assert.Equal(4.5f, hit.distance, 4);
		Assert.Equal(Vector3.back, hit.normal);
	}

	[Fact]
	public void PointStraightAheadIsAtTheScreenCentre()
	{
		TestSetup.ResetPlayer();
		Camera camera = new GameObject("Camera", typeof(Camera)).GetComponent<Camera>();
		camera.transform.position = new Vector3(1f, 2f, 3f);
		camera.transform.rotation = Quaternion.Euler(20f, 90f, 0f);

		Vector3 screen = camera.WorldToScreenPoint(camera.transform.position + camera.transform.forward * 10f);

		Assert.Equal(Screen.width * 0.5f, screen.x, 3);
		Assert.Equal(Screen.height * 0.5f, screen.y, 3);
		Assert.Equal(10f, screen.z, 3);
	}
}
