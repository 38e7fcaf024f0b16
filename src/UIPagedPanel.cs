using UnityEngine;

public class UIPagedPanel : UIContainer
{
	// Pages are horizontal now
	public int numPages = 0;
	int currentPage = 0;
	bool dragging = false;
	
	float speed = 0;
	float SNAP_SPEED = 10;
	float SWIPE_THRESHOLD = 10;
	float TAP_THRESHOLD = 20;
	Vector2 totalDelta;
	UIContainer innerPanel;
	public Material depthMaskMaterial;
	
	// Page indicator dots
	public Instantiator2 PanelDots;
	PanelDots pageDots;
	
	// For optimization
	float pageWidth { get { return size.x; } }
	
	public int Page
	{
		get {return currentPage;}
		set
		{
			if(currentPage != value)
			{
				// Stored clamped to 0..numPages-1, and the dots are updated at the same time.
				currentPage = Mathf.Clamp(value, 0, numPages-1);
					
				if(pageDots != null)
					pageDots.ActivePage = currentPage;
			}
		}
	}

    public void AddChild(GameObject child)
    {
        // Content must go under innerPanel, which exists only after Awake in play mode.
        child.transform.parent = innerPanel.transform;
    }
	
	protected override void Awake ()
	{
		base.Awake();
		
		// Play mode only, so the edit-mode hierarchy is not restructured.
		if(Application.isPlaying)
		{
			// Add a child panel that contains everything
			// so we can separate layout from motion
			
			// First, accumulate array of children so we can move them
			// once our inner panel is created
			System.Collections.Generic.List<Transform> children = new System.Collections.Generic.List<Transform>();
			// Children are collected first because reparenting while enumerating the transform
			// would change the enumeration.
			foreach(Transform child in transform)
			{
				children.Add(child);
			}
			
			if(Application.isPlaying)
			{
				// Create a new panel to put children into
				innerPanel = new GameObject("innerPanel", typeof(UIContainer)).GetComponent<UIContainer>();
				innerPanel.transform.parent = transform;
				innerPanel.transform.localPosition = Vector3.zero;
				
				// Add them all into our inner panel
				foreach(Transform child in children)
				{
					child.parent = innerPanel.transform;
				}
				
				// Get current scale, to convert mouse pixel coordinates to container coordinates
				Vector2 initialScale = ScreenToContainerDelta(Vector2.one);
				SWIPE_THRESHOLD *= initialScale.x;
				TAP_THRESHOLD *= initialScale.x;
			}
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		// Convert input coordinates
		delta = ScreenToContainerDelta(delta);
			
		totalDelta += delta;
		
		if(!dragging)
		{
			// The delta that starts a drag moves nothing. Motion begins from the next delta.
			if(totalDelta.magnitude > 0.1f)
				dragging = true;
		}
		else
		{	
			Transform xform = innerPanel.transform;
			xform.localPosition += new Vector3(delta.x,0,0);
			
			// Running average that halves older deltas. For example, deltas 8 then 4 give speeds 4
			// then 4.
			speed = (speed + delta.x)*0.5f;
		}
	}
	
	void OnPress(bool pressed)
	{
		if(pressed)
		{
			totalDelta = Vector2.zero;
		}
	}
	
	void OnReleaseAtPos(Vector2 pos)
	{
		int oldPage = currentPage;
		
		// Negative speed means a leftward swipe, which leads to the next page. If snapping lands
		// on the same page, one step is forced.
		if(speed < -SWIPE_THRESHOLD)
		{
			Page = SnapToPage(innerPanel.transform.localPosition.x);
			
			// We always want to go to the next page if its a swipe
			if(oldPage == Page)
				Page = Page + 1;
		}
		else if(speed > SWIPE_THRESHOLD)
		{
			Page = SnapToPage(innerPanel.transform.localPosition.x);
			
			// We always want to go to the next page if its a swipe
			if(oldPage == Page)
				Page = Page - 1;
		}
		else if(!dragging)
		{
			// Get screen point
			UICamera cam = UICamera.FindCameraForLayer(gameObject.layer);
			Ray ray = cam.camera.ScreenPointToRay(pos);
			
			RaycastHit result;
			if(Physics.Raycast(ray, out result))
			{				
				// Send out an on-click message
				result.collider.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		dragging = false;
	}
	
	Vector2 ScreenToContainerDelta(Vector2 screenDelta)
	{
		Camera cam = Director.ViewManager.TopCamera;
		
		// Calcaulte x scale
		Vector3 o = cam.ScreenToWorldPoint(Vector2.zero);
		// Difference of two world points, so the result includes camera scale but not this
		// transform's scale.
		return cam.ScreenToWorldPoint(screenDelta) - o;
	}

	float Snap(float x)
	{
		// Find out larger then this page
		float pageWidth = size.x;
		
		int page = Mathf.Clamp(Mathf.RoundToInt(x/pageWidth), numPages, 0);
		return pageWidth*page;
	}
	
	public void SnapPageScroll()
	{
		Vector3 newPos = innerPanel.transform.localPosition;
		newPos.x = currentPage*-pageWidth;
		innerPanel.transform.localPosition = newPos; 
	}
	
	int SnapToPage(float x)
	{
		return Mathf.Clamp(Mathf.RoundToInt(x/-pageWidth), 0,numPages);
	}
	
	void Update()
	{
        if (Application.isPlaying)
        {

            // Get the real container
            if (this.PanelDots != null && pageDots == null &&
                this.PanelDots != null &&
                this.PanelDots.GetInstance() != null)
            {
                pageDots = this.PanelDots.GetInstance().GetComponent<PanelDots>();
            }


            if (pageDots != null)
            {
                // Update active page
                if (pageDots.NumberOfPages != numPages)
                    pageDots.NumberOfPages = numPages;

                if (pageDots.ActivePage != currentPage)
                    pageDots.ActivePage = currentPage;
            }


            // If not currently dragging snap to nearest page
            if (!dragging)
            {
                Vector3 newPos = innerPanel.transform.localPosition;

                float targ = currentPage * -pageWidth;
                // Eases by a fraction of the remaining distance each frame: deltaTime*10, about
                // 1/6 at 60 fps.
                newPos.x += ((targ - newPos.x) * Time.deltaTime * SNAP_SPEED);
                innerPanel.transform.localPosition = newPos;
            }

            // Reset the swipe speed when not dragging
            if (!dragging)
                speed = 0;
        }
    }
}
