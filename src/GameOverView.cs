using UnityEngine;

/// <summary>
/// The end of a run: its score and distance. Next (or Escape) goes back to the main menu.
/// </summary>
public class GameOverView : View, IGameView
{
	public UILabel scoreLabel;
	public UILabel distanceLabel;

	Game game;
	bool finished = true;

	public bool Finished
	{
		get { return finished; }
	}

	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
	}

	public void Begin()
	{
		finished = false;
		scoreLabel.text = Language.FormatNumber(game.Session.ScoreDisplayValue);
		distanceLabel.text = Language.FormatNumber(game.Session.SkateDistanceDisplayValue);
	}

	public void NextClicked(UIEvent e)
	{
		if (finished)
		{
			return;
		}

		finished = true;
		game.Director.Sounds.buttonClick.Play();
		game.CurrentState = Game.State.MainMenu;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			NextClicked(new UIEvent());
		}
	}
}
