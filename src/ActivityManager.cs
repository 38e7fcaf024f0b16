using System;
using UnityEngine;

/// <summary>
/// Hears the app's activity come back to the foreground and tells the listeners.
/// </summary>
public class ActivityManager : MonoBehaviour
{
	public static event Action onResumeEvent;

	void OnApplicationPause(bool paused)
	{
		if (!paused && onResumeEvent != null)
		{
			onResumeEvent();
		}
	}
}
