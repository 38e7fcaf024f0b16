using System;
using System.Collections;
using System.IO;
using Servers;
using UnityEngine;
using Xunit;

// The game's state machine, theme downloads, the live version check and a stored login's friends
// (the boot: BootTests).
public class StartTests
{
	static string ServerDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "theme-server-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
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

	// J2: the intro ends in the main menu (a new player's tutorial start); a key starts a run; a fall
	// below the level goes to FallingDown and, the continue offer run out, to GameOver; Next goes back
	// to the menu.
	[Fact]
	public void StatesGoFromIntroThroughARunBackToTheMenu()
	{
		ServerDir();
		Game game = Boot(6f);
		StringWriter output = new StringWriter();
		Assert.Equal(Game.State.Intro, game.CurrentState);

		Player.Run(game.StartEnvironment.IntroCameraDuration + game.StartEnvironment.AlignToIdleDuration + 0.5f);
		Assert.Equal(Game.State.MainMenu, game.CurrentState);

		global::Boot.Command("key Space", output);
		Assert.Equal(Game.State.Playing, game.CurrentState);
		global::Boot.Command("wait 1", output);
		Assert.True(game.Session.SkateDistanceDisplayValue > 0);

		game.Player.SetPosition(game.Player.transform.position + Vector3.down * 20f);
		Player.Frame();
		Assert.Equal(Game.State.FallingDown, game.CurrentState);
		global::Boot.Command("wait 6", output);
		Assert.Equal(Game.State.GameOver, game.CurrentState);
		Assert.Equal(GameSession.GameDeathType.Falling, game.Session.DeathType);

		Assert.True(global::Boot.Command("tap Next", output), output.ToString());
		Assert.Equal(Game.State.MainMenu, game.CurrentState);
	}

	// J32: a theme is downloaded from the theme server into the cache; a missing one fails, and
	// once on the server a second try succeeds without the old error.
	[Fact]
	public void ThemeDownloadCachesTheBundleOrReportsTheError()
	{
		TestSetup.LoadDirector().UpdatePlayerWorld();
		string server = ServerDir();
		ThemeAssetDownloader downloader = ThemeManager.Instance.ThemeDownloader;
		Directory.CreateDirectory(TestSetup.ThemeBundleFolder(server, ThemeTypes.Rio));

		ThemeAssetDownloader.DownloadingTheme rio = downloader.StartDownload(ThemeTypes.Rio);
		ThemeAssetDownloader.DownloadingTheme sf = downloader.StartDownload(ThemeTypes.SF);
		Player.Run(0.2f);

		Assert.True(rio.isFinished);
		Assert.Null(rio.error);
		Assert.True(downloader.IsThemeDownloaded(ThemeTypes.Rio));
		Assert.Null(downloader.StartDownload(ThemeTypes.Rio));
		Assert.True(sf.isFinished);
		Assert.Equal("404 Not Found", sf.error);

		Directory.CreateDirectory(TestSetup.ThemeBundleFolder(server, ThemeTypes.SF));
		Assert.Same(sf, downloader.StartDownload(ThemeTypes.SF));
		Player.Run(0.2f);
		Assert.True(downloader.IsThemeDownloaded(ThemeTypes.SF));
		Assert.Null(sf.error);
	}

	// J49: the live version on the server becomes the latest version the game knows of.
	[Fact]
	public void LiveVersionFromTheServerIsTheLatestVersion()
	{
		string server = ServerDir();
		File.WriteAllText(Path.Combine(server, "LiveVersion.json"), "{\"VersionNumber\": 7}");
		Game game = Boot(6f);

		Assert.Equal(7, game.Director.LatestVersionNumber);
	}

	// J33: a friend who starts playing after the player's Facebook login is among the player's
	// friends on the next start with the stored session.
	[Fact]
	public void AFriendWhoJoinsLaterIsSeenOnTheNextStartWithTheStoredSession()
	{
		ServicesTests.ResetServices();
		GameDirector anna = TestSetup.LoadDirector();
		string annaId = FacebookService.AddPerson("Anna Lee", "female");
		string bobId = FacebookService.AddPerson("Bob Stone", "male");
		FacebookService.MakeFriends(annaId, bobId);
		FacebookService.SignInAs(annaId);
		FiberCtrl.Pool.Run(FacebookUtils.EnsureLoggedInAndUserRegistered(anna.Game, anna.FacebookClient, anna.CloudClient));
		Player.Run(0.5f);
		Assert.Empty(anna.CloudClient.CachedFriends);
		FacebookService.SetInstalled(bobId);
		Hashtable bob = new Hashtable();
		bob["facebookId"] = bobId;
		bob["displayName"] = "Bob Stone";
		bob["friendIds"] = new ArrayList { annaId };
		GameServer.Call("http://127.0.0.1:8080/users/register", bob);

		anna = TestSetup.Relaunch(anna);
		Player.Run(0.5f);

		Assert.Equal("Bob Stone", anna.CloudClient.CachedFriends[0].DisplayName);
	}
}
