using UnityEngine;

/// <summary>
/// Places container children side by side using each child's own width, then centres the row. Child
/// sizes are never changed, and y and z are reset to 0.
/// </summary>
[ExecuteInEditMode]
public class UIGridContainer : UIContainer
{
	public override void DoLayout()
	{
		if(layoutChildren && (size.x != 0 || size.y != 0))
		{
			// HACK: If we never set last size, set it now to be the same as the size
			// This is because we don't control Awake execution order,
			// Ideally DoLayout would run only once in Awake so we don't have to do this
			if(lastSize.x == 0 && lastSize.y == 0)
				lastSize = size;
			
			// Children are laid out horizontally passively
			Vector2 growth = Vector2.zero;
			
			foreach(Transform child in transform)
			{
				UIContainer cont = child.GetComponent<UIContainer>();
				if(cont != null)
				{
					// Each centre sits half the child's width past the running total.
					Vector3 cellPos = new Vector3(growth.x + cont.size.x*0.5f,0,0);
					
					
					cont.transform.localPosition = cellPos;
					growth.x += cont.size.x;
				}
			}
			
			// So we can center
			foreach(Transform child in transform)
			{
				UIContainer cont = child.GetComponent<UIContainer>();
				if(cont != null)
				{
					Transform xform = cont.transform;
					// For example, widths 100 and 50 give a total of 150, so centres 50 and 125
					// shift to -25 and 50.
					xform.localPosition -= new Vector3(growth.x, growth.y, 0)*0.5f;
					
					// Recursively do the layout
					cont.DoLayout();
				}
			}
		}
	}
}
