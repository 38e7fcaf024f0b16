using UnityEngine;

/// <summary>
/// A group whose selectables are the buttons (objects with a collider) under its selection roots.
/// A move picks the nearest button that lies in the direction, weighing sideways distance double.
/// </summary>
public class ButtonGroup : AbstractGroup
{
	public override Vector2 MoveSelected(ControllerInputManager.Direction direction)
	{
		Vector2 from = this.LastSelectedCoords;
		Vector2 dir = ButtonGroup.ToVector(direction);
		Transform best = null;
		float bestScore = float.MaxValue;
		foreach (Transform current in this.activeSelectables)
		{
			if (current == this.LastSelected)
			{
				continue;
			}
			Vector3 screen = this.CurrentCamera.WorldToScreenPoint(current.position);
			Vector2 offset = new Vector2(screen.x, screen.y) - from;
			float along = Vector2.Dot(offset, dir);
			if (along <= 0f)
			{
				continue;
			}
			float score = along + 2f * Mathf.Abs(offset.x * dir.y - offset.y * dir.x);
			if (score < bestScore)
			{
				best = current;
				bestScore = score;
			}
		}
		// Nothing that way: the group is left, and the manager enters a neighbour from here.
		if (best == null)
		{
			this.IsInGroup = false;
			return from;
		}
		this.LastSelected = best;
		this.buttonIndex = this.activeSelectables.IndexOf(best);
		return this.LastSelectedCoords;
	}

	protected override void GoToCustom()
	{
		if (this.prioritySelectable != null && this.activeSelectables.Contains(this.prioritySelectable))
		{
			this.LastSelected = this.prioritySelectable;
		}
		else
		{
			this.GoToFirst();
		}
	}

	protected override void OnSelectedChanged(Transform previous, Transform current)
	{
		// The selected button is NGUI's selected object, which is how it is shown highlighted.
		if (this.IsInGroup && current != null)
		{
			UICamera.selectedObject = current.gameObject;
		}
	}

	public override void Refresh()
	{
		this.activeSelectables.Clear();
		if (this.CurrentCamera == null)
		{
			this.ViewChanged();
		}
		foreach (Transform root in this.selectionRoots)
		{
			if (root == null)
			{
				continue;
			}
			foreach (Collider collider in root.GetComponentsInChildren<Collider>())
			{
				if (collider.enabled && collider.gameObject.activeInHierarchy)
				{
					this.activeSelectables.Add(collider.transform);
				}
			}
		}
	}

	public override void ViewChanged()
	{
		UICamera uiCamera = UICamera.FindCameraForLayer(base.gameObject.layer);
		this.CurrentCamera = (uiCamera != null) ? uiCamera.camera : Camera.main;
	}

	private static Vector2 ToVector(ControllerInputManager.Direction direction)
	{
		switch (direction)
		{
		case ControllerInputManager.Direction.Left:
			return new Vector2(-1f, 0f);
		case ControllerInputManager.Direction.Right:
			return new Vector2(1f, 0f);
		case ControllerInputManager.Direction.Up:
			return new Vector2(0f, 1f);
		default:
			return new Vector2(0f, -1f);
		}
	}
}
