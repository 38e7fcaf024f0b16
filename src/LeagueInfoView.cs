using UnityEngine;

/// <summary>
/// Explains the world leagues, opened from the league page's info button.
/// </summary>
public class LeagueInfoView : View, IGameView
{
	private bool finished;

	public bool Finished
	{
		get { return finished; }
	}

	private void CloseClicked(UIEvent e)
	{
		finished = true;
	}

	public void Initialize(GameMenu gameMenu)
	{
	}

	public void Show()
	{
		finished = false;
	}
}
