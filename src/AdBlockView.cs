/*
 * Overlay view that reports Finished once Close is called, until Show resets it.
 */
using UnityEngine;

public class AdBlockView : View, IGameView
{
	private bool exit;

	public bool Finished
	{
		get
		{
			return this.exit;
		}
	}

	public void Close()
	{
		this.exit = true;
	}

	public void Initialize(GameMenu gameMenu)
	{
	}

	public void Show()
	{
		this.exit = false;
	}
}
