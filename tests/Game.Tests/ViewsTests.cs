using System.IO;
using UnityEngine;
using Xunit;
using static TestSetup;

// The settings view and the celebration views, loaded from their prefabs by the game's menu.
public class ViewsTests
{
	// Boots the game from its start as a player past the tutorial and waits for the main menu.
	static void Tap(string name)
	{
		TestSetup.Tap(name);
		Player.Run(0.5f);
	}

	static bool Shown<T>(Game game) where T : View
	{
		return game.GameMenu.GetView<T>().gameObject.activeInHierarchy;
	}

	// J24: the settings' switches change and save the user's settings; credits open over them.
	[Fact]
	public void SettingsSwitchSoundMusicAndTutorialAndOpenTheCredits()
	{
		Game game = BootToMainMenu();
		Tap("SettingsButton");
		Assert.True(Shown<SettingsView>(game));

		Tap("Sound");
		Tap("Music");
		Tap("Tutorial");
		Tap("Notifications");
		Assert.False(LocalNotificationManager.Enabled);
		UserSettingsManager settings = game.Director.UserSettings;
		Assert.False(settings.Settings.SoundsEnabled);
		Assert.False(settings.Settings.MusicEnabled);
		Assert.True(settings.TutorialActive);
		Assert.False(game.GameMenu.GetView<SettingsView>().sound.on.activeSelf);

		Tap("Credits");
		Assert.True(Shown<CreditsView>(game));
		Tap("CreditsClose");
		Tap("SettingsClose");
		Assert.False(Shown<SettingsView>(game));
		Assert.False(Shown<CreditsView>(game));
	}

	// J25: a rank-up is claimed with a spin of the wheel.
	[Fact]
	public void ARankUpIsClaimedWithASpinOfTheWheel()
	{
		Game game = BootToMainMenu();
		FiberCtrl.Pool.Run(AdProviderKiip.ShowCharacterRankUpView(game, game.Director.UserSettings.Characters.Current));
		Player.Run(1f);
		CharacterRankUpView view = game.GameMenu.GetView<CharacterRankUpView>();
		Assert.True(Shown<CharacterRankUpView>(game));
		Assert.Equal(game.Director.UserSettings.Characters.Current.Definition.Name, view.characterNameLabel.text);

		Tap("Claim");
		Assert.False(Shown<CharacterRankUpView>(game));
		Assert.True(Shown<SpinTheWheelView>(game));
	}

	// J25: the login prize pays 10 bucks and the "Social Blast" board, then opens its gear box.
	[Fact]
	public void TheLoginPrizePaysBucksAndTheBoardThenOpensTheGearBox()
	{
		Game game = BootToMainMenu();
		int bucks = game.Director.UserSettings.Currency.Diamonds;
		game.GameMenu.OverlayViews.PushView<LoginPrizeView>().Show();
		Player.Run(1f);
		Assert.Equal(bucks + 10, game.Director.UserSettings.Currency.Diamonds);
		Assert.NotNull(game.Director.UserSettings.Boards.GetEntityFromDefinition(game.Director.boardDatabase.GetBoardFromName("Social Blast")));

		Tap("LoginPrizeClose");
		Assert.False(Shown<LoginPrizeView>(game));
		Assert.True(Shown<GearBoxView>(game));
	}

	// J25: the tournament's end credits its rewards once shown.
	[Fact]
	public void TheTournamentsEndCreditsItsRewards()
	{
		Game game = BootToMainMenu();
		CurrencyManager currency = game.Director.UserSettings.Currency;
		int coins = currency.Coins, bucks = currency.Diamonds;
		TournamentEndedView view = game.GameMenu.OverlayViews.PushView<TournamentEndedView>();
		view.Show(3, 500, 1, 1000);
		Player.Run(1f);
		Assert.Equal(coins + 500, currency.Coins);
		Assert.Equal(bucks + 3, currency.Diamonds);
		Assert.Equal(500.FormatNumber(), view.totalRewards.coinsLabel.text);

		Tap("TournamentEndedClose");
		Assert.False(Shown<TournamentEndedView>(game));
	}

	// J25: the rating view answers with the button tapped and the don't-ask-again box.
	[Fact]
	public void TheRatingViewAnswersWithTheTappedButtonAndTheCheckBox()
	{
		Game game = BootToMainMenu();
		RatingView view = game.GameMenu.OverlayViews.PushView<RatingView>();
		view.Show(game.Director.UserSettings);
		Player.Run(1f);

		Tap("DontAskMeAgain");
		Tap("FourOrLess");
		Assert.Equal(ReviewManagerBase.AskForReviewViewResult.FOUR_OR_LESS, view.AskForReviewViewResult);
		Assert.True(view.DontAskAgainResult);
		Assert.False(Shown<RatingView>(game));
	}

	// J25: each plain pop-up shows until its close button is tapped, and tells which was tapped.
	[Fact]
	public void PopUpsCloseOnTheirButtons()
	{
		Game game = BootToMainMenu();
		game.GameMenu.OverlayViews.PushView<TokenInfoView>().Show(null);
		Player.Run(1f);
		Tap("TokenInfoEquip");
		Assert.Equal(0, game.GameMenu.GetView<TokenInfoView>().ExitCode);
		Assert.False(Shown<TokenInfoView>(game));

		int equipped = 0;
		EquipView equip = game.GameMenu.OverlayViews.PushView<EquipView>();
		equip.Show(EquipView.GameMode.League, delegate { equipped++; });
		Player.Run(1f);
		Assert.True(equip.scooterPivot.activeSelf);
		Assert.False(equip.skateboardPivot.activeSelf);
		Tap("EquipViewClose");
		Assert.Equal(1, equip.ExitCode);
		Assert.Equal(1, equipped);

		game.GameMenu.OverlayViews.PushView<WelcomeView>().Show();
		Player.Run(1f);
		Tap("WelcomeClose");
		game.GameMenu.OverlayViews.PushView<WelcomeBoardsView>().Show();
		Player.Run(1f);
		Tap("WelcomeBoardsClose");
		game.GameMenu.OverlayViews.PushView<ThemeUnlockedView>().Show(ThemeTypes.Rio);
		Player.Run(1f);
		Assert.Equal(ThemeLocalizations.GetName(ThemeTypes.Rio), game.GameMenu.GetView<ThemeUnlockedView>().themeName.text);
		Tap("ThemeUnlockedClose");
		Character character = game.Director.UserSettings.Characters.Current;
		game.GameMenu.OverlayViews.PushView<OutfitUnlockedView>().Show(character, character.Definition.Outfits[0]);
		Player.Run(1f);
		Assert.Same(game.GameMenu.GetView<OutfitUnlockedView>().characterPivot, character.Definition.SkinModel.transform.parent);
		Tap("OutfitUnlockedClose");
		Assert.NotSame(game.GameMenu.GetView<OutfitUnlockedView>().characterPivot, character.Definition.SkinModel.transform.parent);

		ThemeLoadingView loading = game.GameMenu.OverlayViews.PushView<ThemeLoadingView>();
		loading.Show(ThemeTypes.Rio, "no connection");
		Player.Run(1f);
		Assert.True(loading.errorPivot.activeSelf);
		Assert.True(loading.closeButton.activeSelf);
		loading.Close();
		Player.Run(1f);
		Assert.False(Shown<OutfitUnlockedView>(game));
		Assert.False(Shown<ThemeLoadingView>(game));
		Assert.False(Shown<WelcomeView>(game));
		Assert.False(Shown<WelcomeBoardsView>(game));
		Assert.False(Shown<ThemeUnlockedView>(game));
	}

	// J25: the login nag's login button ends the nag and logs into Facebook as the menu's does.
	[Fact]
	public void TheLoginNagsLoginButtonLogsIntoFacebook()
	{
		Game game = BootToMainMenu();
		game.GameMenu.OverlayViews.PushView<LoginNagView>().Show();
		Player.Run(1f);
		Tap("LoginNagLogin");
		Player.Run(2f);
		Assert.False(Shown<LoginNagView>(game));
		Assert.True(game.Director.FacebookClient.IsSessionValid);
	}

	// J24: Facebook login from the settings.
	[Fact]
	public void TheSettingsLogIntoFacebook()
	{
		Game game = BootToMainMenu();
		Tap("SettingsButton");
		Tap("FacebookLogin");
		Player.Run(2f);
		Assert.True(game.Director.FacebookClient.IsSessionValid);
	}

	// J24: the release build hides the developer buttons; their handlers (what a tap on them would
	// call) open the developer menu and the ad tester, and the developer menu stays open while it
	// draws.
	[Fact]
	public void TheDeveloperButtonsAreHiddenAndOpenTheDeveloperMenuAndTheAdTester()
	{
		Game game = BootToMainMenu();
		Tap("SettingsButton");
		SettingsView settings = game.GameMenu.GetView<SettingsView>();
		Assert.False(settings.devButtons.activeSelf);
		Assert.False(settings.adTesterButton.activeSelf);

		settings.SendMessage("ShowDeveloperMenu", new UIEvent());
		Player.Run(1f);
		DeveloperMenuView developerMenu = game.GameMenu.GetView<DeveloperMenuView>();
		developerMenu.SendMessage("OnGUI");
		Player.Run(1f);
		Assert.True(Shown<DeveloperMenuView>(game));
		Assert.False(developerMenu.Finished);

		settings.SendMessage("AdTesterClicked", new UIEvent());
		Player.Run(1f);
		Assert.True(Shown<AdTesterView>(game));
		Tap("AdTesterClose");
		Assert.False(Shown<AdTesterView>(game));
	}

	// J25, J38: the welcome shows on the first main menu and the boards' welcome on the first visit
	// to the boards, each once, as their saved flags tell.
	[Fact]
	public void TheWelcomesShowOnceEach()
	{
		Game game = BootToMainMenu(false);
		WelcomeManager welcome = game.Director.UserSettings.Welcome;
		Assert.True(Shown<WelcomeView>(game));
		Assert.True(welcome.WelcomeShown);
		Tap("WelcomeClose");
		Assert.False(welcome.BoardsWelcomeShown);
		Tap("BoardsTab");
		Assert.True(Shown<WelcomeBoardsView>(game));
		Assert.True(welcome.BoardsWelcomeShown);
		Tap("WelcomeBoardsClose");
		Tap("CharactersTab");
		Tap("BoardsTab");
		Assert.False(Shown<WelcomeBoardsView>(game));
		Assert.False(Shown<WelcomeView>(game));
	}

	// J18, J25: a board upgraded in the info box is celebrated with its new level, as the box
	// shows it.
	[Fact]
	public void TheBoardLevelUpShowsTheNewLevel()
	{
		Game game = BootToMainMenu();
		game.Director.UserSettings.Currency.Coins = 5000;
		Tap("BoardsTab");
		Tap("UpgradeButton");
		Assert.True(Shown<BoardLevelUpView>(game));
		Assert.Equal(1, game.Director.UserSettings.Boards.Current.Level);
		Assert.Equal("2", game.GameMenu.GetView<BoardLevelUpView>().levelLabel.text);
	}
}
