using UnityEngine;
using Xunit;

// The view layer: ViewManager's overlay stack and notification layer, and a tap on a button
// reaching its view's handler.
public class ViewTests
{
	class OkView : View
	{
		public UIEvent clicked;

		void OkClicked(UIEvent e)
		{
			clicked = e;
		}
	}

	static ViewManager NewManager()
	{
		return new GameObject("Menu").AddComponent<ViewManager>();
	}

	static T NewView<T>(string name) where T : View
	{
		return new GameObject(name).AddComponent<T>();
	}

	[Fact]
	public void AnOverlayGoesOnTopOnItsOwnLayerAndCameraAndGivesItsResultWhenItEnds()
	{
		TestSetup.ResetPlayer();
		ViewManager manager = NewManager();
		View first = NewView<View>("First");
		View second = NewView<View>("Second");
		object firstResult = null, secondResult = null;

		FiberCtrl.Pool.Run(manager.ShowModalOverlayCr(first, delegate(object r) { firstResult = r; }));
		FiberCtrl.Pool.Run(manager.ShowModalOverlayCr(second, delegate(object r) { secondResult = r; }));
		Player.Run(1f);
		Assert.Equal(2, manager.ViewCount);
		Assert.Same(second, manager.TopView);
		Assert.Equal(21, first.gameObject.layer);
		Assert.Equal(22, second.gameObject.layer);
		Assert.Equal(11f, manager.TopCamera.depth);
		Assert.Equal(1 << 22, manager.TopCamera.cullingMask);

		second.EndModal(2);
		Player.Run(1f);
		Assert.Equal(2, secondResult);
		Assert.Null(firstResult);
		Assert.True(second == null);
		Assert.Same(first, manager.TopView);

		first.EndModal(1);
		Player.Run(1f);
		Assert.Equal(1, firstResult);
		Assert.False(manager.HasOverlay());
		Assert.Same(Camera.main, manager.TopCamera);
	}

	[Fact]
	public void AnOverlayThatBlocksAllViewsKeepsTheNextOneBackUntilItHasGone()
	{
		TestSetup.ResetPlayer();
		ViewManager manager = NewManager();
		View blocking = NewView<View>("Blocking");
		blocking.BlockAllViews = true;
		View next = NewView<View>("Next");

		FiberCtrl.Pool.Run(manager.ShowModalOverlayCr(blocking));
		FiberCtrl.Pool.Run(manager.ShowModalOverlayCr(next));
		Player.Run(1f);
		Assert.Equal(1, manager.ViewCount);
		Assert.False(next.IsModal);

		blocking.EndModal(null);
		Player.Run(1f);
		Assert.Same(next, manager.TopView);
		Assert.True(next.IsModal);
	}

	[Fact]
	public void ANotificationShowsAboveTheOverlaysUntilItEndsAndIsThenRemoved()
	{
		TestSetup.ResetPlayer();
		ViewManager manager = NewManager();
		View note = NewView<View>("Note");

		FiberCtrl.Pool.Run(manager.ShowNotificationCr(note));
		Player.Run(1f);
		Assert.True(note.IsModal);
		Assert.Equal(29, note.gameObject.layer);
		Camera cam = note.transform.parent.GetComponent<Camera>();
		Assert.Equal(18f, cam.depth);
		Assert.Equal(manager.LogicalSize.y * 0.5f, cam.orthographicSize);
		Assert.False(manager.HasOverlay());

		note.EndModal(null);
		Player.Run(0.1f);
		Assert.False(note == null);
		Player.Run(0.2f);
		Assert.True(note == null);
	}

	[Fact]
	public void ATapOnAButtonCallsItsViewsHandlerNamedAfterIt()
	{
		TestSetup.ResetPlayer();
		ViewManager manager = NewManager();
		OkView view = NewView<OkView>("Box");
		GameObject ok = new GameObject("Ok", typeof(BoxCollider));
		ok.transform.parent = view.transform;
		ok.AddComponent<UIEventSender>().payload = 3;
		FiberCtrl.Pool.Run(manager.ShowModalOverlayCr(view));
		Player.Run(1f);

		UICamera.Tap(ok);
		Assert.Equal(3, view.clicked.payload);
		Assert.Same(manager.TopCamera, UICamera.currentCamera);
	}
}
