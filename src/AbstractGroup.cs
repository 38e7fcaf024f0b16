/*
 * Groups a set of selectable transforms for directional controller navigation and tracks which one
 * is selected. Subclasses fill activeSelectables in Refresh and move through it in MoveSelected.
 * EnterGroup ties these together: it records the caller's screen point, refreshes, picks a first
 * selection per behaviorOnEnter and returns that selection's screen position. Distances are
 * measured in screen pixels through CurrentCamera, which subclasses set and which has to be
 * non-null before EnterGroup or LastSelectedCoords use it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractGroup : MonoBehaviour
{
	public AbstractGroup.BehaviorOnEnter behaviorOnEnter = AbstractGroup.BehaviorOnEnter.GO_TO_CLOSEST;

	public Transform[] selectionRoots;

	public AbstractGroup[] leftGroups;

	public AbstractGroup[] rightGroups;

	public AbstractGroup[] upGroups;

	public AbstractGroup[] downGroups;

	public Transform prioritySelectable;

	/// <summary>
	/// Rebuilt by Refresh; CenterPosition, HasActiveSelectables and the GoTo methods read only this
	/// list.
	/// </summary>
	protected List<Transform> activeSelectables = new List<Transform>();

	/// <summary>
	/// Index of LastSelected in activeSelectables, set at the end of EnterGroup.
	/// </summary>
	protected int buttonIndex;

	protected Vector2 entryPoint;

	private bool isInGroup;

	private Transform lastSelected;

	public Vector3 CenterPosition
	{
		get
		{
			Vector3 sum = Vector3.zero;
			using (List<Transform>.Enumerator enumerator = this.activeSelectables.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Transform current = enumerator.Current;
					sum += current.position;
				}
			}
			return sum / this.activeSelectables.Count;
		}
	}

	public Camera CurrentCamera
	{
		get;
		protected set;
	}

	public bool HasActiveSelectables
	{
		get
		{
			return this.activeSelectables.Count > 0;
		}
	}

	public bool IsInGroup
	{
		get
		{
			return this.isInGroup;
		}
		// Only leaving the group (false) fires OnIsInGroupChanged; setting true is silent.
		protected set
		{
			this.isInGroup = value;
			if (!this.isInGroup)
			{
				this.OnIsInGroupChanged();
			}
		}
	}

	public Transform LastSelected
	{
		get
		{
			return this.lastSelected;
		}
		// Null is ignored, so a selection is kept until another transform replaces it.
		// OnSelectedChanged fires for every non-null value, even when the same transform is set
		// again.
		protected set
		{
			if (value != null)
			{
				Transform previous = this.lastSelected;
				this.lastSelected = value;
				this.OnSelectedChanged(previous, this.lastSelected);
			}
		}
	}

	public Vector2 LastSelectedCoords
	{
		get
		{
			if (this.LastSelected == null)
			{
				return Vector2.zero;
			}
			Vector3 screenPoint = this.CurrentCamera.WorldToScreenPoint(this.LastSelected.transform.position);
			return new Vector2(screenPoint.x, screenPoint.y);
		}
	}

	public virtual Vector2 EnterGroup(Vector2 screenOrigin)
	{
		this.entryPoint = screenOrigin;
		this.IsInGroup = true;
		this.Refresh();
		switch (this.behaviorOnEnter)
		{
		case AbstractGroup.BehaviorOnEnter.GO_TO_FIRST:
			this.GoToFirst();
			break;
		case AbstractGroup.BehaviorOnEnter.GO_TO_PREVIOUS:
			this.GoToPrevious();
			break;
		case AbstractGroup.BehaviorOnEnter.GO_TO_CLOSEST:
			this.GoToClosest();
			break;
		case AbstractGroup.BehaviorOnEnter.GO_TO_CUSTOM:
			this.GoToCustom();
			break;
		}
		// A selection kept by GoToPrevious that Refresh no longer lists gives -1 here.
		this.buttonIndex = this.activeSelectables.IndexOf(this.LastSelected);
		if (this.LastSelected != null)
		{
			Vector3 screenPoint = this.CurrentCamera.WorldToScreenPoint(this.LastSelected.transform.position);
			return new Vector2(screenPoint.x, screenPoint.y);
		}
		return Vector2.zero;
	}

	/// <summary>
	/// Picks the selectable whose screen position is nearest entryPoint, comparing squared
	/// distances. Example: entry (100,100) with candidates at (110,100) and (100,130) gives 100 and
	/// 900, so the first wins. On a tie the earlier list entry stays because the test is strict.
	/// With an empty list the null result is ignored by LastSelected.
	/// </summary>
	protected void GoToClosest()
	{
		Transform closestTransform = null;
		float closestSqrDistance = float.MaxValue;
		using (List<Transform>.Enumerator enumerator = this.activeSelectables.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Transform current = enumerator.Current;
				Vector3 screenPoint = this.CurrentCamera.WorldToScreenPoint(current.position);
				Vector2 screenPosition = new Vector2(screenPoint.x, screenPoint.y);
				Vector2 offset = this.entryPoint - screenPosition;
				float sqrMagnitude = offset.sqrMagnitude;
				if (sqrMagnitude < closestSqrDistance)
				{
					closestTransform = current;
					closestSqrDistance = sqrMagnitude;
				}
			}
		}
		this.LastSelected = closestTransform;
	}

	protected virtual void GoToCustom()
	{
	}

	protected void GoToFirst()
	{
		if (this.activeSelectables.Count == 0)
		{
			return;
		}
		this.LastSelected = this.activeSelectables[0];
	}

	/// <summary>
	/// Keeps the current selection if there is one, otherwise falls back to the first selectable.
	/// </summary>
	protected void GoToPrevious()
	{
		if (this.LastSelected == null)
		{
			this.GoToFirst();
		}
	}

	protected bool IsOnScreen(Transform transform)
	{
		if (this.CurrentCamera == null)
		{
			return false;
		}
		Vector3 screenPoint = this.CurrentCamera.WorldToScreenPoint(transform.position);
		// Right and top edges are exclusive: x must be below Screen.width.
		return screenPoint.x >= 0f && screenPoint.y >= 0f && screenPoint.x < Screen.width && screenPoint.y < Screen.height;
	}

	public abstract Vector2 MoveSelected(ControllerInputManager.Direction direction);

	protected virtual void OnIsInGroupChanged()
	{
	}

	protected virtual void OnSelectedChanged(Transform previous, Transform current)
	{
	}

	public abstract void Refresh();

	public abstract void ViewChanged();

	public enum BehaviorOnEnter
	{
		GO_TO_FIRST,
		GO_TO_PREVIOUS,
		GO_TO_CLOSEST,
		GO_TO_CUSTOM
	}
}
