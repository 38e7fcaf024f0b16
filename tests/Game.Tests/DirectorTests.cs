using System.IO;
using Servers;
using UnityEngine;
using Xunit;
using static TestSetup;

public class DirectorTests
{
	// A run from the menu: Play, a hit, no continue, and game over's Next back to the menu.
	internal static void PlayARun(Game game)
	{
		Tap("Play");
		Player.Run(1f);
		game.Player.Hit(GameSession.GameDeathType.Spycam);
		Player.Frame();
		game.GameMenu.GetView<ContinueView>().SkipClicked(new UIEvent());
		Player.Run(0.5f);
		game.GameMenu.GetView<GameOverView>().NextClicked(new UIEvent());
		Player.Run(1f);
		Assert.Equal(Game.State.MainMenu, game.CurrentState);
	}

	static Mission ActiveMission(MissionManager missions, string id)
	{
		return missions.ActiveMissions.Find(m => m.ID == id);
	}

	[Fact]
	public void MissionsCountGameEventsAndReportCompletion()
	{
		GameDirector director = LoadDirector();
		Mission completed = null;
		director.UserSettings.Missions.MissionComplete += (manager, mission) => completed = mission;

		director.GameEventManager.FireEvent(GameEventType.PickupShield);
		director.GameEventManager.FireEvent(GameEventType.PickupShield, 2);

		Mission shield = ActiveMission(director.UserSettings.Missions, "PickupShield3");
		Assert.True(shield.IsComplete);
		Assert.Same(shield, completed);
		Assert.Equal(4, director.UserSettings.Achievements.ActiveMissions.Count);
		Assert.Equal(3, director.UserSettings.DailyEvent.ActiveMissions.Count);
	}

	// J26: in a booted game an achievement completed by a game event reaches the game service.
	[Fact]
	public void CompletedAchievementReachesTheGameService()
	{
		GameService.Reset();
		Game game = BootToMainMenu();

		game.Director.GameEventManager.FireEvent(GameEventType.WinTournament);

		Assert.Equal(100f, GameService.GetAchievementProgress("gp.WinTournament"));
		Assert.True(ActiveMission(game.Director.UserSettings.Achievements, "WinTournament").IsComplete);
	}

	[Fact]
	public void DieAtMissionCountsOnlyInsideGoalWindow()
	{
		GameDirector director = LoadDirector();
		Mission dieAt = ActiveMission(director.UserSettings.Missions, "DieAt500");

		director.GameEventManager.FireEvent(GameEventType.DieAt, 499, true);
		Assert.Equal(0, dieAt.Progress);
		director.GameEventManager.FireEvent(GameEventType.DieAt, 601, true);
		Assert.Equal(0, dieAt.Progress);
		director.GameEventManager.FireEvent(GameEventType.DieAt, 600, true);
		Assert.True(dieAt.IsComplete);
	}

	[Fact]
	public void ClaimedMissionsMoveTravelOn()
	{
		GameDirector director = LoadDirector();
		MissionManager missions = director.UserSettings.Missions;
		foreach (Mission mission in missions.ActiveMissions)
		{
			mission.Complete(false);
			mission.IsClaimed = true;
		}
		Assert.True(director.UserSettings.Travel.IsRankComplete);

		director.UserSettings.Travel.InvokeProgress(10);

		Assert.NotNull(ActiveMission(missions, "DieAt1000"));
		Assert.Equal(0, director.UserSettings.Travel.RankProgress);
	}

	[Fact]
	public void TokenDailyCapStopsRunSpawns()
	{
		GameDirector director = LoadDirector();
		director.ConfigurationManager.UpdateConfiguration("{\"tokens\":[{\"id\":\"MiaToken\",\"amount\":5,\"maxTokensPerDay\":2,\"guaranteedTokenAfterHours\":0,\"probabilitytiers\":[{\"amountLimit\":0,\"chance\":0}]}]}");
		TokenManager tokens = director.UserSettings.Tokens;

		tokens.IncrementToken("MiaToken", 1);
		tokens.BeginRun(null);
		Assert.Equal("MiaToken", tokens.TokenThisRun.ID);

		tokens.PickupToken();
		tokens.BeginRun(null);
		Assert.Null(tokens.TokenThisRun);
		Assert.Equal(2, tokens.GetTokenLevel("MiaToken"));
	}

	[Fact]
	public void TokenGuaranteedDropNeedsWaitAfterLastGain()
	{
		GameDirector director = LoadDirector();
		TokenManager tokens = director.UserSettings.Tokens;
		director.ConfigurationManager.UpdateConfiguration("{\"tokens\":[{\"id\":\"MiaToken\",\"amount\":5,\"guaranteedTokenAfterHours\":1,\"probabilitytiers\":[{\"amountLimit\":0,\"gearboxChance\":0}]}]}");
		tokens.IncrementToken("MiaToken", 1);
		Assert.Null(tokens.FindRandomGearboxToken());

		director.ConfigurationManager.UpdateConfiguration("{\"tokens\":[{\"id\":\"MiaToken\",\"amount\":5,\"guaranteedTokenAfterHours\":0,\"probabilitytiers\":[{\"amountLimit\":0,\"gearboxChance\":0}]}]}");
		Assert.Equal("MiaToken", tokens.FindRandomGearboxToken().ID);
	}

	[Fact]
	public void BoughtThemeStaysOwned()
	{
		GameDirector director = LoadDirector();
		Assert.True(director.UserSettings.Travel.BuyTheme(ThemeTypes.Rio));

		Assert.True(Relaunch(director).UserSettings.Travel.IsThemeOwned(ThemeTypes.Rio));
	}

	// J32: a downloaded theme is downloaded again once the configuration gives it a newer version.
	[Fact]
	public void ANewerThemeVersionIsDownloadedAgain()
	{
		Game game = BootToMainMenu();
		string server = Path.Combine(Path.GetTempPath(), "theme-server-" + System.Guid.NewGuid().ToString("N"));
		System.Environment.SetEnvironmentVariable("THEME_SERVER_DIR", server);
		Directory.CreateDirectory(ThemeBundleFolder(server, ThemeTypes.Rio));
		ThemeAssetDownloader downloader = ThemeManager.Instance.ThemeDownloader;
		downloader.StartDownload(ThemeTypes.Rio);
		Player.Run(0.2f);
		Assert.True(downloader.IsThemeDownloaded(ThemeTypes.Rio));

		game.Director.ConfigurationManager.UpdateConfiguration("{\"themeAssetVersions\":[{\"theme\":\"Rio\",\"version\":2}]}");

		Assert.False(downloader.IsThemeDownloaded(ThemeTypes.Rio));
		Assert.NotNull(downloader.StartDownload(ThemeTypes.Rio));
	}

	[Fact]
	public void DailyLoginCountsOncePerDay()
	{
		GameDirector director = LoadDirector();
		Assert.True(director.DailyLoginManager.MarkLogin());
		Assert.False(director.DailyLoginManager.MarkLogin());
		Configuration config = director.ConfigurationManager.Config;
		Assert.False(director.FacebookLoginNagManager.MarkRun(config.LoginNagEveryNthRun, config.LoginNagMinInterval, config.LoginNagMaxTimes));
	}

	// J38: the settings and welcome flags come back on the next launch; a save edited by hand does
	// not.
	[Fact]
	public void SettingsAndWelcomeFlagsSurviveReload()
	{
		GameDirector director = LoadDirector();
		director.UserSettings.Settings.SoundsEnabled = false;
		director.UserSettings.Welcome.WelcomeShown = true;
		director.UserSettings.TutorialActive = false;

		director = Relaunch(director);

		Assert.False(GameDirector.StaticUserSettings.Settings.SoundsEnabled);
		Assert.True(director.UserSettings.Settings.MusicEnabled);
		Assert.True(director.UserSettings.Welcome.WelcomeShown);
		Assert.False(director.UserSettings.TutorialActive);

		// A save edited by hand (coins added) is refused: it loads as a new player's.
		PlayerPrefs.SetString("UserSettings", PlayerPrefs.GetString("UserSettings").Replace("\"coins\":0", "\"coins\":99999"));
		Assert.True(UserSettingsManager.Load().Settings.SoundsEnabled);
	}

	// J39: a group wants attention until it is marked, and the mark is saved.
	[Fact]
	public void AttentionIsWantedUntilMarked()
	{
		GameDirector director = LoadDirector();
		Assert.True(director.UserSettings.Attention.GroupNeedsAttention(null, "WorldTournament"));
		director.UserSettings.Attention.MarkAttention(director.Game, "WorldTournament");

		UserSettingsManager saved = UserSettingsManager.Load();
		Assert.False(saved.Attention.GroupNeedsAttention(null, "WorldTournament"));
		Assert.True(saved.Attention.GroupNeedsAttention(null, "FriendTournament"));
	}

	// J37: the fifth return to the menu asks for a review; five stars opens the store's page.
	[Fact]
	public void LoginNagOnTheThirdRunReviewOnTheFifthAndFiveStarsOpenTheStore()
	{
		AppStore.Reset();
		Game game = BootToMainMenu();
		int nags = 0;
		for (int i = 0; i < 4; i++)
		{
			PlayARun(game);
			// J36: the login nag comes on the third return to the menu, once a day.
			if (game.GameMenu.OverlayViews.ActiveView is LoginNagView)
			{
				nags++;
				Tap("LoginNagClose");
				Player.Run(0.5f);
			}
		}
		Assert.Equal(1, nags);
		Assert.Null(game.GameMenu.OverlayViews.ActiveView);

		PlayARun(game);
		Assert.IsType<RatingView>(game.GameMenu.OverlayViews.ActiveView);
		Tap("FiveStars");
		Player.Run(0.5f);

		Assert.Equal(new[] { Constants.ITUNES_ID }, AppStore.OpenedPages);
		Assert.Null(game.GameMenu.OverlayViews.ActiveView);
	}

	// J36: the first Facebook login wins the login prize: ten bucks and the Social Blast board in a
	// gear box.
	[Fact]
	public void FirstFacebookLoginWinsTheLoginPrize()
	{
		ServicesTests.ResetServices();
		Game game = BootToMainMenu();

		ServicesTests.LogInWithFriend(game.Director);

		Assert.IsType<LoginPrizeView>(game.GameMenu.OverlayViews.ActiveView);
		Assert.Equal(10, game.Director.UserSettings.Currency.Diamonds);
		Assert.Equal("Social Blast", game.Director.UserSettings.Boards.Current.Definition.Name);
		Tap("LoginPrizeClose");
		Player.Run(0.5f);
		Assert.IsType<GearBoxView>(game.GameMenu.OverlayViews.ActiveView);
	}

	// J36: a player signed in with Facebook gets the daily login bonus on returning to the menu,
	// once a day, and sees the coins it pays.
	[Fact]
	public void DailyLoginBonusComesOnceADay()
	{
		ServicesTests.ResetServices();
		Game game = BootToMainMenu();
		ServicesTests.LogInWithFriend(game.Director);
		Tap("LoginPrizeClose");
		Player.Run(0.5f);
		Tap("GearBox");
		Tap("GearBox");
		Player.Run(1f);

		PlayARun(game);
		Assert.IsType<DailyLoginBonusView>(game.GameMenu.OverlayViews.ActiveView);
		Assert.Equal("100", game.GameMenu.GetView<DailyLoginBonusView>().coinsLabel.text);
		int coins = game.Director.UserSettings.Currency.Coins;
		Tap("Collect");
		Player.Run(0.5f);
		Assert.Equal(coins + 100, game.Director.UserSettings.Currency.Coins);

		PlayARun(game);
		Assert.Null(game.GameMenu.OverlayViews.ActiveView);
	}

	// J35: each run counts towards the participation rewards until one waits to be claimed.
	[Fact]
	public void RunsEarnParticipationRewards()
	{
		Game game = BootToMainMenu();
		ParticipationRewardManager rewards = game.Director.UserSettings.LeagueParticipationRewards;
		for (int i = 0; i < 4; i++)
		{
			PlayARun(game);
		}

		Assert.Equal(3, rewards.Runs);
		Assert.True(rewards.IsThereAnythingThatNeedsClaiming());
		Assert.Equal(3, game.Director.UserSettings.TournamentParticipationRewards.Runs);

		// A reward of coins alone pays no bucks, so no "+0" bucks toast follows.
		int coins = game.Director.UserSettings.Currency.Coins;
		bool bucksChanged = false;
		game.Director.UserSettings.Currency.DiamondsChanged += (c, previous, current) => bucksChanged = true;
		Tap("TournamentTab");
		Player.Run(2f);
		Tap("Button0");
		Tap("ParticipationClaim");
		Assert.True(game.Director.UserSettings.Currency.Coins > coins);
		Assert.False(bucksChanged);
	}
}
