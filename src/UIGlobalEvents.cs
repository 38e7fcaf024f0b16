using UnityEngine;

/// <summary>
/// Super-simple event system for NGUI. To get rid of the need for a 'listener'
/// </summary>

public class UIGlobalEvents : MonoBehaviour
{
	/// <summary>
	/// Handlers are static. Subscribers stay referenced until they remove themselves.
	/// </summary>
	public delegate void EventHandler(GameObject gameObject, object value);

	internal enum EventType
	{
		OnHover,
        OnPress,
        OnSelect,
        OnClick, 
        OnDoubleClick,
        OnDrag,
        OnDrop
	};

	private static EventHandler OnClickHandler;
	public static event EventHandler OnClick
	{
		add { OnClickHandler += value; }
		remove { OnClickHandler -= value; }
	}

	private static EventHandler OnPressHandler;
	public static event EventHandler OnPress
	{
		add { OnPressHandler += value; }
		remove { OnPressHandler -= value; }
	}

	/// <summary>
	/// Only EventType.OnPress reaches a handler here. Any other value passed in does nothing.
	/// </summary>
	internal static void FireEvent(GameObject gameObject, EventType eventType, object value)
	{
		switch(eventType)
		{
			case EventType.OnPress:
				if (OnPressHandler != null) //If we are listening
					OnPressHandler(gameObject, value); //Call our method
			break;
		}

	}

	/// <summary>
	/// Click and press from buttons always pass null as the value.
	/// </summary>
	internal static void InvokeButtonClick(GameObject gameObject)
	{
		if (OnClickHandler != null) //If we are listening
			OnClickHandler(gameObject, null); //Call our method
	}

	internal static void InvokeButtonPress(GameObject gameObject)
	{
		if (OnPressHandler != null) //If we are listening
			OnPressHandler(gameObject, null); //Call our method
	}
}
