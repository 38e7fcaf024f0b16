using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Object = UnityEngine.Object;




/// <summary>
/// Manages a stack of views.
/// </summary>
public class ViewManager : MonoBehaviour
{
	#region Public Methods

	/// <summary>
	/// Adds the specified view to this instance's stack of overlays.
	/// </summary>
	/// <returns>The newly created StackEntry object for internal use.</returns>
	public StackEntry AddToOverlayStack(View v)
	{
		// The layer number is the current count, so each new entry gets the next render layer and
		// the next camera depth above everything below it.
		StackEntry overlay = CreateEntry(v, overlayStack.Count, true);
		AdjustViewAndCamSize(overlay);
		overlayStack.Add(overlay);
		// The background is moved before the event fires, so listeners see it already placed
		// behind the new top.
		MoveOverlayBackground();
		EmitTopViewChanged();
		return overlay;
	}

	/// <summary>
	/// Converts a delta dimension in screen coordinates to this view manager's
	/// logical view coordinates.
	/// </summary>
	public Vector2 ScreenToContainerDelta(Vector2 screenDelta)
	{
		// This scales pixel deltas into logical units. For example, a logical width of 3.2 on a
		// 640-pixel-wide screen gives 0.005 units per pixel.
		return Vector2.Scale(screenDelta, new Vector2(
			LogicalSize.x / Screen.width,
			LogicalSize.y / Screen.height
		));
	}

	/// <summary>
	/// Sets the adjustment for the aspect ratio editing of the views.
	/// This is needed by older products and should default to zero.
	/// </summary>
	/// <param name="heightAdjust">Height adjust.</param>
	/// <param name="alignTopWhenAdjusted">If set to <c>true</c> align top when adjusted.</param>
	public void SetViewAdjustHeight( int heightAdjust, bool alignTopWhenAdjusted )
	{
		FiberCtrl.Pool.Run(SetViewAdjustHeightCr(heightAdjust, alignTopWhenAdjusted), false);
	}

	IEnumerator SetViewAdjustHeightCr( int heightAdjust, bool alignTopWhenAdjusted )
	{
		// Waits until no overlay is animating and the top view allows the change. The new height
		// then applies at once to the next screen-change check in Update.
		while( animatingOverlay || TopView != null && TopView.BlockViewHeightAdjust == true )
			yield return null;

		// CheckForScreenChange compares against these values. On the next Update it recomputes the
		// logical size and every camera rect.
		ViewHeightAdjust = heightAdjust;
		ViewAlignTopWhenAdjusted = alignTopWhenAdjusted;
	}

	/// <summary>
	/// Shows the notification coroutine.
	/// </summary>
	/// <returns>The notification coroutine.</returns>
	/// <param name="view">View.</param>
	public IEnumerator ShowNotificationCr( View view )
	{
		// The view is deactivated while CreateEntry reparents it and sets its layers. It is
		// reactivated under the new camera.
		view.gameObject.SetActiveRecursively(false);
		// Layer number 8 puts notifications on layer FIRST_OVERLAY_LAYER + 8 = 29 with camera
		// depth 18. This is above overlay entries 0 to 7 and shares a layer with an overlay at
		// index 8.
		notificationLayer = CreateEntry(view, 8, false);
		view.gameObject.SetActiveRecursively(true);

		// An orthographic size of half the logical height makes the camera show exactly
		// LogicalSize.y units vertically.
		notificationLayer.rootObject.camera.orthographicSize = LogicalSize.y * 0.5f;


		Rect viewRect = new Rect();
		viewRect.x = 0.0f;
		// With an adjust of 40 on a 1024-pixel screen, the rect is 984 pixels high. It starts at y
		// 40, or at y 0 when aligned to the top, which leaves the 40-pixel gap at the top.
		viewRect.y = ViewAlignTopWhenAdjusted ? 0.0f : ViewHeightAdjust;
		viewRect.width = Screen.width;
		viewRect.height = Screen.height - ViewHeightAdjust;

		notificationLayer.rootObject.camera.pixelRect = viewRect;


		notificationLayer.view.SendMessage("ViewWillAppear", SendMessageOptions.DontRequireReceiver);

		float timer = 0.0f;
		while (timer < DIPFADE_DURATION)
		{
			timer += DeltaTime;
			float t = timer / DIPFADE_DURATION;
			t = 1.0f - Mathf.Pow(1.0f - t, 2.0f);
			yield return null;
		}
		notificationLayer.view.SendMessage("ViewAppear", SendMessageOptions.DontRequireReceiver);

		notificationLayer.view.BeginModal();
		while (notificationLayer.view.IsModal)
			yield return null;

		notificationLayer.view.SendMessage("ViewWillDisappear", SendMessageOptions.DontRequireReceiver);
		timer = 0.0f;
		while (timer < DIPFADE_DURATION)
		{
			timer += DeltaTime;
			float t = timer / DIPFADE_DURATION;
			t = 1.0f - Mathf.Pow(1.0f - t, 2.0f);
			yield return null;
		}
		notificationLayer.view.SendMessage("ViewDisappear", SendMessageOptions.DontRequireReceiver);

		// Destroying the root object also destroys the view, because CreateEntry made the view its
		// child.
		Object.DestroyObject( notificationLayer.rootObject.gameObject );
		notificationLayer = null;
	}

	/// <summary>
	/// Shows the modal overlay.
	/// </summary>
	/// <returns>The modal overlay coroutine.</returns>
	/// <param name="viewName">View name.</param>
	public IEnumerator ShowModalOverlayCr(string viewName)
	{
		// Passing a null callback means the result of the modal is discarded.
		IEnumerator inner = ShowModalOverlayCr( viewName, null, null );
		while (inner.MoveNext())
			yield return null;
	}

	/// <summary>
	/// Shows the modal overlay.
	/// </summary>
	/// <returns>The modal overlay coroutine.</returns>
	/// <param name="view">View.</param>
	public IEnumerator ShowModalOverlayCr(View view)
	{
		IEnumerator inner = ShowModalOverlayCr( view, TransitionMode.Scale, null );
		while (inner.MoveNext())
			yield return null;
	}

	/// <summary>
	/// Shows the modal overlay.
	/// </summary>
	/// <returns>The modal overlay coroutine.</returns>
	/// <param name="view">View.</param>
	/// <param name="callback">Callback.</param>
	public IEnumerator ShowModalOverlayCr(View view, ModalEvent callback)
	{
		IEnumerator inner = ShowModalOverlayCr( view, TransitionMode.Scale, callback );
		while (inner.MoveNext())
			yield return null;
	}

	/// <summary>
	/// Shows the modal overlay. The view is loaded from a
	/// Resources prefab.
	/// </summary>
	/// <param name="viewName">View name.</param>
	/// <param name="initializeParameter">Initialize parameter.</param>
	/// <param name="callback">Callback.</param>
	public IEnumerator ShowModalOverlayCr(string viewName, object initializeParameter, ModalEvent callback)
	{
		IEnumerator inner = ShowModalOverlayCr(View.Load(viewName, initializeParameter, this), TransitionMode.Scale, callback );
		while (inner.MoveNext())
			yield return null;
	}

	/// <summary>
	/// Shows the modal overlay.
	/// </summary>
	/// <returns>The modal overlay coroutine.</returns>
	/// <param name="overlay">Overlay.</param>
	/// <param name="transitionMode">Transition mode.</param>
	/// <param name="callback">Callback.</param>
	public IEnumerator ShowModalOverlayCr( View overlay, TransitionMode transitionMode, ModalEvent callback )
	{
		// Only one view that blocks all views may be in flight. Later callers wait here until the
		// blocking overlay has been removed and the flag cleared further down.
		while( BlockAllViews == true )
			yield return null;

		// The flag takes the incoming overlay's own setting, so a non-blocking overlay leaves it
		// false.
		BlockAllViews = overlay.BlockAllViews;

		overlay.transform.parent = transform;
		overlay.BeginModal();

		// The previous top is captured before the push, because after AddToOverlayStack the new
		// overlay is the last entry.
		View oldTop = overlayStack.Count == 0 ? null : overlayStack[overlayStack.Count - 1].view;
		AddToOverlayStack(overlay);

		// The overlay is parked far off to the side so nothing of it shows before the fade starts.
		// The first-frame callback passed to FadeViews moves it back to VIEW_Z_POS.
		overlay.transform.localPosition = new Vector3( 10000.0f, 0.0f, 0.0f);

		// The entry is pushed before this wait, so TopView already reports the new overlay while
		// another transition is still running.
		while( animatingOverlay == true )
			yield return null;

		// animatingOverlay serializes the fades. Other overlays wait on it, and so does
		// SetViewAdjustHeightCr, so the camera rect is not changed mid-transition.
		animatingOverlay = true;

		if( OnViewTransitioned != null )
			OnViewTransitioned( this, TransitionType.ViewWillAppear, overlay );

		overlay.gameObject.SendMessage("ViewWillAppear", SendMessageOptions.DontRequireReceiver);

		// When we receive the first frame, hide the previous view and set our init location
		if( oldTop != null )
				oldTop.gameObject.SendMessage("ViewWillBeOverlaid", SendMessageOptions.DontRequireReceiver);

		// The fiber uses the Manual bucket, so it only advances when Step is called in this loop
		// and finishes in step with this coroutine.
		Fibers.Fiber fadeInFiber = new Fibers.Fiber( FadeViews(oldTop, overlay, () => { overlay.transform.localPosition = Vector3.forward * VIEW_Z_POS; }, false ), Fibers.FiberBucket.Manual );
		while( fadeInFiber.Step() )
			yield return null;

		animatingOverlay = false;

		if( OnViewTransitioned != null )
			OnViewTransitioned( this, TransitionType.ViewDidAppear, overlay );

		overlay.gameObject.SendMessage("ViewAppear", SendMessageOptions.DontRequireReceiver);

		if( oldTop != null )
				oldTop.gameObject.SendMessage("ViewIsOverlaid", SendMessageOptions.DontRequireReceiver);

		// Closing also waits for animatingOverlay. An overlay stacked above this one may still be
		// fading, and starting a second fade now would overlap it.
		while (overlay.IsModal || animatingOverlay )
			yield return null;

		animatingOverlay = true;

		if( OnViewTransitioned != null )
			OnViewTransitioned( this, TransitionType.ViewWillDisappear, overlay );

			overlay.gameObject.SendMessage("ViewWillDisappear", SendMessageOptions.DontRequireReceiver);

		if( oldTop != null )
				oldTop.gameObject.SendMessage("ViewWillBeTop", SendMessageOptions.DontRequireReceiver);


		// The overlay is still on the stack here, so the view that fades back in is the entry just
		// below it (Count - 2). It is null when this overlay is the only entry.
		Fibers.Fiber fadeOutFiber = new Fibers.Fiber( FadeViews(overlay, overlayStack.Count > 1 ? overlayStack[overlayStack.Count - 2].view : null, () => { }, true), Fibers.FiberBucket.Manual );
		while( fadeOutFiber.Step() )
			yield return null;

		// The callback runs after the fade-out but before the entry is removed, so TopView still
		// returns this overlay while the callback runs.
		if( callback != null )
			callback( overlay.ModalResult );

		if( OnViewTransitioned != null )
			OnViewTransitioned( this, TransitionType.ViewDidDisappear, overlay );
		overlay.gameObject.SendMessage("ViewDisappear", SendMessageOptions.DontRequireReceiver);

		// Removal destroys the entry's root object, which is the camera holder and the view's
		// parent. ViewDisappear is therefore sent before this call.
		RemoveFromOverlayStack(overlay);

		// The flag is cleared only by the overlay that set it.
		if( overlay.BlockAllViews )
			BlockAllViews = false;

		if( oldTop != null )
				oldTop.gameObject.SendMessage("ViewIsTop", SendMessageOptions.DontRequireReceiver);

		animatingOverlay = false;
	}

	/// <summary>
	/// Shows the modal overlay.
	/// </summary>
	/// <returns>The modal overlay coroutine.</returns>
	/// <param name="viewName">View name.</param>
	/// <param name="initializeParameter">Initialize parameter.</param>
	/// <param name="transitionMode">Transition mode.</param>
	/// <param name="callback">Callback.</param>
	public IEnumerator ShowModalOverlayCr(string viewName, object initializeParameter, TransitionMode transitionMode, ModalEvent callback)
	{
		IEnumerator inner = ShowModalOverlayCr(View.Load(viewName, initializeParameter, this), transitionMode, callback );
		while (inner.MoveNext())
			yield return null;
	}

	/// <summary>
	/// Removes the all from overlay stack.
	/// </summary>
	public void RemoveAllFromOverlayStack()
	{
		while (overlayStack.Count > 0)
		{
			// Index 0 is destroyed repeatedly until the list is empty. This path skips fades,
			// lifecycle messages and MoveOverlayBackground, so the background keeps its last
			// state.
			Object.DestroyObject(overlayStack[0].rootObject);
			overlayStack.RemoveAt(0);
		}

		EmitTopViewChanged();
	}

	/// <summary>
	/// Destroys a View object quickly, bypassing the fadeout.
	/// Useful for old views we no longer need that aren't 
	/// top-level actors.
	/// </summary>
	/// <param name="v">The view to destroy.</param>
	public void PopAndDestroyImmediately(View v)
	{
		// Views are notified in order: ViewWillDisappear here, then ViewDisappear in DestroyView.
		// A null view makes both steps do nothing.
		if( v != null)
				v.SendMessage("ViewWillDisappear", SendMessageOptions.DontRequireReceiver);

		DestroyView( v );
	}

	/// <summary>
	/// Fades out vignette.
	/// </summary>
	/// <returns>The vignette coroutine.</returns>
	public IEnumerator FadeOutVignetteCr()
	{
		IEnumerator inner = FadeVignetteToCr( 0.0f );
		while (inner.MoveNext())
			yield return inner.Current;
	}
	
	/// <summary>
	/// Fades in vignette.
	/// </summary>
	/// <returns>The vignette coroutine.</returns>
	public IEnumerator FadeInVignetteCr()
	{
		IEnumerator inner = FadeVignetteToCr( 1.0f );
		while (inner.MoveNext())
			yield return inner.Current;
	}
	
	/// <summary>
	/// Fades the vignette to an amount.
	/// </summary>
	/// <param name="amount">Amount.</param>
	public IEnumerator FadeVignetteToCr( float amount )
	{
		float timer = 0.0f;
		while (timer < DIPFADE_DURATION)
		{
			timer += DeltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Gets the view prefab.
	/// </summary>
	/// <returns>The view prefab.</returns>
	/// <param name="name">Name.</param>
	public View GetViewPrefab(string name)
	{
		// Only the part after the last '/' is matched, and the match ignores case. "Menus/Shop"
		// and "shop" both find a prefab named "Shop". The first match in the list wins.
		int lastSlashPos = name.LastIndexOf('/');
		if (lastSlashPos != -1)
			name = name.Substring(lastSlashPos + 1);
		
		foreach(View v in views)
		{
			if (v != null
			 && v.name.ToLower() == name.ToLower())
			{
				return v;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Returns true if this instance has a view that's an overlay.
	/// </summary>
	/// <returns>A value indicating whether this instance has an overlay.</returns>
	public bool HasOverlay()
	{
		return overlayStack.Count > 0;
	}

	#endregion

	#region Events

	/// <summary>
	/// Raised when one view finishes fading.
	/// </summary>
	public event ViewFadedEvent OnViewFaded;

	/// <summary>
	/// Raised when a view goes through one phase of its lifecycle.
	/// </summary>
	public event ViewTransitionEvent OnViewTransitioned;

	/// <summary>
	/// Raised when the top view changes.
	/// </summary>
	public event ViewManagerEvent TopViewChanged;

	#endregion

	#region Private Methods

	/// <summary>
	/// Adjusts the view and camera size.
	/// </summary>
	/// <param name="overlay">Overlay.</param>
	void AdjustViewAndCamSize(StackEntry overlay)
	{
		Rect viewRect = new Rect();
		viewRect.x = 0.0f;
		viewRect.y = ViewAlignTopWhenAdjusted ? 0.0f : ViewHeightAdjust;
		viewRect.width = Screen.width;
		viewRect.height = Screen.height - ViewHeightAdjust;

		overlay.rootObject.camera.pixelRect = viewRect;
	}

	/// <summary>
	/// Awakes this instance, calculating the logical size and creating the overlay background.
	/// </summary>
	void Awake()
	{
		CalculateLogicalSize();
		CreateOverlayBackground();
	}

	/// <summary>
	/// Calculates the logical size.
	/// </summary>
	void CalculateLogicalSize()
	{
		// Adjust height and update the logical size
		if (aspectViewAdjusting == AspectAdjustMode.AdjustWidthOrHeightByReferenceSize)
		{
			// The reference aspect is 3.2 / 4.8 ≈ 0.667. A 1080x1920 portrait screen (0.5625) is
			// narrower, so it takes the height branch. A 4:3 landscape screen is wider and takes
			// the width branch.
			float aspect = (float) Screen.width / Screen.height;
			float refAspect = REFERENCE_VIEW_SIZE.x / REFERENCE_VIEW_SIZE.y;

			if (aspect > refAspect)
			{
				LogicalSize = UIUtility.AdjustWidthForScreenAspect(REFERENCE_VIEW_SIZE, ViewHeightAdjust);
			}
			else
			{
				LogicalSize = UIUtility.AdjustHeightForScreenAspect(REFERENCE_VIEW_SIZE, ViewHeightAdjust);
			}
		}
		else
		{
			LogicalSize = UIUtility.AdjustHeightForScreenAspect(REFERENCE_VIEW_SIZE, ViewHeightAdjust);
		}
	}

	/// <summary>
	/// Checks for screen change.
	/// </summary>
	void CheckForScreenChange()
	{
		// The stored height already has the adjust subtracted. A change to ViewHeightAdjust alone
		// therefore counts as a screen change.
		if( lastScreenWidth != Screen.width || lastScreenHeight != (Screen.height - ViewHeightAdjust) || lastAlignTopWhenAdjusted != ViewAlignTopWhenAdjusted )
		{
			// The handler runs before the cached values are updated. If it throws, the same change
			// is detected again on the next frame.
			OnScreenSizeChanged(new Vector2(Screen.width, Screen.height - ViewHeightAdjust));
			lastScreenWidth = Screen.width;
			lastScreenHeight = Screen.height - ViewHeightAdjust;
			lastAlignTopWhenAdjusted = ViewAlignTopWhenAdjusted;
		}
	}

	/// <summary>
	/// Creates a stack entry.
	/// </summary>
	/// <param name="v">The view.</param>
	/// <param name="layerNumber">Layer number.</param>
	/// <param name="isMainView">If set to <c>true</c> is main view.</param>
	StackEntry CreateEntry(View v, int layerNumber, bool isMainView)
	{
		StackEntry overlay = new StackEntry();
		overlay.rootObject = new GameObject("Overlay_" + layerNumber, typeof(Camera), typeof(UICamera));
		overlay.rootObject.transform.parent = transform;
		overlay.view = v;
		overlay.view.transform.parent = overlay.rootObject.transform;
		overlay.view.transform.localPosition = Vector3.forward * VIEW_Z_POS;
		// Layer is 21 + index. Unity has only layers 0 to 31, so index 10 (layer 31) is the
		// highest entry that gets a valid layer and mask bit.
		int viewLayer = FIRST_OVERLAY_LAYER + layerNumber;
		int viewMask = 1 << viewLayer;
		// The view's objects, its lights and the camera mask all share one bit. Each camera then
		// renders and takes input for its own entry only.
		UIUtility.SetGameObjectLayerRecursively(overlay.view.transform, viewLayer);
		UIUtility.SetLightsCullingMaskRecursively( overlay.view.transform, viewMask );

		Camera cam = overlay.rootObject.GetComponent<Camera>();
		cam.orthographic = true;
		cam.near = 0.0f;
		cam.far = CAMERA_FAR_PLANE;
		cam.cullingMask = viewMask;
		// The camera clears depth only, so each entry draws over the ones below without erasing
		// them.
		cam.clearFlags = CameraClearFlags.Depth;
		cam.backgroundColor = v.backgroundColor;
		// A higher depth renders later. The entry at index n draws above every lower index.
		cam.depth = OVERLAY_CAM_START_DEPTH + layerNumber;
		cam.transparencySortMode = TransparencySortMode.Orthographic;

		UICamera ngui = overlay.rootObject.GetComponent<UICamera>();
		ngui.eventReceiverMask = viewMask;
		ngui.useKeyboard =
		ngui.useController = false;

		// Root objects are spread 10 units apart along x, so entries do not overlap in world
		// space. Entry 0 sits at x -10, entry 1 at 0 and entry 2 at 10.
		Vector3 bgPos = Vector3.right * (layerNumber - 1) * 10f;
		overlay.rootObject.transform.localPosition = bgPos;

		// Create a UIContainer to scale the NGUI view container
		overlay.rootObject.AddComponent<UIContainer>().layoutChildren = true;

		return overlay;
	}

	/// <summary>
	/// Creates the overlay background.
	/// </summary>
	void CreateOverlayBackground()
	{
		Texture2D tex = new Texture2D(1, 1);
		tex.SetPixel(0, 0, Color.white);
		tex.Apply();
		overlayBackground = new GameObject("OverlayBackground", typeof(BoxCollider)).transform;
		overlayBackground.parent = transform;
		overlayBackground.localPosition = Vector3.zero;
		// The background starts on the first overlay layer. MoveOverlayBackground moves it to the
		// top entry's layer so only that camera sees it and its collider.
		overlayBackground.gameObject.layer = FIRST_OVERLAY_LAYER;
	}

	/// <summary>
	/// Destroys a view, notifying it first that it disappears.
	/// </summary>
	void DestroyView(View v)
	{
		if (v != null)
		{
			v.SendMessage("ViewDisappear", SendMessageOptions.DontRequireReceiver);
			v.Manager = null;
			// Manager is cleared before destruction, so the view no longer refers to this manager.
			GameObject.DestroyObject(v.gameObject);
		}
	}

	/// <summary>
	/// Emits the top view changed event.
	/// </summary>
	void EmitTopViewChanged()
	{
		if (TopViewChanged != null)
			TopViewChanged(this);
	}

	/// <summary>
	/// Fades the specified views on a coroutine.
	/// </summary>
	/// <returns>The enumerator of the fade coroutine.</returns>
	/// <param name="fadeOut">The view we fadeout.</param>
	/// <param name="fadeIn">The view we fade in.</param>
	/// <param name="firstFrameEvent">Event to fire after the first frame (where we do stuff while we j
	/// just have one view, e.g. when modal overlay is created and has a slide effect.</param>
	/// <param name="isBeingKilled">Is the overlay being killed?</param>
	IEnumerator FadeViews(View fadeOut, View fadeIn, View.FirstFrameEvent firstFrameEvent, bool isBeingKilled)
	{
		if (fadeOut != null || fadeIn != null)
		{
			// Do final checks for special popover state
			View savedFadeIn = fadeIn, savedFadeOut = fadeOut;
			// A pop-up coming in keeps the view below it visible. A pop-up going out does not
			// refade the view below it. A view may also opt out of its own fade through
			// DisableFadeIn or DisableFadeOut.
			if(
				((fadeIn != null) &&  fadeIn.IsPopUp && ! isBeingKilled)
			||((fadeOut != null) && fadeOut.IsPopUp)
			||(fadeIn != null && fadeIn.DisableFadeIn)
			||(fadeOut != null && fadeOut.DisableFadeOut) )
			{
				if(((fadeIn != null) &&  fadeIn.IsPopUp && ! isBeingKilled))
					fadeOut = null;
				
				if((fadeOut != null) && fadeOut.IsPopUp)
					fadeIn = null;
				
				if (fadeIn != null && fadeIn.DisableFadeIn)
					fadeIn = null;
				
				if (fadeOut != null && fadeOut.DisableFadeOut)
					fadeOut = null;
			}
			
			if (fadeIn != null)
			{
				foreach(StackEntry e in Stack)
				{
					if (e.view == fadeIn)
					{
						// The bottom entry is only shown or hidden when HideShowTopOverlay is set.
						// Otherwise it stays active under every overlay.
						if ((e != Stack[0]) || HideShowTopOverlay)
							e.rootObject.active = true;
						break;
					}
				}
			}
			if (OnViewFaded != null)
				OnViewFaded(this, FadeInOutType.ViewWillFade, savedFadeIn, savedFadeOut);
			

			// When both fades are dropped, the first-frame callback must still run here. Otherwise
			// an incoming overlay would stay parked off to the side.
			if (fadeIn == null && fadeOut == null)
			{
				if (firstFrameEvent != null)
					firstFrameEvent();
			}
			else if (fadeOut == null)
				// There's a more reliable way of doing this caching the durations, if we want.
				yield return FiberHelper.RunIEnumerator(fadeIn.Fade(IViewFadeDirection.In, firstFrameEvent));
			else if (fadeIn == null)
				yield return FiberHelper.RunIEnumerator(fadeOut.Fade(IViewFadeDirection.Out, firstFrameEvent));
			else
				yield return FiberHelper.RunIEnumerator( FiberHelper.Compound(
					fadeOut.DelayBeforeNextViewFadeIn <= 0.0f
					? fadeIn.Fade(IViewFadeDirection.In, firstFrameEvent)
					: FiberHelper.Combine(
						FiberHelper.Wait(fadeOut.DelayBeforeNextViewFadeIn),
						fadeIn.Fade(IViewFadeDirection.In, firstFrameEvent)),
					fadeOut.Fade(IViewFadeDirection.Out, firstFrameEvent) ));
			
			if (fadeOut != null)
			{
				foreach(StackEntry e in Stack)
				{
					if (e.view == fadeOut)
					{
						// The outgoing entry is deactivated only after its fade completes, so it
						// stays visible throughout.
						if ((e != Stack[0]) || HideShowTopOverlay)
							e.rootObject.active = false;
						break;
					}
				}
			}
			
			if (OnViewFaded != null)
				OnViewFaded(this, FadeInOutType.ViewDidFade, savedFadeIn, savedFadeOut);
		}
	}

	/// <summary>
	/// Returns the index of the specified overlay.
	/// </summary>
	int IndexOfOverlayInStack(View v)
	{
		for (int i = 0; i < overlayStack.Count; i++)
		{
			if (overlayStack[i].view == v)
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Moves the overlay background.
	/// </summary>
	void MoveOverlayBackground()
	{
		if (overlayStack.Count > 0)
		{
			overlayBackground.gameObject.layer = FIRST_OVERLAY_LAYER + (overlayStack.Count - 1);
			// The background sits 100 units (VIEW_Z_POS * 5) behind the top entry's root, so it
			// renders behind that view and in front of lower entries.
			overlayBackground.transform.position = overlayStack[overlayStack.Count - 1].rootObject.transform.position + new Vector3(0.0f, 0.0f, VIEW_Z_POS * 5);
			// It is scaled 10% past the logical size so its edges stay off screen.
			overlayBackground.transform.localScale = new Vector3(LogicalSize.x, LogicalSize.y, 0.1f) * 1.1f;
		}
		
		// The background is only shown when there are at least two entries and the top view does
		// not let clicks pass through. A single entry never gets it.
		overlayBackground.gameObject.SetActiveRecursively(EnableBackgroundOnModal && overlayStack.Count > 1 && TopView != null && !TopView.CanClickThrough);
	}

	/// <summary>
	/// Raises the screen size changed event.
	/// </summary>
	/// <param name="newSize">New size.</param>
	void OnScreenSizeChanged(Vector2 newSize)
	{
		CalculateLogicalSize();
		// This enforces minimumViewSize per axis. The default of zero leaves the computed size
		// unchanged.
		LogicalSize = new Vector2(Mathf.Max(minimumViewSize.x, LogicalSize.x), Mathf.Max(minimumViewSize.y, LogicalSize.y));

		foreach (StackEntry overlay in overlayStack)
		{
			AdjustViewAndCamSize(overlay);
		}

		// Update the overlay background scale, position
		if (overlayStack.Count > 0)
		{
			StackEntry topView = overlayStack[overlayStack.Count - 1];
			Camera cam = topView.rootObject.GetComponent<Camera>();
			float ar = newSize.x / newSize.y;
			// The background fills the top camera's view. It is twice the orthographic size high,
			// and that height times the aspect ratio wide.
			overlayBackground.transform.localScale = new Vector3(cam.orthographicSize * ar * 2.0f, cam.orthographicSize * 2.0f, 1.0f);
		}
	}

	/// <summary>
	/// Removes the specified view from stack of overlays.
	/// </summary>
	void RemoveFromOverlayStack(View v)
	{
		int pos = IndexOfOverlayInStack(v);
		if (pos >= 0)
		{
			Object.DestroyObject(overlayStack[pos].rootObject);
			overlayStack.RemoveAt(pos);
			// The background and listeners are updated only when the view was actually found.
			// Removing an unknown view does nothing.
			MoveOverlayBackground();
			EmitTopViewChanged();
		}
	}

	/// <summary>
	/// Smooths interpolation parameter.
	/// </summary>
	float SmoothLerp(float t)
	{
		return Mathf.SmoothStep(0.0f, 1.0f, Mathf.Pow(Mathf.Clamp(t, 0.0f, 1.0f), 0.2f));
	}

	/// <summary>
	/// Start this instance and hide the overlay background.
	/// </summary>
	void Start()
	{
		// The background is hidden until the first MoveOverlayBackground call with enough entries.
		overlayBackground.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Raises the update event.
	/// </summary>
	void Update()
	{
		UpdateDeltaRealTime();
		CheckForScreenChange();
		if (slideTimeRemaining > 0.0f)
		{
			slideTimeRemaining -= DeltaTime;
		}
	}

	/// <summary>
	/// Updates the delta real time.
	/// </summary>
	void UpdateDeltaRealTime()
	{
		// Clamp each game frame to 100ms of real time to leave some buffer for
		// when UI stalls, e.g., Nook initializing etc.
		float time = Time.realtimeSinceStartup;
		// A stall counts as at most 0.1 seconds. A 2-second hitch advances the fades by only 0.1
		// seconds, so they do not skip to the end.
		cachedDeltaRealTime = Mathf.Min(time - lastRealTimePassed, 0.1f);
		lastRealTimePassed = time;
	}
	#endregion

	#region Public Vars

	/// <summary>
	/// Gets or sets the aspect adjusting.
	/// </summary>
	/// <value>The aspect adjusting.</value>
	public AspectAdjustMode AspectViewAdjusting
	{
		get { return aspectViewAdjusting; }
		set
		{
			aspectViewAdjusting = value;
			// The size is recomputed at once, using the full screen height for the background
			// scale.
			OnScreenSizeChanged(new Vector2(Screen.width, Screen.height));
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="ViewManager"/> blocks all views.
	/// </summary>
	/// <value><c>true</c> if block all views; otherwise, <c>false</c>.</value>
	public bool BlockAllViews { get; private set; }

	/// <summary>
	/// Gets the camera of the top overlay.
	/// </summary>
	public Camera TopCamera
	{
		get
		{
			// With an empty stack the main camera stands in as the top camera.
			if (overlayStack.Count == 0)
				return Camera.main;
			return overlayStack[overlayStack.Count - 1].rootObject.camera;
		}
	}

	/// <summary>
	/// Returns the top of the stack of views.
	/// </summary>
	public View TopView
	{
		get
		{
			if (overlayStack.Count == 0)
				return null;
			return overlayStack[overlayStack.Count - 1].view;
		}
	}

	/// <summary>
	/// Gets a value indicating whether to align the top when we adjust our view height.
	/// </summary>
	/// <value><c>true</c> if the view align top is adjusted; otherwise, <c>false</c>.</value>
	public bool ViewAlignTopWhenAdjusted { get; private set; }

	/// <summary>
	/// Gets the amount of overlays that are being rendered in addition to the main menu.
	/// </summary>
	/// <value>The count of overlays.</value>
	public int ViewCount { get { return overlayStack.Count; } }
	
	/// <summary>
	/// Height adjustment. Used by some legacy games.
	/// </summary>
	public int ViewHeightAdjust { get; private set; }

	#endregion

	#region Public Properties

	/// <summary>
	/// Gets the delta time.
	/// </summary>
	float DeltaTime { get { return cachedDeltaRealTime; } }

	/// <summary>
	/// Gets the logical size of the view manager.
	/// </summary>
	/// <value>The size of the logical.</value>
	public Vector2 LogicalSize { get; private set; }

	/// <summary>
	/// Gets the stack of views used by this view manager.
	/// </summary>
	/// <value>The stack.</value>
	public List<StackEntry> Stack { get { return overlayStack; } }

	#endregion

	#region Public Variables

	/// <summary>
	/// Enables the background on modal overlay. Default is on.
	/// </summary>
	public bool EnableBackgroundOnModal = true;

	/// <summary>
	/// Sets the minimum view size.
	/// </summary>
	public Vector2 minimumViewSize = Vector2.zero;

	/// <summary>
	/// The overlay background alpha.
	/// </summary>
	public float overlayBackgroundAlpha = 0.4f;

	/// <summary>
	/// Hides or shows the overlay on the top of the stack.
	/// </summary>
	public bool HideShowTopOverlay;

	/// <summary>
	/// The overlay transition time.
	/// </summary>
	public float overlayTransitionTime = SLIDE_TIME;

	/// <summary>
	/// The views.
	/// </summary>
	[HideInInspector, SerializeField]
	public List<View> views;

	#endregion

	#region Nested Types

	/// <summary>
	/// An entry in the stack of views: the root object holding the camera and the view itself.
	/// </summary>
	public class StackEntry
	{
		public GameObject rootObject;
		public View view;
	}

	#endregion

	#region Delegates

	/// <summary>
	/// Modal event.
	/// </summary>
	public delegate void ModalEvent(object modalResult);

	/// <summary>
	/// View fade event.
	/// </summary>
	public delegate void ViewFadedEvent(
		ViewManager viewManager,
		FadeInOutType fadeInOutType,
		View fadeIn,
		View fadeOut);

	/// <summary>
	/// View transition event.
	/// </summary>
	public delegate void ViewTransitionEvent(
		ViewManager viewManager,
		TransitionType transitionType,
		View view);

	/// <summary>
	/// Event for operations on the ViewManager.
	/// </summary>
	public delegate void ViewManagerEvent(ViewManager viewManager);

	#endregion

	#region Enums

	/// <summary>
	/// The phases of a view fade.
	/// </summary>
	public enum FadeInOutType
	{

		/// <summary>
		/// View will fade meaning we see it fading into the screen.
		/// </summary>
		ViewWillFade,

		/// <summary>
		/// View did fade meaning we've completed the fade of the view and are left with my rendering it.
		/// </summary>
		ViewDidFade
	}

	/// <summary>
	/// Describes how the view is going to fade (transition modes, end mode, etc.)
	/// </summary>
	public enum TransitionMode
	{
		/// <summary>
		/// Scale-only transition; the view will just fade in/out while scaling.
		/// </summary>
		Scale,

		/// <summary>
		/// Transition in from the top-left to just in the middle.
		/// </summary>
		InFromTop,

		/// <summary>
		/// Transition in from the bottom going to the midle.
		/// </summary>
		InFromBottom,

		/// <summary>
		/// Transition in from the left-bottom to just in the middle.
		/// </summary>
		InFromLeft,

		/// <summary>
		/// Transition in from the top-right to just in the middle.
		/// </summary>
		InFromRight
	}

	/// <summary>
	/// The four phases a view goes through as it is shown and closed.
	/// </summary>
	public enum TransitionType
	{

		/// <summary>
		/// View will fade meaning we see it fading into the screen.
		/// </summary>
		ViewWillAppear,

		/// <summary>
		/// View did fade meaning we've completed the fade of the view and are left with my rendering it.
		/// </summary>
		ViewDidAppear,
		
		/// <summary>
		/// The view is no longer visible.
		/// </summary>
		ViewWillDisappear,

		/// <summary>
		/// The view will be closed.
		/// </summary>
		ViewDidDisappear
	}

	/// <summary>
	/// Aspect adjust mode.
	/// </summary>
	public enum AspectAdjustMode
	{
		/// <summary>
		/// The adjust the height so the UI is correct.
		/// </summary>
		AdjustHeight,

		/// <summary>
		/// Adjust the width one of the dimensions so everything is adjusted correctly.
		/// </summary>
		AdjustWidthOrHeightByReferenceSize
	};
	#endregion

	#region Private Variables

	private const float SLIDE_TIME = 0.3f;
	private const int OVERLAY_CAM_START_DEPTH = 10;
	/// <summary>
	/// The Z distance in front of each entry camera where views are placed. The background uses
	/// five times this value.
	/// </summary>
	private const int VIEW_Z_POS = 20;
	private const int CAMERA_FAR_PLANE = 100;

	/// <summary>
	/// The size of the view.
	/// </summary>
	readonly Vector2 REFERENCE_VIEW_SIZE = new Vector2(3.2f, 4.8f);

	/// <summary>
	/// The time remaining during the slide animation.
	/// </summary>
	private float slideTimeRemaining;

	/// <summary>
	/// The overlay stack.
	/// </summary>
	private List<StackEntry> overlayStack = new List<StackEntry>();

	/// <summary>
	/// The notification layer, a special view used to display notifications to the user.
	/// </summary>
	StackEntry notificationLayer;

	/// <summary>
	/// The overlay background.
	/// </summary>
	Transform overlayBackground;

	/// <summary>
	/// The first overlay layer is where we start placing the overlay on the manager gameobject's children.
	/// </summary>
	readonly int FIRST_OVERLAY_LAYER = 21;

	/// <summary>
	/// The fade dip duration.
	/// </summary>
	readonly float DIPFADE_DURATION = 0.2f;

	/// <summary>
	/// The last screen width.
	/// </summary>
	int lastScreenWidth;

	/// <summary>
	/// The last screen height.
	/// </summary>
	int lastScreenHeight;

	/// <summary>
	/// The last real time in seconds passed. Used to calculate cached delta.
	/// </summary>
	float lastRealTimePassed;

	/// <summary>
	/// The last value for align top height adjust.
	/// </summary>
	private bool lastAlignTopWhenAdjusted;

	/// <summary>
	/// The cached delta for this frame.
	/// </summary>
	float cachedDeltaRealTime;

	/// <summary>
	/// This defaults to AdjustHeight, the first value of the enum.
	/// </summary>
	AspectAdjustMode aspectViewAdjusting;

	/// <summary>
	/// Animating overlay effect to prevent another overlay being added.
	/// </summary>
	bool animatingOverlay;


	#endregion

}
