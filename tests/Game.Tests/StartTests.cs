using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game's start (LoadingScene, LoadingView, Game), its state machine, theme downloads and the
// live version check.
public class StartTests
{
	static string ServerDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "theme-server-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "SkylineSkaters"));
		Environment.SetEnvironmentVariable("THEME_SERVER_DIR", dir);
		return dir;
	}

	static Game Boot(float seconds)
	{
		TestSetup.ResetPlayer();
		global::Boot.Start();
		Player.Run(seconds);
		return (Game)UnityEngine.Object.FindObjectOfType(typeof(Game));
	}

	// J1: LoadingFirst loads LoadingScene, whose LoadingView loads the Game prefab, reports
	// progress and starts the game, then goes.
	[Fact]
	public void LoadingSceneStartsTheGame()
	{
		ServerDir();
		Game game = Boot(1.6f);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(LoadingView)));

		Player.Run(0.2f);
		game = (Game)UnityEngine.Object.FindObjectOfType(typeof(Game));
		Assert.NotNull(game);
		Assert.True(((LoadingView)UnityEngine.Object.FindObjectOfType(typeof(LoadingView))).Progress > 0.3f);

		Player.Run(3f);
		Assert.False(game.IsLoading);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(LoadingView)));
		Assert.NotNull(game.GameMenu);
		Assert.NotNull(game.Player);
		Assert.Equal(Language.Get("MISSION_COMPLETE"), UILocalize.localize("MISSION_COMPLETE"));
	}

	// J2: Intro ends in the main menu; a run ends in game over and goes back to the menu.
	[Fact]
	public void StatesGoFromIntroThroughARunBackToTheMenu()
	{
		ServerDir();
		Game game = Boot(6f);
		Assert.Equal(Game.State.Intro, game.CurrentState);

		Player.Run(game.StartEnvironment.IntroCameraDuration + game.StartEnvironment.AlignToIdleDuration + 0.5f);
		Assert.Equal(Game.State.MainMenu, game.CurrentState);

		game.CurrentState = Game.State.Playing;
		Assert.Equal(Game.State.Playing, game.CurrentState);
		Player.Run(1f);
		Assert.True(game.Session.SkateDistanceDisplayValue > 0);

		game.Player.Hit(GameSession.GameDeathType.Spycam);
		Player.Frame();
		game.GameMenu.GetView<ContinueView>().SkipClicked(new UIEvent());
		Player.Run(0.2f);
		Assert.Equal(Game.State.GameOver, game.CurrentState);
		Assert.Equal(GameSession.GameDeathType.Spycam, game.Session.DeathType);

		game.GameMenu.GetView<GameOverView>().NextClicked(new UIEvent());
		Player.Frame();
		Assert.Equal(Game.State.MainMenu, game.CurrentState);
	}

	// J32: a theme is downloaded from the theme server into the cache; a missing one fails.
	[Fact]
	public void ThemeDownloadCachesTheBundleOrReportsTheError()
	{
		TestSetup.ResetPlayer();
		string server = ServerDir();
		ThemeAssetDownloader downloader = new ThemeAssetDownloader();
		downloader.SetConfigurationManager(new ConfigurationManager(null));
		Directory.CreateDirectory(Path.Combine(server, "SkylineSkaters/Themes/Production/android", ThemeAssetDownloader.GetThemeFileName(ThemeTypes.Rio)));

		ThemeAssetDownloader.DownloadingTheme rio = downloader.StartDownload(ThemeTypes.Rio);
		ThemeAssetDownloader.DownloadingTheme sf = downloader.StartDownload(ThemeTypes.SF);
		Player.Run(0.2f);

		Assert.True(rio.isFinished);
		Assert.Null(rio.error);
		Assert.True(downloader.IsThemeDownloaded(ThemeTypes.Rio));
		Assert.Null(downloader.StartDownload(ThemeTypes.Rio));
		Assert.True(sf.isFinished);
		Assert.Equal("404 Not Found", sf.error);
	}

	// J49: the live version on the server becomes the latest version the game knows of.
	[Fact]
	public void LiveVersionFromTheServerIsTheLatestVersion()
	{
		string server = ServerDir();
		File.WriteAllText(Path.Combine(server, "SkylineSkaters/LiveVersion.json"), "{\"VersionNumber\": 7}");
		Game game = Boot(6f);

		Assert.Equal(7, game.Director.LatestVersionNumber);
	}
}
