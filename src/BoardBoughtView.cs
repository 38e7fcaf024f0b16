using UnityEngine;

/// <summary>
/// Celebrates a board just bought: its name and bonus, until tapped away.
/// </summary>
public class BoardBoughtView : View, IGameView
{
	public UILabel boardName;

	public UILabel bonusLabel;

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
		game = gameMenu.Game;
	}

	public void Show(Board board)
	{
		finished = false;
		boardName.text = board.Definition.Name;
		// The bonus shown is the board's value at its level, e.g. 10 + 2 * 3 at level 3 gives 16%.
		bonusLabel.text = string.Format("+{0}%", Mathf.RoundToInt(board.Definition.startingValue + board.Definition.levelValue * board.Level));
		game.Director.Sounds.levelUp.Play();
		background.GetInstanceAs<CelebrationBackground>().UpdateUI(CelebrationBackground.TabToContinueState.Left);
	}
}
