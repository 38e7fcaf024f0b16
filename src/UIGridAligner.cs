using UnityEngine;

/// <summary>
/// Splits the width evenly among direct UIContainer children, left to right in transform order.
/// Child heights are left as they are.
/// </summary>
[ExecuteInEditMode]
public class UIGridAligner : UIContainer 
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

			// First, find out how many container things we have
			int containerCount = 0;
			foreach(Transform child in transform)
			{
				UIContainer cont = child.GetComponent<UIContainer>();
				if(cont != null)
					++containerCount;
			}
			
			// With no container children, nothing is moved or resized.
			if(containerCount > 0)
			{
				// For example, width 300 with 3 children gives cells 100 wide, centred at -100, 0
				// and 100.
				Vector2 cellSize = new Vector2(size.x / containerCount, size.y);				
				
				int i = 0;
				foreach(Transform child in transform)
				{
					UIContainer cont = child.GetComponent<UIContainer>();
					if(cont != null)
					{	
						// Layout horizontally relative to parent
						Vector3 newPos = cont.transform.localPosition;
						newPos.x = -(size.x*0.5f) + 
							(cellSize.x*0.5f) +
							i*cellSize.x;
						
						cont.transform.localPosition = newPos;
						
						// Resize horizontally, keep the vertical size
						cont.size = new Vector2(cellSize.x, cont.size.y);
						
						// Recursively do the layout
						cont.DoLayout();
						
						++i;
					}
				}
			}
		}
	}
}
