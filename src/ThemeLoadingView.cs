/*
 * Shows theme loading: Show resets the exit flag and shows either the normal or the error layout,
 * with the close button only on error. Close sets Finished, and clicking close invokes
 * OnCancelled.
 */
using System;
using UnityEngine;

public class ThemeLoadingView : View, IGameView
{
	public GameObject closeButton;

	public GameObject normalPivot;

	public GameObject errorPivot;

	public Action OnCancelled;

	private bool exit;
	
	public bool Finished
	{
		get
		{
			return exit;
		}
	}

	public void Close()
	{
		exit = true;
	}

	public void CloseButtonClicked(UIEvent e)
	{
		if (OnCancelled != null)
		{
			OnCancelled();
		}
	}

	public void Initialize(GameMenu gameMenu)
	{
	}

	public void SetProgress(float progress)
	{
	}

	public void Show(ThemeTypes theme, string error)
	{
		exit = false;
		SetProgress(0f);
		closeButton.SetActive(error != null);
		normalPivot.SetActive(error == null);
		errorPivot.SetActive(error != null);
	}
}
