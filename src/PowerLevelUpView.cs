/*
 * Show clears Finished, puts the item's localized title on the label, plays the level-up sound and
 * sets the background's tap-to-continue prompt; only a close click sets Finished again.
 */
using UnityEngine;

/// <summary>
/// Celebrates a powerup levelled up in the shop: its name.
/// </summary>
public class PowerLevelUpView : View, IGameView
{
	public UILabel powerupName;

	public Instantiator2 background;

	/// <summary>
	/// Starts false, so Finished reads false even before any Show.
	/// </summary>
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

	public void Show(ShopItem item)
	{
		finished = false;
		powerupName.text = Language.Get(item.Title);
		game.Director.Sounds.levelUp.Play();
		background.GetInstanceAs<CelebrationBackground>().UpdateUI(CelebrationBackground.TabToContinueState.Left);
	}
}
