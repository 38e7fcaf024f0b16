using UnityEngine;

/// <summary>
/// A gear box handed to the player: the first tap opens it and shows what was inside, the next
/// closes the view.
/// </summary>
public class GearBoxView : View, IGameView
{
	public enum BoxType
	{
		SuperBox
	}

	public GameObject closedPivot;

	public GameObject openedPivot;

	public UILabel prizeLabel;

	public Instantiator2 background;

	private bool opened;

	private bool finished;

	private Game game;

	public bool Finished
	{
		get { return finished; }
	}

	private void CloseClicked(UIEvent e)
	{
		if (!opened)
		{
			opened = true;
			closedPivot.SetActive(false);
			openedPivot.SetActive(true);
			game.Director.Sounds.levelUp.Play();
		}
		else
		{
			finished = true;
		}
	}

	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
	}

	public void Show(BoxType type, BoardDefinition board)
	{
		finished = false;
		opened = false;
		closedPivot.SetActive(true);
		openedPivot.SetActive(false);
		prizeLabel.text = board != null ? board.Name : string.Empty;
		background.GetInstanceAs<CelebrationBackground>().UpdateUI(CelebrationBackground.TabToContinueState.Left);
	}
}
