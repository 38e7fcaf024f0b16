using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a selection through the active AbstractGroups with the arrow keys (a game pad's d-pad) and
/// clicks the selected button with the pad's A button or Return. Views call RefreshGroups when what
/// is on screen changes.
/// </summary>
public class ControllerInputManager : MonoBehaviour
{
	public enum Direction
	{
		Left,
		Right,
		Up,
		Down
	}

	private static ControllerInputManager instance;

	private List<AbstractGroup> groups = new List<AbstractGroup>();

	private AbstractGroup currentGroup;

	private bool joystickPresent;

	/// <summary>
	/// Created on first use and kept across level loads.
	/// </summary>
	public static ControllerInputManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("ControllerInputManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<ControllerInputManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// True once a game pad button has been pressed.
	/// </summary>
	public bool IsJoystickPresent
	{
		get { return joystickPresent; }
	}

	/// <summary>
	/// Collects the groups that are active now and have something to select. A selection in a
	/// group that is gone is dropped; the next direction enters the first group again, which is one
	/// that has just come on screen (the view that asked) when there is one.
	/// </summary>
	public void RefreshGroups()
	{
		List<AbstractGroup> old = new List<AbstractGroup>(groups);
		groups.Clear();
		foreach (AbstractGroup group in FindObjectsOfType(typeof(AbstractGroup)))
		{
			if (group.enabled && group.gameObject.activeInHierarchy)
			{
				group.ViewChanged();
				group.Refresh();
				if (group.HasActiveSelectables)
				{
					groups.Add(group);
				}
			}
		}
		AbstractGroup shown = groups.Find(g => !old.Contains(g));
		if (shown != null)
		{
			groups.Remove(shown);
			groups.Insert(0, shown);
			currentGroup = null;
		}
		if (currentGroup != null && !groups.Contains(currentGroup))
		{
			currentGroup = null;
		}
	}

	private void Move(Direction direction)
	{
		// The view of the selection has gone: the groups on screen now are looked for again.
		if (currentGroup != null && !currentGroup.gameObject.activeInHierarchy)
		{
			RefreshGroups();
		}
		if (currentGroup == null)
		{
			if (groups.Count > 0)
			{
				currentGroup = groups[0];
				currentGroup.EnterGroup(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
			}
			return;
		}
		Vector2 exitPoint = currentGroup.MoveSelected(direction);
		if (currentGroup.IsInGroup)
		{
			return;
		}
		// The group was left: the first neighbour in that direction with something to select takes
		// over, else the same group is entered again from where the selection left it.
		AbstractGroup next = currentGroup;
		foreach (AbstractGroup neighbour in Neighbours(currentGroup, direction))
		{
			if (neighbour != null && neighbour.gameObject.activeInHierarchy)
			{
				neighbour.ViewChanged();
				neighbour.Refresh();
				if (neighbour.HasActiveSelectables)
				{
					next = neighbour;
					break;
				}
			}
		}
		currentGroup = next;
		currentGroup.EnterGroup(exitPoint);
	}

	private static AbstractGroup[] Neighbours(AbstractGroup group, Direction direction)
	{
		AbstractGroup[] list;
		switch (direction)
		{
		case Direction.Left:
			list = group.leftGroups;
			break;
		case Direction.Right:
			list = group.rightGroups;
			break;
		case Direction.Up:
			list = group.upGroups;
			break;
		default:
			list = group.downGroups;
			break;
		}
		return list ?? new AbstractGroup[0];
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.JoystickButton2) || Input.GetKeyDown(KeyCode.JoystickButton3))
		{
			joystickPresent = true;
		}
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			Move(Direction.Left);
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			Move(Direction.Right);
		}
		else if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			Move(Direction.Up);
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			Move(Direction.Down);
		}
		else if ((Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Return)) && currentGroup != null && currentGroup.IsInGroup && currentGroup.LastSelected != null)
		{
			currentGroup.LastSelected.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
