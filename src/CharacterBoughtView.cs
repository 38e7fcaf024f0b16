/*
 * Show fills the labels, plays the level-up sound and shows the tap-to-continue hint; a close
 * click then sets Finished. Initialize must come first, since Show reaches the sound through its
 * game.
 */
using UnityEngine;

/// <summary>
/// Celebrates a character just bought: its name and motto.
/// </summary>
public class CharacterBoughtView : View, IGameView
{
	public UILabel characterName;

	public UILabel mottoLabel;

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

	public void Show(Character character)
	{
		// Cleared so a reused view stays unfinished until the next close click.
		finished = false;
		characterName.text = character.Definition.Name;
		mottoLabel.text = character.Definition.MottoLocalized;
		game.Director.Sounds.levelUp.Play();
		background.GetInstanceAs<CelebrationBackground>().UpdateUI(CelebrationBackground.TabToContinueState.Left);
	}
}
