using UnityEngine;

/// <summary>
/// The credits, opened from the settings; closed with its close button or Escape.
/// </summary>
public class CreditsView : View, IGameView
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

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			finished = true;
		}
	}
}
