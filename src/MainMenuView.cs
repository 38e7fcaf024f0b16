/*
 * Drives the main menu screen: Initialize wires the view to the game's managers and tab pages
 * once. After that, each time the menu opens, Show restores the tab and camera state, and
 * TryShowAnyPopups decides which popups and ads to stack on top. Tab changes move the
 * start-environment camera and report fast switching. The play button either starts play at once
 * or, from the Boards tab, first fades back to the idle camera. Update polls league expiry every
 * frame and handles the back key. Initialize must run before any other method, since game,
 * gameMenu, characters and shop are only set there.
 */
using System;
using System.Collections;
using UnityEngine;


public class MainMenuView : View, IGameView
{
	public GameObject currencyBar;
	public MainMenuTabs tabs;
	public MainMenuPets pets;
	public string TabToFocus { get; set; }

	MainMenuCharactersTab characters;
	MainMenuShop shop;

	private Game game;
	private GameMenu gameMenu;

	/// <summary>
	/// Set true by TryShowAnyPopups and cleared by Initialize and PlayClicked.
	/// </summary>
	public static bool IsMainMenuActive = false;

	/// <summary>
	/// Blocks a second play press while the Boards-tab fade in DelayedPlay is running; DelayedPlay
	/// and Show clear it.
	/// </summary>
	bool isPlayclicked;
	/// <summary>
	/// Runs on resume from the background: the start-session interstitial is always requested, but
	/// the login bonus and the league check run only while the game is in the main menu state.
	/// </summary>
	void ApplicationWillEnterForeground()
	{
		ShowStartSessionInterstitial();
		if(game.CurrentState == Game.State.MainMenu)
		{
			ShowLoginBonus();
			FiberCtrl.Pool.Run(ShowLeagueEnded(), false);
		}
	}


	/// <summary>
	/// Time.time of the last tab change, used to spot switches less than half a second apart; the
	/// -1 set in Initialize makes the first change count as slow.
	/// </summary>
	float lastTabClickedTimeStamp;

	public void BoardsBuyButtonClicked()
	{
		tabs.ShowTab("Shop");
		shop.ExpandShopItemType(ShopItemType.SuperBox);
	}

	/// <summary>
	/// Coroutine started by PlayClicked from the Boards tab: it yields until the fade to the idle
	/// camera finishes, then switches the state to Playing and lets play be pressed again.
	/// </summary>
	IEnumerator DelayedPlay()
	{
		yield return game.StartEnvironment.FadeCamera(game.StartEnvironment.IdleCamera);
		game.CurrentState = Game.State.Playing;
		isPlayclicked = false;

	}

	// Facebook login nag screen
	public void FacebookLoginClicked( UIEvent e )
	{
		// Skips starting a second login fiber while one is already in progress.
		if ( !game.Director.FacebookClient.LoginInProgress )
		{
			FiberCtrl.Pool.Run( FacebookUtils.EnsureLoggedInAndUserRegistered( game, game.Director.FacebookClient, game.Director.CloudClient ), false );
		}
	}

	void HandleConfigurationUpdated( Configuration config )
	{
	}

	void HandlePendingLeagueResultsAvailable()
	{
		if(game.CurrentState == Game.State.MainMenu)
		{
			FiberCtrl.Pool.Run(ShowLeagueEnded(), false);
		}
	}
	
	/// <summary>
	/// Boards uses the board camera, Characters uses the idle camera, and every other tab name uses
	/// the event camera.
	/// </summary>
	void HandleTabsTabChanged(MainMenuTabs tabs)
	{
		var isBoardTab = (tabs.SelectedTabName == "Boards");
		var isNotCharTab = (tabs.SelectedTabName != "Characters");
		
		if(isBoardTab)
		{
			game.StartEnvironment.FadeToCamera(game.StartEnvironment.BoardCamera);
		}
		else if(isNotCharTab) 
		{
			game.StartEnvironment.FadeToCamera(game.StartEnvironment.EventCamera);
		}	
		else
		{
			game.StartEnvironment.FadeToCamera(game.StartEnvironment.IdleCamera);
		}

		
		// Example: tab changes at Time.time 10.0 and 10.3 differ by 0.3 s, so the event fires with
		// 1. A change at 11.0 after that differs by 0.7 s, so it fires with 0 and the extra true
		// argument.
		if(Time.time - lastTabClickedTimeStamp < 0.5f)
		{
			game.Director.GameEventManager.FireEvent(GameEventType.SwitchMainMenuTabFast, 1);
		}
		else
		{
			game.Director.GameEventManager.FireEvent(GameEventType.SwitchMainMenuTabFast, 0, true);
		}
		lastTabClickedTimeStamp = Time.time;
	}
	
	/// <summary>
	/// Must be called once before Show. It caches game and gameMenu, subscribes to the
	/// configuration, league and resume events, and builds the tabs so that characters and shop are
	/// set before the play-button handler is attached.
	/// </summary>
	public void Initialize( GameMenu gameMenu )
	{
		DeveloperMenuView.StaticInitialize();
		this.gameMenu = gameMenu;
		game = gameMenu.Game;
		currencyBar.GetComponent<CurrencyBar>().Initialize(game, game.Director.UserSettings.Currency, gameMenu.OverlayViews);
		
		game.Director.ConfigurationManager.ConfigurationUpdated += HandleConfigurationUpdated;
		game.Director.LeagueManager.PendingLeagueResultsAvailable += HandlePendingLeagueResultsAvailable;
		InitializeTabs();
		pets.Initialize(gameMenu);
		
		ActivityManager.onResumeEvent += ApplicationWillEnterForeground;
		lastTabClickedTimeStamp = -1;

		IsMainMenuActive = false;

		// characters is assigned in InitializeTabs above, so this subscription has to come after
		// it.
		characters.playButton.PlayClicked += PlayClicked;


	}

	void InitializeTabs()
	{
		// Pages are initialized before the GetTab lookups. Fading is turned off so the first
		// ShowTab switches instantly, and Show turns it back on.
		tabs.InitializePages(game);
		tabs.DisableFade = true;
		tabs.ShowTab("Characters");
		tabs.TabChanged +=HandleTabsTabChanged;
		characters = tabs.GetTab<MainMenuCharactersTab>();
		shop = tabs.GetTab<MainMenuShop>();
		TabToFocus = null;
	}

	protected override void OnExit()
	{
		tabs.Exit();
	}

	protected override void OnFadeDone( IViewFadeDirection direction )
	{
		// Push registration happens only at the end of a fade-in, while controller groups are
		// refreshed after every fade.
		if ( direction == ViewFadeDirections.FadeInEnd )
		{
			game.Director.OneSignalManager.RegisterForPush();
		}
		ControllerInputManager.Instance.RefreshGroups();
	}

	void PlayClicked()
	{
		// Ignored while a delayed play is pending or while the main menu characters are still
		// moving.
		if (!isPlayclicked && !game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).AreCharactersMoving())
		{
			IsMainMenuActive = false;
			// From the Boards tab, the current character is focused and the main views cleared,
			// then play starts after the camera fade; from any other tab, play starts at once.
			if (tabs.SelectedTabName == "Boards")
			{
				isPlayclicked = true;
				game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).FocusCharacter(game.Director.UserSettings.Characters.Current.Definition);
				game.GameMenu.MainViews.ClearViews();
				FiberCtrl.Pool.Run(DelayedPlay());
			}
			else
			{
				game.CurrentState = Game.State.Playing;
			}
		}


	}

	/// <summary>
	/// Pushes a two-button confirm box and polls it each frame. ExitCode 0 means the first (quit)
	/// button was pressed; any other code leaves the app running.
	/// </summary>
	IEnumerator ReallyQuit()
	{
		// Show a confirm dialog first.
		string message = Language.Get("QUIT_QUESTION");
		string button0 = Language.Get("QUIT_BTN");
		string button1 = Language.Get("CANCEL_BTN");
		MessageBoxView view = gameMenu.OverlayViews.PushView<MessageBoxView>();
		view.ShowMessage( message, button0, button1 );
		while ( !view.Finished )
		{
			yield return null;
		}

		if ( view.ExitCode == 0 )
		{
			Application.Quit();
		}
	}

	public void SettingsButtonClicked()
	{
		game.GameMenu.OverlayViews.ShowView<SettingsView>().Show( game );
	}

	bool ShouldHideDailyEventTab()
	{
		return game.Director.ConfigurationManager.Config.EnableSpecialEvent;
	}

	bool ShouldHideEventTab()
	{
		return true;
	}

	public bool ShouldShowEventTab()
	{
		return false;
	}


	/// <summary>
	/// Runs each time the menu is shown. Replaying the tab-changed handler resets the camera for
	/// the current tab, and a pending TabToFocus is shown once and cleared. Only then is fading
	/// re-enabled and the active tab told it is visible.
	/// </summary>
	public void Show( bool isFirstTime )
	{
		HandleTabsTabChanged(tabs);
		isPlayclicked = false;
		ShowTokenPrizes();
		if (!(string.IsNullOrEmpty(TabToFocus)))
		{
			tabs.ShowTab(TabToFocus);
			TabToFocus = null;
		}

		tabs.DisableFade = false;
		tabs.InvokeTabShownOnActiveTab();
		tabs.Enter();
	}

	public bool ShowAskForReview()
	{
		return game.Director.ReviewManager.MarkRun();
	}
	
	
	void ShowBoardsTab()
	{
		if (string.Equals(tabs.SelectedTabName, "Boards"))
		{
			return;
		}
		tabs.ShowTab("Boards");
	}

	/// <summary>
	/// Coroutine that yields each frame until no overlay view is active, then ends.
	/// </summary>
	public IEnumerator ShowLeagueEnded()
	{
		while(game.GameMenu.OverlayViews.ActiveView != null)
		{
			yield return null;
		}
	}

	bool ShowLoginBonus()
	{
		// Needs both a valid Facebook session and MarkLogin returning true; the bonus view is
		// shown with the value 1.
		if (game.Director.FacebookClient.IsSessionValid && game.Director.DailyLoginManager.MarkLogin () == true) {
			// Show a daily login bonus screen
			DailyLoginBonusView view = game.GameMenu.OverlayViews.PushView<DailyLoginBonusView>();
			view.Show(1);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Applies only to players without a valid Facebook session; the nag manager decides using the
	/// configured run interval, minimum interval and maximum count.
	/// </summary>
	public bool ShowNagScreen()
	{
		if ( !game.Director.FacebookClient.IsSessionValid )
		{
			Configuration config = game.Director.ConfigurationManager.Config;
			if ( game.Director.FacebookLoginNagManager.MarkRun( config.LoginNagEveryNthRun, config.LoginNagMinInterval, config.LoginNagMaxTimes ) )
			{
				// Show FB nag screen
				LoginNagView view = game.GameMenu.OverlayViews.PushView<LoginNagView>();
				view.Show();
				return true;
			}
		}
		return false;
	}

	public void ShowPostLevelInterstitial()
	{
		if (game.Director.AdProviderManager != null)
		{
	        // The rank passed on is the highest rank of any character plus one; the callback
	        // ignores whether an ad was shown.
	        int rank = game.Director.UserSettings.Characters.GetMaximumRankOfAnyCharacter(game.Director.rankDatabase);
			FiberCtrl.Pool.Run(game.Director.AdProviderManager.ShowSceneTransitionsInterstitial(rank + 1, (bool didShow) => {}, false));
		}
	}

	/// <summary>
	/// Returns without touching the counter once PackNumber is above zero. Otherwise a stored run
	/// counter rises by one per call. With StarterPackNagEveryNth at 3, the stored values go 1, 2,
	/// then the third call reaches 3, resets to 0 and shows the pack. A setting of 1 or less shows
	/// it on every call.
	/// </summary>
	bool ShowStarterPack()
	{

		if (game.Director.UserSettings.PackNumber > 0)
		{
			return false;
		}
		int starterPackRunCount = SynetroPlayerPrefs.GetInt("StarterPackRunPrefs", 0) + 1;
		bool display = false;
		if (starterPackRunCount >= game.Director.ConfigurationManager.Config.StarterPackNagEveryNth)
		{
			starterPackRunCount = 0;
			display = true;
		}

		SynetroPlayerPrefs.SetInt("StarterPackRunPrefs", starterPackRunCount);

		if (display) {
			gameMenu.OverlayViews.PushView<StarterPackView>().Show();
		}

		return display;
	}

	public void ShowStartSessionInterstitial()
	{
		if (game.Director.AdProviderManager != null)
		{
			int rank = game.Director.UserSettings.Characters.GetMaximumRankOfAnyCharacter(game.Director.rankDatabase);
			FiberCtrl.Pool.Run(game.Director.AdProviderManager.ShowStartSessionInterstitial(rank + 1, (bool didShow) => {}, false));
		}
	}

	bool ShowTokenPrizes()
	{
		return game.Director.UserSettings.Tokens.CheckForPrizes(game);
	}

	/// <summary>
	/// The welcome shows on the first main menu the player sees, and never again.
	/// </summary>
	bool ShowWelcome()
	{
		if (game.Director.UserSettings.Welcome.WelcomeShown)
		{
			return false;
		}
		game.Director.UserSettings.Welcome.WelcomeShown = true;
		game.SaveUserSettings();
		gameMenu.OverlayViews.PushView<WelcomeView>().Show();
		return true;
	}

	/// <summary>
	/// Returns true when an interstitial was requested, whether or not an ad provider exists to
	/// show it.
	/// </summary>
	public bool TryShowAnyPopups( bool isFirstTime )
	{
		IsMainMenuActive = true;

		// Determine what popups/views should be shown when opening this menu
		bool wasPostLevelInterstitalSowned = false;
		// The welcome comes before all, once. The version check runs only if no login bonus was
		// shown. Review, the login nag, the starter pack and post-level ads apply only on return
		// visits when neither popup appeared.
		bool done = ShowWelcome() || ShowLoginBonus() || game.Director.ShowNotLatestVersion();
		// Each || stops at the first helper that shows something, so later helpers in the chain do
		// not run and, for counters like the starter pack's, do not advance.
		if ( !done && !isFirstTime )
		{
			done = ShowAskForReview() || ShowNagScreen() || ShowStarterPack();
			
			if (!done)
			{
				ShowPostLevelInterstitial();
				wasPostLevelInterstitalSowned = true;
			}
		}

		// The league coroutine is started whatever popups were chosen.
		FiberCtrl.Pool.Run(ShowLeagueEnded());

		// On the first showing, the start-session interstitial takes the place of the post-level
		// one.
		if (isFirstTime)
		{
			var cl = game.Director.GameServiceClient;
			cl = null;
			ShowStartSessionInterstitial();
			wasPostLevelInterstitalSowned = true;

		}

		// The UFO board is granted once on this device and build: only when the player does not
		// yet own it is it created, made current, applied to the menu characters, saved and
		// announced.
		if(game.Director.XperiaGamesClubManager.IsSonyDevice && game.Director.XperiaGamesClubManager.IsXperiaGamesClubBuild) // Give the player the UFO board if it is Xperia games club sony device
		{
			BoardDefinition boardDef = game.Director.boardDatabase.FindBoardDefinitionWithPartialInAppId("ufo_board");
			
			if(game.Director.UserSettings.Boards.GetEntityFromDefinition(boardDef) == null)
			{
				game.Director.UserSettings.Boards.Current = game.Director.UserSettings.Boards.Create(boardDef);
				game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).UpdateCharacterBoards();
				game.Director.UserSettings.Save();
				
				game.GameMenu.OverlayViews.ShowView<MessageBoxView>().ShowMessage(Language.Get("SONY_DEVICE_PRIZE_TEXT"), Language.Get("OK_BTN"), null);
			}
		}
		
		return wasPostLevelInterstitalSowned;
	}

	/// <summary>
	/// The back key or joystick button 1 opens the quit confirmation only when no overlay view is
	/// shown, and it also asks for an interstitial.
	/// </summary>
	void Update()
	{
		if (Application.isPlaying)
		{
			UpdateLeague();
			if( Input.GetKeyDown( KeyCode.Escape ) || Input.GetKeyDown( "joystick button 1" ) )
			{
				if ( gameMenu.OverlayViews.NoViewShown )
				{
					FiberCtrl.Pool.Run( ReallyQuit() );
					CytarenSdk.Instance.ShowInterstitial();
				}
			}
		}
	}

	/// <summary>
	/// Latch so UpdateActiveLeagueCr starts only on the first frame after the active league's end
	/// time passes. It clears again once the end time lies in the future, for example after the
	/// league is refreshed.
	/// </summary>
	bool leagueEnded;
	void UpdateLeague()
	{
		if (game.Director.LeagueManager.ActiveLeague.IsValid) 
		{
			TimeSpan timeUntilLeagueEnds = game.Director.LeagueManager.ActiveLeague.UtcEndTime - DateTime.UtcNow;
			if (timeUntilLeagueEnds.TotalSeconds <= 0 && !leagueEnded)
			{
				leagueEnded = true;
				FiberCtrl.Pool.Run(game.Director.LeagueManager.UpdateActiveLeagueCr());
			}
			else if (timeUntilLeagueEnds.TotalSeconds > 0)
			{
				leagueEnded = false;
			}
		}
	}
	
	/// <summary>
	/// Never reports finished, unlike MessageBoxView, which finishes after a button press.
	/// </summary>
	public bool Finished { get { return false; } }
}
