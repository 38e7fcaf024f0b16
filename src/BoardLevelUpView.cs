/*
 * Initialize keeps the menu's game, Show fills the labels and plays the level-up sound, and
 * Finished then stays false until CloseClicked sets it.
 */
using UnityEngine;

/// <summary>
/// Celebrates a board levelled up: its name, new level and the coins it cost.
/// </summary>
public class BoardLevelUpView : View, IGameView
{
	public UILabel boardName;

	public UILabel levelLabel;

	public UILabel priceLabel;

	public Instantiator2 background;

	private bool finished;

	private Game game;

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
		// Show reads game for its sound, so Initialize has to run before Show.
		game = gameMenu.Game;
	}

	public void Show(Board board, int coinPrice)
	{
		finished = false;
		boardName.text = board.Definition.Name;
		// Level counts from 0 but is shown from 1: a board at level 2 reads "3".
		levelLabel.text = (board.Level + 1).ToString();
		priceLabel.text = coinPrice.FormatNumber(true);
		game.Director.Sounds.levelUp.Play();
		background.GetInstanceAs<CelebrationBackground>().UpdateUI(CelebrationBackground.TabToContinueState.Left);
	}
}
