using UnityEngine;

/// <summary>
/// The pause menu of a run: it pauses the game while it shows. Resume (or Escape) goes back to the
/// run; Home gives the run up and goes on to its game over.
/// </summary>
public class PauseMenuView : View, IGameView
{
	Game game;
	bool finished = true;
	float orgTimeScale = 1f;

	public bool Finished
	{
		get { return finished; }
	}

	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
	}

	public void Show()
	{
		if (!finished)
		{
			return;
		}

		finished = false;
		orgTimeScale = Time.timeScale;
		Time.timeScale = 0f;
		game.Paused = true;
	}

	void Close()
	{
		if (finished)
		{
			return;
		}

		finished = true;
		Time.timeScale = orgTimeScale;
		game.Paused = false;
	}

	public void ResumeClicked(UIEvent e)
	{
		game.Director.Sounds.buttonClick.Play();
		Close();
	}

	public void HomeClicked(UIEvent e)
	{
		game.Director.Sounds.buttonClick.Play();
		Close();
		game.CurrentState = Game.State.GameOver;
	}

	void Update()
	{
		if (!finished && Input.GetKeyDown(KeyCode.Escape))
		{
			ResumeClicked(new UIEvent());
		}
	}
}
