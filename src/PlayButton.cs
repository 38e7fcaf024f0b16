using System;
using UnityEngine;

/// <summary>
/// The main menu's play button: a tap plays its click and tells the listeners of PlayClicked.
/// </summary>
public class PlayButton : MonoBehaviour
{
	public event Action PlayClicked;

	private void OnClick()
	{
		if (PlayClicked != null)
		{
			PlayClicked();
		}
	}
}
