using UnityEngine;

/// <summary>
/// The daily login bonus: the day's coins are added when the player collects them.
/// </summary>
public class DailyLoginBonusView : View, IGameView
{
	/// <summary>
	/// Coins given per day of the login streak.
	/// </summary>
	public int coinsPerDay = 100;

	public UILabel dayLabel;

	public UILabel coinsLabel;

	private int coins;

	private bool finished;

	private Game game;

	public bool Finished
	{
		get { return finished; }
	}

	private void CollectClicked(UIEvent e)
	{
		if (!finished)
		{
			finished = true;
			game.Director.UserSettings.Currency.Coins += coins;
			game.SaveUserSettings();
		}
	}

	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
	}

	public void Show(int day)
	{
		finished = false;
		coins = coinsPerDay * day;
		dayLabel.text = day.ToString();
		coinsLabel.text = coins.FormatNumber();
	}
}
