using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// Boots the game from its start with a save of a player past the tutorial (saved through the
	// game's own settings), skips the intro and waits for the main menu.
	static Game BootToMainMenu()
	{
		TestSetup.ResetPlayer();
		UserSettingsManager saved = new UserSettingsManager();
		saved.TutorialActive = false;
		saved.Save();
		Boot.Start();
		Boot.Command("wait 8", new StringWriter());
		Game game = GameDirector.Instance.Game;
		Boot.Command("tap Skip", new StringWriter());
		Boot.Command("wait 4", new StringWriter());
		Assert.Equal(Game.State.MainMenu, game.CurrentState);
		return game;
	}

	static void Tap(string name)
	{
		StringWriter output = new StringWriter();
		Assert.True(Boot.Command("tap " + name, output), output.ToString());
	}

	// J16: Escape asks before quitting; Cancel keeps the game, and Play starts a run.
	[Fact]
	public void EscapeAsksBeforeQuittingAndPlayStartsARun()
	{
		Game game = BootToMainMenu();
		Boot.Command("key Escape", new StringWriter());
		Player.Run(1f);
		MessageBoxView box = game.GameMenu.GetView<MessageBoxView>();
		Assert.True(box.gameObject.activeSelf);
		Assert.Equal(Language.Get("QUIT_QUESTION"), box.messageLabel.text);
		Tap("Button1");
		Player.Run(1f);
		Assert.False(box.gameObject.activeSelf);
		Assert.False(Boot.QuitRequested);

		Tap("Play");
		Player.Run(1f);
		Assert.Equal(Game.State.Playing, game.CurrentState);
	}

	// J16: the currency bar follows the coins.
	[Fact]
	public void CurrencyBarFollowsTheCoins()
	{
		Game game = BootToMainMenu();
		game.Director.UserSettings.Currency.Coins = 1234;
		Assert.Equal(1234.FormatNumber(true), game.GameMenu.GetView<MainMenuView>().currencyBar.GetComponent<CurrencyBar>().coinsLabel.text);
	}

	// J17: the next character in the carousel is bought with coins and becomes the current one.
	[Fact]
	public void BuyingTheNextCharacterMakesItCurrent()
	{
		Game game = BootToMainMenu();
		GameStateMainMenu menu = game.GetGameState<GameStateMainMenu>(Game.State.MainMenu);
		game.Director.UserSettings.Currency.Coins = 50000;
		Tap("NextCharacter");
		Player.Run(1f);
		CharacterDefinition next = menu.SelectedCharacter;
		Assert.Null(game.Director.UserSettings.Characters.GetEntityFromDefinition(next));
		int price = next.Price.CoinPrice;

		Tap("CharacterBuy");
		Player.Run(1f);
		Assert.Same(next, game.Director.UserSettings.Characters.Current.Definition);
		Assert.Equal(50000 - price, game.Director.UserSettings.Currency.Coins);
	}

	// J17: without enough coins nothing is bought.
	[Fact]
	public void ACharacterIsNotBoughtWithoutEnoughCoins()
	{
		Game game = BootToMainMenu();
		GameStateMainMenu menu = game.GetGameState<GameStateMainMenu>(Game.State.MainMenu);
		game.Director.UserSettings.Currency.Coins = 0;
		Tap("NextCharacter");
		Player.Run(1f);
		Tap("CharacterBuy");
		Player.Run(1f);
		Assert.Null(game.Director.UserSettings.Characters.GetEntityFromDefinition(menu.SelectedCharacter));
	}

	// J18: a spin of the wheel is paid, turns and gives its prize.
	[Fact]
	public void SpinningTheWheelGivesAPrize()
	{
		Game game = BootToMainMenu();
		CurrencyManager currency = game.Director.UserSettings.Currency;
		currency.Coins = 5000;
		game.GameMenu.GetView<MainMenuView>().tabs.ShowTab("Boards");
		Player.Run(1f);
		Tap("SpinBuy");
		Player.Run(0.5f);
		SpinTheWheelView wheel = game.GameMenu.GetView<SpinTheWheelView>();
		Assert.True(wheel.gameObject.activeSelf);
		int coins = currency.Coins;
		int bucks = currency.Diamonds;

		Tap("WheelSpin");
		Player.Run(wheel.spinDuration + 0.5f);
		// A board, coins, bucks or a token: the first three show in the player's settings.
		Assert.NotEqual(string.Empty, wheel.prizeLabel.text);
		Assert.True(wheel.BoardsWereChanged || currency.Coins > coins || currency.Diamonds > bucks || wheel.prizeLabel.text.StartsWith("MiaToken"));
		Tap("WheelClose");
		Player.Run(1f);
		Assert.False(wheel.gameObject.activeSelf);
	}

	// J20: the starter pack's store purchase is answered unpaid, so nothing is given.
	[Fact]
	public void TheStarterPackIsNotGivenUnpaid()
	{
		Game game = BootToMainMenu();
		CurrencyManager currency = game.Director.UserSettings.Currency;
		int coins = currency.Coins;
		StarterPackView view = game.GameMenu.OverlayViews.PushView<StarterPackView>();
		view.Show();
		Player.Run(1f);
		Tap("StarterPackBuy");
		Player.Run(1f);
		Assert.False(view.Finished);
		Assert.Equal(coins, currency.Coins);
	}

	// J21: a completed mission is claimed from the missions tab and gives a medal.
	[Fact]
	public void ClaimingAMissionGivesAMedal()
	{
		Game game = BootToMainMenu();
		Mission mission = game.Director.UserSettings.Missions.ActiveMissions[0];
		mission.Progress = mission.Definition.Goal;
		Character character = game.Director.UserSettings.Characters.Current;
		int medals = character.Medals;
		game.GameMenu.GetView<MainMenuView>().tabs.ShowTab("Missions");
		Player.Run(1f);

		Tap("Claim0");
		Player.Run(2f);
		Assert.True(mission.IsClaimed);
		Assert.Equal(medals + 1, character.Medals);
		Assert.Equal(1, game.Director.UserSettings.Travel.RankProgress);
	}

	// J25: a celebration view closes with a tap.
	[Fact]
	public void TheBoardBoughtCelebrationClosesWithATap()
	{
		Game game = BootToMainMenu();
		FiberCtrl.Pool.Run(AdProviderKiip.ShowBoardBoughtView(game, game.Director.UserSettings.Boards.Current));
		Player.Run(1f);
		BoardBoughtView view = game.GameMenu.GetView<BoardBoughtView>();
		Assert.True(view.gameObject.activeSelf);
		Assert.Equal(game.Director.UserSettings.Boards.Current.Definition.Name, view.boardName.text);
		Tap("BoardBoughtClose");
		Player.Run(1f);
		Assert.False(view.gameObject.activeSelf);
	}
}
