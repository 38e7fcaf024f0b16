/*
 * Shows a login reward. Show plays a sound, restarts the confetti, fills the labels, adds 10
 * Diamonds, gives the "Social Blast" board if it is not owned yet and saves settings. Closing pops
 * this overlay and pushes a GearBoxView showing a SuperBox for that board. Initialize must run
 * first, since every other method reads game.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class LoginPrizeView : View, IGameView
{
	public ParticleSystem confetti;
	public UILabel gearBoxLabel;
	public UILabel bucksLabel;
	public Instantiator2 background;
	
	#region FIELDS

	private BoardDefinition facebookBoard;
	private bool finished;
	private Game game;

	#endregion FIELDS

	#region METHODS

	private static string PREFS_LOGIN_PRIZE_RECEIVED = "LoginPrizeReceived";
	
	private void CloseClicked(UIEvent e)
	{ 
		// The finished guard keeps a second click from popping and pushing again.
		if(!this.finished)
		{
			finished = true;
			this.confetti.Stop();
			// This view is popped before the gear box is pushed, so the gear box takes its place
			// on the overlay stack.
			game.GameMenu.OverlayViews.PopView();
			
			var gearBoxView = game.GameMenu.OverlayViews.PushView<GearBoxView>();
			gearBoxView.Show(GearBoxView.BoxType.SuperBox, facebookBoard);
		}
	}
	
	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
	}
	
	public void Show()
	{
		finished = false;
		game.Director.Sounds.levelUp.Play();
		// Stopping, zeroing the time and simulating a tiny step restarts the confetti from its
		// beginning, even if it was still playing.
		this.confetti.Stop();
		this.confetti.time = 0;
		this.confetti.Simulate(0.001f);
		this.confetti.Play();
		gearBoxLabel.text = Language.Get("FREE_BOARD");
		// The 10 shown here matches the 10 added to Diamonds below; change both together.
		bucksLabel.text = "10 " + Language.Get("BUCK_PLURAL");
		
		CurrencyManager currency = game.Director.UserSettings.Currency;
		// Each call to Show adds these 10 Diamonds.
		currency.Diamonds += 10;

		this.facebookBoard = game.Director.boardDatabase.GetBoardFromName("Social Blast");

		// Only a board that is not owned yet is created. It becomes current only on the main menu,
		// and BuyBoard fires only when a board is created.
		if (game.Director.UserSettings.Boards.GetEntityFromDefinition(this.facebookBoard) == null) {
			var board = game.Director.UserSettings.Boards.Create(this.facebookBoard);
			if (game.CurrentState == Game.State.MainMenu) {
				game.Director.UserSettings.Boards.Current = board;
			}
			game.Director.GameEventManager.FireEvent(GameEventType.BuyBoard);
		}
		
		// Saved after both the currency and the board changes.
		game.SaveUserSettings();
		ControllerInputManager.Instance.RefreshGroups();
		
		this.background.GetInstanceAs<CelebrationBackground>().UpdateUI(CelebrationBackground.TabToContinueState.Hidden);
	}
	
	#endregion // METHODS

	#region PROPERTIES


	public bool Finished {
		get {
			return this.finished;
		}
	}
	
	public static bool PersistedLoginPriceReceived {
		get {
			return SynetroPlayerPrefs.GetBool(PREFS_LOGIN_PRIZE_RECEIVED, false);
		}
		set {
			SynetroPlayerPrefs.SetBool(PREFS_LOGIN_PRIZE_RECEIVED, value);
		}
	}

	#endregion // PROPERTIES

}
