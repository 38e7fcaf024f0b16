/*
 * Shows a message; ShowMessage resets Finished to false and Close sets it true for whoever polls
 * the view.
 */
using UnityEngine;
public class ProgressView : View, IGameView
{
	public UILabel messageLabel;
	public UISprite spinner;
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
	public void ShowMessage(string message)
	{
		this.messageLabel.text = message;
		this.exit = false;
	}
}
