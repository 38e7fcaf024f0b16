/*
 * Lays out a tree of size-driven containers. When `size` changes, each direct child is moved and
 * resized according to its anchors, and child containers then repeat this for their own children.
 * `lastSize` holds the size from the previous layout, and the gap between the two drives every
 * child change, so `lastSize` must be updated around each `DoLayout`. `LateUpdate` catches size
 * edits once per frame, while `SetSizeAndDoLayout` applies one at once.
 */
using UnityEngine;

public class UIContainer : MonoBehaviour
{
	public Vector2 size = new Vector2(0,0);
	public Vector2 scaleChildrenThreshold = new Vector2(0,0);
	public float scaleFactorIfParentTooSmall;
	public HorizontalAnchor HorizontalAnchor;
	public VerticalAnchor VerticalAnchor;

	public bool layoutChildren;
	
	public int depth;
	
	protected Vector2 lastSize;
	
	protected virtual void Awake()
	{
		lastSize = size;
		DoLayout();
	}
	
	public virtual void DoLayout()
	{
		if(layoutChildren && (size.x != 0 || size.y != 0))
		{
			// HACK: If we never set last size, set it now to be the same as the size
			// This is because we don't control Awake execution order,
			// Ideally DoLayout would run only once in Awake so we don't have to do this
			if(lastSize.x == 0 && lastSize.y == 0)
				lastSize = size;
			
			// The gap since the last layout, for example size (200,100) after lastSize (160,100)
			// gives (40,0).
			Vector3 sizeDiff = size - lastSize;
			lastSize = size;
			
			foreach(Transform child in transform)
			{
				Transform childToActOn = child;
				// A child with no UIContainer of its own but with an `Instantiator2` that has an
				// instance is handled through that instance's transform instead.
				if(child.GetComponent<UIContainer>() == null)
				{	
					Instantiator2 inst = child.GetComponent<Instantiator2>();
					if(inst != null && inst.GetInstance() != null)
						childToActOn = inst.GetInstance().transform;
				}
				
				UIContainer cont = childToActOn.GetComponent<UIContainer>();
				
				if(cont != null)
				{
					Vector3 posChange = Vector3.zero;
					Vector2 sizeChange = Vector2.zero;
					GetChangesFromLayout(cont.HorizontalAnchor, cont.VerticalAnchor, sizeDiff, out posChange, out sizeChange);
					
					if(scaleChildrenThreshold.y > 0 && cont.scaleFactorIfParentTooSmall > 0)
					{
						// Below the vertical threshold the child shrinks in proportion, for
						// example threshold 100, size.y 80 and factor 0.5 give 1-(20/100)*0.5 =
						// 0.9; at or above the threshold the scale is 1.
						float scale = size.y < scaleChildrenThreshold.y ? 
							1-((scaleChildrenThreshold.y - size.y)/scaleChildrenThreshold.y)*cont.scaleFactorIfParentTooSmall : 1;
						cont.transform.localScale = Vector3.one * scale;
					}
					
					// Growing the child's size before its own `DoLayout` lets that call compute
					// its own gap from its `lastSize` and pass the change further down.
					cont.size += sizeChange;
					
					Transform xform = cont.transform;
					xform.localPosition += posChange;
					
					cont.DoLayout();
				}
				
				
				UISpriteContainer ctr = childToActOn.GetComponent<UISpriteContainer>();
				if(ctr != null)
				{
					Vector3 posChange = Vector3.zero;
					Vector2 sizeChange = Vector2.zero;
					GetChangesFromLayout(ctr.HorizontalAnchor, ctr.VerticalAnchor, sizeDiff, out posChange, out sizeChange);
	
					// Whichever axis changes more is copied to the other through the current x/y
					// scale ratio, for example scale (2,1) and sizeChange (0,10) become (20,10).
					if(ctr.MaintainAspect)
					{
						Vector3 scale = ctr.transform.localScale;
						float ratio = scale.x / ctr.transform.localScale.y;
						
						if(Mathf.Abs(sizeChange.y) > Mathf.Abs(sizeChange.x))
							sizeChange.x = sizeChange.y * ratio;
						else if(Mathf.Abs(sizeChange.x) > Mathf.Abs(sizeChange.y))
							sizeChange.y = sizeChange.x * (1/ratio);
					}
					
					Transform xform = ctr.transform;
					// Sprite containers have no size field, so their size change goes into
					// localScale.
					xform.localScale += new Vector3(sizeChange.x, sizeChange.y);
					xform.localPosition += posChange;
					
					
					// Forces both scale axes down to the smaller one after the resize.
					if(ctr.Square)
					{
						Vector3 scale = ctr.transform.localScale;
						if(scale.x < scale.y)
							scale.y = scale.x;
						else 
							scale.x = scale.y;
						ctr.transform.localScale = scale;
					}
				}
			}
			
			// Update mouse focus area
			BoxCollider mouseCollider = gameObject.GetComponent<BoxCollider>();
			if(mouseCollider != null)		
				mouseCollider.size = new Vector3(size.x, size.y, mouseCollider.size.z);
		}
	}
	
	/// <summary>
	/// Edge-anchored children move by half the size change, so a parent 40 wider moves a Left child
	/// by -20 and a Right child by +20. Stretch anchors take the whole change as size, Relative
	/// takes half the vertical change, and any other anchor gets no change.
	/// </summary>
	void GetChangesFromLayout(HorizontalAnchor h, VerticalAnchor v, Vector2 changedSize, out Vector3 dtPos, out Vector2 dtSize)
	{
		dtPos = Vector3.zero;
		dtSize = Vector2.zero;
		
		switch(h)
		{
		case HorizontalAnchor.Left:
			dtPos.x -= changedSize.x * 0.5f;
			break;
		case HorizontalAnchor.Right:
			dtPos.x += changedSize.x * 0.5f;
			break;
		case HorizontalAnchor.LeftAndRight:
			dtSize.x = changedSize.x;
			break;
		}
		
		switch(v)
		{
		case VerticalAnchor.Top:
			dtPos.y += changedSize.y * 0.5f;
			break;
		case VerticalAnchor.Bottom:
			dtPos.y -= changedSize.y * 0.5f;
			break;
		case VerticalAnchor.TopAndBottom:
			dtSize.y = changedSize.y;
			break;
		case VerticalAnchor.Relative:
			dtSize.y = changedSize.y * 0.5f;
			break;
		}

	}
	
	void LateUpdate()
	{
		if(lastSize != size)
		{
			// A previous size with a zero axis is only adopted, with no layout.
			if(lastSize.x == 0 || lastSize.y == 0)
				lastSize = size;
			else
	{
				DoLayout();
				lastSize = size;
			}
		}
	}
	
	public Vector2 ScreenToContainerCoords(Vector2 screenPos)
	{
		return UICamera.FindCameraForLayer(this.gameObject.layer).camera.ScreenToWorldPoint(screenPos)
			- transform.position;
	}

    /// <summary>
    /// Sets the size for the container and recalculates child sprite sizes
    /// </summary>
    /// <param name="newSize"></param>
    public virtual void SetSizeAndDoLayout(Vector2 newSize)
    {
        // Keeping the old size lets `DoLayout` derive the child changes from the step to
        // `newSize`.
        lastSize = size;
        size = newSize;

        DoLayout();
        lastSize = size;
    }
}
