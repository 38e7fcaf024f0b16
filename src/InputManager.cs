using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// Handles mouse/touch input. Keeps track of what touches are currently active.
/// Also triggers input events on input down/up.
/// </summary>
public class InputManager
{
	/// <summary>
	/// Snapshot of one active touch or mouse button, keyed by finger id or mouse button number.
	/// </summary>
	class Touch
	{
		public Vector2 Position;
		public int Index;

		public Touch(Vector2 position, int index)
		{
			Position = position;
			Index = index;
		}

		public Touch Clone()
		{
			return new Touch(Position, Index);
		}
	}

	public delegate void InputEvent(InputManager input, int index, Vector2 position);
	public event InputEvent Down;
	public event InputEvent Up;
	
	/// <summary>
	/// Keys are finger ids for touches and 0/1 for the left/right mouse button, so a finger id of 0
	/// or 1 shares a key with the mouse.
	/// </summary>
	Dictionary<int, Touch> currentTouches = new Dictionary<int, Touch>();
	Dictionary<int, Touch> previousTouches = new Dictionary<int, Touch>();

	static InputManager instance;

	/// <summary>
	/// The InputManager singleton instance.
	/// </summary>
	public static InputManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new InputManager();
			}

			return instance;
		}
	}

	/// <summary>
	/// Gets the position of the touch with the specified index.
	/// Returns the touch's position on the previous/last frame if there is no touch with that index.
	/// </summary>
	/// <param name="index">The touch index. Index 0 is the mouse.</param>
	/// <returns>The position of the touch.</returns>
	public Vector2 GetPosition(int index)
	{
		Touch touch;

		// Falls back to last frame's position so an Up handler can still read where the touch
		// ended; Vector2.zero only when neither frame has it.
		if(currentTouches.TryGetValue(index, out touch) || previousTouches.TryGetValue(index, out touch))
		{
			return touch.Position;
		}

		return Vector2.zero;
	}

	/// <summary>
	/// Default constructor
	/// </summary>
	public InputManager()
	{
		// Set here so multi-touch is on as soon as the singleton is first used.
		Input.multiTouchEnabled = true;
	}

	/// <summary>
	/// Call this in the Update-event of your singleton.
	/// </summary>
	public void Update()
	{
		// clear touch buffer
		currentTouches.Clear();

		// handle "real" touches
		foreach(UnityEngine.Touch unityTouch in UnityEngine.Input.touches)
		{
			// Add throws on a duplicate key, so a repeated fingerId in one frame would abort the
			// update.
			currentTouches.Add(unityTouch.fingerId, new Touch(unityTouch.position, unityTouch.fingerId));	
		}

		// handle mouse
		if(Input.GetMouseButton(0))
		{
			// CHANGE CURRENT MOUSE BUTTON (0 LEFT, 1 RIGHT)
			currentTouches[0] = new Touch(new Vector2(Input.mousePosition.x, Input.mousePosition.y), 0);
		}
		// A touch already under key 0 or 1 is the same pointer seen as a mouse button, so it is replaced.
		if(Input.GetMouseButton(1))
		{
			currentTouches[1] = new Touch(new Vector2(Input.mousePosition.x, Input.mousePosition.y), 1);
		}

		// find input down events
		if(Down != null)
		{
			// Down fires once for each index present this frame but absent last frame, after the
			// whole current set is built.
			foreach(Touch touch in currentTouches.Values)
			{
				if(!previousTouches.ContainsKey(touch.Index))
				{
					Down(this, touch.Index, touch.Position);
				}					
			}
		}
		// find input up events
		if(Up != null)
		{
			// Up reports the previous frame's position, because the touch is gone from the current
			// set.
			foreach(Touch touch in previousTouches.Values)
			{
				if(!currentTouches.ContainsKey(touch.Index))
				{
					Up(this, touch.Index, touch.Position);
				}					
			}
		}

		// copy current to previous
		previousTouches.Clear();
		// Must run after both event passes; copying first would hide every Down and Up.
		foreach(KeyValuePair<int, Touch> pair in currentTouches)
		{
			previousTouches.Add(pair.Key, pair.Value.Clone());
		}
	}
}
