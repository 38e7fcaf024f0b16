using System.IO;
using UnityEngine;
using Xunit;
using static TestSetup;

public class MenuTests
{
	// Boots the game from its start with a save of a player past the tutorial (saved through the
	// game's own settings), skips the intro and waits for the main menu.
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

	// J16: the currency bar follows the coins, showing the amount as the bucks label does.
	[Fact]
	public void CurrencyBarFollowsTheCoins()
	{
		Game game = BootToMainMenu();
		game.Director.UserSettings.Currency.Coins = 480;
		Assert.Equal("480", game.GameMenu.GetView<MainMenuView>().currencyBar.GetComponent<CurrencyBar>().coinsLabel.text);
	}

	// J17: the carousel brings the selected character into its focus; the next one is bought with
	// coins and becomes the current one; the carousel moved back makes the first one current again.
	[Fact]
	public void BuyingTheNextCharacterMakesItCurrent()
	{
		Game game = BootToMainMenu();
		GameStateMainMenu menu = game.GetGameState<GameStateMainMenu>(Game.State.MainMenu);
		game.Director.UserSettings.Currency.Coins = 50000;
		Tap("NextCharacter");
		Player.Run(1f);
		// The selected character is the one in the carousel's focus.
		Assert.Equal(game.StartEnvironment.locationFocus.transform.position, menu.ActiveCharacter.transform.position);
		CharacterDefinition next = menu.SelectedCharacter;
		Assert.Null(game.Director.UserSettings.Characters.GetEntityFromDefinition(next));
		int price = next.Price.CoinPrice;
		int bucksWrites = 0;
		game.Director.UserSettings.Currency.DiamondsChanged += (currency, previous, current) => bucksWrites++;

		Tap("CharacterBuy");
		Player.Run(1f);
		Assert.Same(next, game.Director.UserSettings.Characters.Current.Definition);
		Assert.Equal(50000 - price, game.Director.UserSettings.Currency.Coins);
		// Only the coins spent change; the bucks are not written (no "+0" toast).
		Assert.Equal(0, bucksWrites);

		// The one after it comes into the focus in its turn.
		Tap("NextCharacter");
		Player.Run(1f);
		Assert.True(menu.ActiveCharacter.gameObject.activeSelf);
		Assert.Equal(game.StartEnvironment.locationFocus.transform.position, menu.ActiveCharacter.transform.position);

		// Back on the first character, it is the current one again, and saved.
		Tap("PreviousCharacter");
		Player.Run(1f);
		Tap("PreviousCharacter");
		Player.Run(1f);
		Assert.NotSame(next, game.Director.UserSettings.Characters.Current.Definition);
		Assert.Equal(game.Director.UserSettings.Characters.CurrentID, UserSettingsManager.Load().Characters.CurrentID);

		// Back from the first character, the last one comes into focus and the first stands after it.
		MainMenuCharacter first = menu.ActiveCharacter;
		Tap("PreviousCharacter");
		Player.Run(1f);
		Assert.Equal(game.StartEnvironment.locationFocus.transform.position, menu.ActiveCharacter.transform.position);
		Assert.Equal(game.StartEnvironment.locationNext.transform.position, first.transform.position);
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
		TokenManager tokens = game.Director.UserSettings.Tokens;

		Tap("WheelSpin");
		Player.Run(wheel.spinDuration + 0.5f);
		// A board, coins, bucks or a token, which reads as the character it unlocks.
		Assert.NotEqual(string.Empty, wheel.prizeLabel.text);
		Assert.True(wheel.BoardsWereChanged || currency.Coins > coins || currency.Diamonds > bucks || (tokens.GetTokenLevel("MiaToken") > 0 && wheel.prizeLabel.text.StartsWith("Christy")));
		Tap("WheelClose");
		Player.Run(1f);
		Assert.False(wheel.gameObject.activeSelf);
	}

	// J20: the configuration's Nth return to the menu offers the starter pack at the store's
	// price; the store answers unpaid, so nothing is given. Paid, the pack is given and owned.
	[Fact]
	public void TheStarterPackIsOfferedAtTheStorePriceAndNotGivenUnpaid()
	{
		Game game = BootToMainMenu();
		CurrencyManager currency = game.Director.UserSettings.Currency;
		SynetroPlayerPrefs.SetInt("StarterPackRunPrefs", game.Director.ConfigurationManager.Config.StarterPackNagEveryNth - 1);
		DirectorTests.PlayARun(game);
		StarterPackView view = game.GameMenu.GetView<StarterPackView>();
		Assert.Same(view, game.GameMenu.OverlayViews.ActiveView);
		Assert.NotNull(Servers.BillingService.GetPrice("starter_pack"));
		Assert.Equal(Servers.BillingService.GetPrice("starter_pack"), view.iapPriceLabel.text);
		int coins = currency.Coins;
		Tap("StarterPackBuy");
		Player.Run(1f);
		Assert.False(view.Finished);
		Assert.Equal(coins, currency.Coins);

		Servers.BillingService.PayForPurchases = true;
		Tap("StarterPackBuy");
		Player.Run(1f);
		Servers.BillingService.PayForPurchases = false;
		Assert.True(currency.Coins > coins);
		Assert.Equal(1, game.Director.UserSettings.PackNumber);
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

	// J26: a mission completed in play and claimed counts once toward "complete N missions", and a
	// skipped one counts once too.
	[Fact]
	public void AClaimedOrSkippedMissionCountsOnce()
	{
		Game game = BootToMainMenu();
		Mission completeMissions = game.Director.UserSettings.Achievements.ActiveMissions.Find(m => m.Definition.Objective == GameEventType.CompleteMission);
		Mission mission = game.Director.UserSettings.Missions.ActiveMissions[0];
		mission.Progress = mission.Definition.Goal;
		game.Director.UserSettings.Currency.Diamonds = 5;
		game.GameMenu.GetView<MainMenuView>().tabs.ShowTab("Missions");
		Player.Run(1f);

		Tap("Claim0");
		Player.Run(2f);
		Assert.Equal(1, completeMissions.Progress);
		Tap("Skip1");
		Player.Run(2f);
		Assert.Equal(2, completeMissions.Progress);
	}

	// J18, J26: the wheel of a city not yet owned is not sold, and a spin counts for its own city.
	[Fact]
	public void ALockedCitysWheelIsNotSoldAndASpinCountsForItsCity()
	{
		Game game = BootToMainMenu();
		MainMenuBoardsTab page = game.GameMenu.GetView<MainMenuView>().tabs.GetTab<MainMenuBoardsTab>();
		Tap("BoardsTab");
		Player.Run(1f);
		Tap("RioCategory");
		Player.Run(0.5f);
		Assert.False(page.infoBox.spinButton.buyButton.gameObject.activeInHierarchy);

		string city = null;
		game.Director.GameEventManager.OnEvent += (m, e, amount, absolute, data) =>
		{
			if (e == GameEventType.SpinTheWheel)
				city = data;
		};
		SpinTheWheelView wheel = game.GameMenu.OverlayViews.PushView<SpinTheWheelView>();
		wheel.Show(game.Director.UserSettings.Characters.Current, game.Director.ConfigurationManager.Config.SpinWheels.GetWheelFromCategory("Rio"), view => { });
		Tap("WheelSpin");
		Player.Run(wheel.spinDuration + 0.5f);
		Assert.Equal("Rio", city);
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

	// J19: an outfit unlocked by rank is claimed when the outfits page shows it, bought (with its
	// celebration) and worn; equipping another one puts that on the character.
	[Fact]
	public void AnOutfitUnlockedByRankIsClaimedBoughtAndEquipped()
	{
		Game game = BootToMainMenu();
		Character character = game.Director.UserSettings.Characters.Current;
		while (character.GetRank(game.Director.rankDatabase) < 2)
		{
			character.Medals++;
		}
		game.Director.UserSettings.Currency.Coins = 5000;
		MainMenuView menu = game.GameMenu.GetView<MainMenuView>();
		menu.tabs.ShowTab("Outfits");
		Player.Run(1f);
		MainMenuOutfitItem[] rows = menu.tabs.GetComponentsInChildren<MainMenuOutfitItem>();
		Assert.Equal(character.Definition.Outfits.Count, rows.Length);
		MainMenuOutfitItem street = rows[1];
		Assert.Equal(3, street.CurrentOutfit.MinimumRank);
		Assert.True(street.CurrentOutfit.IsClaimed(character));

		UICamera.Tap(street.GetComponentInChildren<BuyButton>().transform.Find("OutfitBuy").gameObject);
		Player.Run(1f);
		Assert.Equal(5000 - street.CurrentOutfit.Price.CoinPrice, game.Director.UserSettings.Currency.Coins);
		Assert.Equal(street.CurrentOutfit.ID, character.CurrentOutfitID);
		Assert.True(game.GameMenu.GetView<OutfitUnlockedView>().gameObject.activeSelf);
		Tap("OutfitUnlockedClose");
		Player.Run(1f);
		Assert.True(street.equippedPivot.activeSelf);

		Tap("OutfitEquip");
		Player.Run(1f);
		Assert.Equal(rows[2].CurrentOutfit.ID, character.CurrentOutfitID);
		Assert.Same(rows[2].CurrentOutfit, character.Definition.SkinModel.outfitChanger.CurrentOutfit);
		Assert.False(street.equippedPivot.activeSelf);
	}

	// J22: a theme reached on the travel map is bought, downloaded from the theme server, and the
	// trip to it goes through the theme loading view and the intro back to the menu, in Rio.
	[Fact]
	public void AThemeOnTheTravelMapIsBoughtDownloadedAndTravelledTo()
	{
		Game game = BootToMainMenu();
		string server = Path.Combine(Path.GetTempPath(), "theme-server-" + System.Guid.NewGuid().ToString("N"));
		System.Environment.SetEnvironmentVariable("THEME_SERVER_DIR", server);
		// The Rio bundle on the server holds the default theme's assets.
		string bundle = ThemeBundleFolder(server, ThemeTypes.Rio);
		string resources = Path.Combine(System.AppContext.BaseDirectory, "Resources");
		foreach (string file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(bundle, file.Substring(resources.Length + 1));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		game.Director.UserSettings.Travel.InvokeProgress(game.Director.travelWorld.GetMaxProgress());
		game.Director.UserSettings.Currency.Coins = 20000;
		Tap("TravelTab");
		Player.Run(1f);
		Tap("ThemeBuy");
		Player.Run(1f);
		Assert.True(game.Director.UserSettings.Travel.IsThemeOwned(ThemeTypes.Rio));
		Assert.Equal(0, game.Director.UserSettings.Currency.Coins);
		Tap("ThemeUnlockedClose");
		Player.Run(1f);
		Tap("ThemeDownload");
		Player.Run(1f);
		Assert.True(ThemeManager.Instance.ThemeDownloader.IsThemeDownloaded(ThemeTypes.Rio));

		GameSettings newYork = game.Settings;
		Tap("ThemeTravel");
		Player.Run(0.2f);
		Assert.True(game.GameMenu.GetView<ThemeLoadingView>().gameObject.activeSelf);
		Player.Run(8f);
		Assert.Equal(ThemeTypes.Rio, ThemeManager.Instance.CurrentTheme);
		Assert.Equal(Game.State.MainMenu, game.CurrentState);
		Assert.NotSame(newYork, game.Settings);
		Assert.Same(ThemeManager.Instance.LoadAsset("GameSettings", typeof(GameObject)), game.Settings.gameObject);
	}

	// J23: signed in, the player's run score shows in the world league; when the league week ends,
	// its results show on the tournament tab and their prize is claimed.
	[Fact]
	public void TheLeagueShowsTheScoreAndItsResultsAreClaimed()
	{
		Game game = BootToMainMenu();
		MainMenuTournamentTab page = game.GameMenu.GetView<MainMenuView>().tabs.GetTab<MainMenuTournamentTab>();
		Tap("TournamentTab");
		Player.Run(1f);
		Tap("Tab2");
		Tap("TournamentLogin");
		Player.Run(2f);
		Assert.True(game.Director.CloudClient.HasValidUser);
		game.Director.LeagueManager.SubmitScore(1234);
		Player.Run(1f);
		Tap("Tab1");
		Player.Run(1f);
		MainMenuScoreBoardItem[] rows = page.league.scoreBoard.grid.GetComponentsInChildren<MainMenuScoreBoardItem>();
		Assert.Equal(1, rows.Length);
		Assert.Equal(Language.FormatNumber(1234), rows[0].scoreLabel.text);

		Servers.GameServer.EndLeaguePeriod();
		game.Director.LeagueManager.SubmitScore(2000);
		Player.Run(2f);
		Assert.True(page.tournamentEnded.gameObject.activeSelf);
		// The week's result on the default theme's board pays the prize of its place in its league.
		CloudLeagueResult result = game.Director.LeagueManager.PendingResults.Results.Find(r => r.Leaderboard == (int)ThemeManager.DefaultTheme);
		int prize = game.Director.ConfigurationManager.Config.LeaguePrizes[(int)result.LeagueType].GetPrizeTier(0).GetPlacementPrize(result.Place - 1).Coins;
		Assert.Equal(prize.FormatNumber(), page.tournamentEnded.totalRewards.coinsLabel.text);
		int coins = game.Director.UserSettings.Currency.Coins;
		Tap("TournamentClaim");
		Player.Run(1f);
		Assert.True(game.GameMenu.GetView<TournamentEndedView>().gameObject.activeSelf);
		Assert.Equal(coins + prize, game.Director.UserSettings.Currency.Coins);
	}

	// J33: signed in, the friends' tournament rows show the prize of their place.
	[Fact]
	public void FriendTournamentRowsShowTheirPrizes()
	{
		ServicesTests.ResetServices();
		Game game = BootToMainMenu();
		ServicesTests.LogInWithFriend(game.Director);
		game.Director.TournamentManager.SubmitScore(500);
		Player.Run(0.5f);
		Tap("TournamentTab");
		Player.Run(1f);
		Tap("Tab2");
		Player.Run(1f);
		MainMenuTournament page = game.GameMenu.GetView<MainMenuView>().tabs.GetTab<MainMenuTournamentTab>().tournament;
		MainMenuScoreBoardItem[] rows = page.scoreBoard.grid.GetComponentsInChildren<MainMenuScoreBoardItem>();
		int participants = game.Director.TournamentManager.ActiveTournament.Scores.Count;
		CompetitionPlacementPrize prize = game.Director.ConfigurationManager.Config.TournamentPrizes.GetPrizeTier(participants).GetPlacementPrize(0);
		Assert.True(rows[0].prizePivot.activeSelf);
		Assert.Equal(Language.FormatNumber(prize.Bucks > 0 ? prize.Bucks : prize.Coins), rows[0].prizeLabel.text);
	}

	// J23: on the tournament tab, a participation reward the runs reached no longer shows as not
	// reached; the next one still does.
	[Fact]
	public void AReachedParticipationRewardShowsAsReached()
	{
		Game game = BootToMainMenu();
		for (int i = 0; i < 3; i++)
		{
			DirectorTests.PlayARun(game);
		}
		Tap("TournamentTab");
		Player.Run(2f);
		ParticipationRewardItem[] items = game.GameMenu.GetView<MainMenuView>().GetComponentsInChildren<ParticipationRewardItem>();
		Assert.True(items[0].IsClaimable);
		Assert.False(items[0].notReachedYetPivot.activeSelf);
		Assert.True(items[1].notReachedYetPivot.activeSelf);
	}

	// J18: a board is bought for its price and worn; the page then shows it owned, with no
	// second purchase offered.
	[Fact]
	public void ABoardIsBoughtOnce()
	{
		Game game = BootToMainMenu();
		CurrencyManager currency = game.Director.UserSettings.Currency;
		currency.Coins = 10000;
		MainMenuBoardsTab page = game.GameMenu.GetView<MainMenuView>().tabs.GetTab<MainMenuBoardsTab>();
		Tap("BoardsTab");
		Player.Run(1f);
		Tap("BoardItem(Clone) 2");
		Player.Run(0.5f);
		Tap("BoardBuy");
		Player.Run(1f);
		Assert.Same(page.boardsList.SelectedItem.BoardDefinition, game.Director.UserSettings.Boards.Current.Definition);
		Assert.Equal(5000, currency.Coins);
		Assert.False(page.infoBox.buyButtonPivot.activeInHierarchy);
	}

	// J18: the Special category lists the Social Blast and UFO boards; the second item is tapped
	// by its place among the clones, and an owned special board is equipped and saved. A board made
	// current elsewhere (the login prize's) shows on the page's next visit, with Equip for the one
	// before.
	[Fact]
	public void TheSpecialBoardsAreListedAndEquipped()
	{
		Game game = BootToMainMenu();
		BoardManager boards = game.Director.UserSettings.Boards;
		MainMenuBoardsTab page = game.GameMenu.GetView<MainMenuView>().tabs.GetTab<MainMenuBoardsTab>();
		Tap("BoardsTab");
		Player.Run(1f);
		Assert.False(page.infoBox.equipButton.activeSelf);
		Tap("PetsTab");
		Board social = boards.Create(game.Director.boardDatabase.GetBoardFromName("Social Blast"));
		boards.Current = social;
		Tap("BoardsTab");
		Player.Run(1f);
		Assert.True(page.infoBox.equipButton.activeSelf);
		Tap("EquipButton");
		Tap("SpecialCategory");
		Player.Run(0.5f);
		Tap("BoardItem(Clone) 2");
		Player.Run(0.5f);
		Assert.Equal("UFO", page.boardsList.SelectedItem.BoardDefinition.Name);

		Tap("BoardItem(Clone) 1");
		Player.Run(0.5f);
		Tap("EquipButton");
		Player.Run(0.5f);
		Assert.Same(social, boards.Current);
		Assert.Equal(boards.CurrentID, UserSettingsManager.Load().Boards.CurrentID);
	}

	// J31: a pet is bought on the pets page for its coins (refused with too few), stands beside the
	// character, is left at home and chosen again, and runs with the player.
	[Fact]
	public void APetIsBoughtDroppedAndChosenOnThePetsPage()
	{
		Game game = BootToMainMenu();
		PetManager pets = game.Director.UserSettings.Pets;
		CurrencyManager currency = game.Director.UserSettings.Currency;
		MainMenuView menu = game.GameMenu.GetView<MainMenuView>();
		Tap("PetsTab");
		Player.Run(1f);
		Tap("PetItem(Clone) 2");
		Assert.Equal("Parrot", menu.pets.nameLabel.text);
		Tap("PetItem(Clone) 1");
		PetDefinition dog = game.Director.petDatabase.Get("Dog");
		currency.Coins = dog.CoinPrice - 1;
		Tap("PetBuy");
		Player.Run(0.5f);
		Assert.Null(pets.Current);
		Assert.Equal("Shop", menu.tabs.SelectedTabName);

		currency.Coins = dog.CoinPrice;
		Tap("PetsTab");
		Player.Run(1f);
		Tap("PetBuy");
		Assert.Same(dog, pets.Current.Definition);
		Assert.Equal(0, currency.Coins);
		Assert.Equal(game.StartEnvironment.petLocation.position, pets.CurrentPet.transform.position);
		Tap("PetDeselect");
		Assert.Null(pets.CurrentPet);
		Tap("PetSelect");
		Assert.Same(dog, pets.Current.Definition);

		Tap("CharactersTab");
		Player.Run(1f);
		Tap("Play");
		Player.Run(2f);
		Assert.InRange(game.Player.transform.position.x - pets.CurrentPet.transform.position.x, 0f, 1.5f);
	}
}
