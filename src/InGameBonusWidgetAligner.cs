/*
 * Stacks bonus widgets vertically, in the order they begin animating, and glides them toward their
 * slots. Each frame, widgets that stopped animating are dropped from the active list and newly
 * animating ones are snapped to the next free slot. Then every active widget lerps toward the slot
 * matching its list index, which closes gaps left by removed widgets.
 */
using System.Collections.Generic;
using UnityEngine;

public class InGameBonusWidgetAligner : MonoBehaviour
{
	private List<InGameBonusWidget> activeWidgets;
	public InGameBonusWidget[] widgets;

	public Transform startPosition;
	public Transform scoreCenterPivot;

	private void Awake()
	{
		activeWidgets = new List<InGameBonusWidget>();
		
		foreach (InGameBonusWidget widget in widgets)
		{
			widget.moveOffCurve = scoreCenterPivot;
			widget.OnShown += HandleItemOnShown;
			widget.Initialize();
		}
	}
	
	private Vector3 GetTargetPosition(int index)
	{
		Vector3 targetPosition = Vector3.zero;

		// Slots are 75 units apart downward; for example, index 2 gives (0, -150, 0).
		targetPosition += new Vector3(0, -75 * index, 0);

		return targetPosition;
	}

	private void HandleItemOnShown(InGameBonusWidget widget)
	{
	}

	private void Update()
	{
		for (int a = 0; a < widgets.Length; a++)
		{
			InGameBonusWidget widget = widgets[a];
			
			if (!widget.IsAnimating)
			{
				if (activeWidgets.Contains(widget))
				{
					activeWidgets.Remove(widget);				
				}
			}
			else
			{
				if (!activeWidgets.Contains(widget))
				{
					widget.transform.localPosition = GetTargetPosition(activeWidgets.Count);
					activeWidgets.Add(widget);
				}
			}
			
		}
		
		for (int a = 0; a < activeWidgets.Count; a++)
		{
			InGameBonusWidget widget = activeWidgets[a];
			// Lerp factor 6 × deltaTime moves each widget a fraction of the remaining distance per
			// frame.
			widget.transform.localPosition = Vector3.Lerp(widget.transform.localPosition, GetTargetPosition(a), Time.deltaTime*6);
		}
	}
}
