/*
 * Overlay that celebrates the tournament result. It restarts the confetti, shows the reward
 * totals, sets up a share button for the placement and score, and credits the coins and bucks when
 * shown. Finished turns true on close so the caller can tell when the view is done.
 */
using UnityEngine;


public class TournamentEndedView : View, IGameView
{
	public ParticleSystem confetti;
	public Instantiator2 shareButton;
	public TournamentEndedTotalRewards totalRewards;
	private bool finished;
	private Game game;
	public bool Finished {
		get { return finished; }
	}
	private void CloseClicked (UIEvent e)
	{
		finished = true;
		confetti.Stop ();
	}
	public void Initialize (GameMenu gameMenu)
	{
		game = gameMenu.Game;
		shareButton.DisableAutomaticInstanceCreation = true;
		shareButton.GetInstanceAs<ShareButton> ().Initialize (game);
	}
	public void Show (int totalBucks, int totalCoins, int placement, int score)
	{
		finished = false;
		// Stopping, rewinding and simulating a tiny step before Play restarts the confetti from
		// its beginning on every Show.
		confetti.Stop ();
		confetti.time = 0.0f;
		confetti.Simulate (0.001f);
		confetti.Play ();
		totalRewards.UpdateUI (totalCoins, totalBucks);
		shareButton.GetInstanceAs<ShareButton> ().Refresh (2, false, (service, didShareCallback) => {
			return SocialSharingHelper.PostWeeklyLeagueResult (game, score, placement, service, didShareCallback);
		}, true);
		ControllerInputManager.Instance.RefreshGroups ();
		
		// Every Show credits the totals, with bucks going into Diamonds; currency notifications
		// are off while the amounts change, and the settings are saved afterwards.
		game.DisableCurrecyNotification = true;
		CurrencyManager currency = game.Director.UserSettings.Currency;
		currency.Coins += totalCoins;
		currency.Diamonds += totalBucks;

		game.DisableCurrecyNotification = false;
		game.SaveUserSettings ();
	}
}
