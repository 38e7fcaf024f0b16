using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
	// A fresh player: nothing in the scene, and an empty save folder.
	public static string ResetPlayer()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
		Player.Reset();
		return dir;
	}

	// A booted game in the main menu, for a player past the tutorial and, unless told otherwise,
	// the welcome (the game's own settings, set during the intro).
	public static Game BootToMainMenu(bool welcomeShown = true)
	{
		ResetPlayer();
		Boot.Start();
		// A new start of the app makes the Amazon plugin's manager again, which a reset player lost.
		Prime31.AbstractManager.initialize(typeof(AmazonAdsManager));
		Boot.Command("wait 3", new StringWriter());
		Game game = GameDirector.Instance.Game;
		game.Director.UserSettings.TutorialActive = false;
		game.Director.UserSettings.Welcome.WelcomeShown = welcomeShown;
		Boot.Command("tap Skip", new StringWriter());
		Boot.Command("wait 4", new StringWriter());
		Assert.Equal(Game.State.MainMenu, game.CurrentState);
		return game;
	}

	// The folder of the theme server (THEME_SERVER_DIR) that holds a theme's bundle, at the path of
	// the address the game downloads it from.
	public static string ThemeBundleFolder(string server, ThemeTypes theme)
	{
		object url = typeof(ThemeAssetDownloader).GetMethod("GetThemeDownloadPath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(ThemeManager.Instance.ThemeDownloader, new object[] { theme });
		return Path.Combine(server, new Uri((string)url).AbsolutePath.TrimStart('/'));
	}

	// A player's tap on the named object of the screen.
	public static void Tap(string name)
	{
		StringWriter output = new StringWriter();
		Assert.True(Boot.Command("tap " + name, output), output.ToString());
	}

	// The Game prefab as the game's start loads it, in a fresh player.
	public static GameDirector LoadDirector()
	{
		ResetPlayer();
		return StartDirector();
	}

	static GameDirector StartDirector()
	{
		GameObject game = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game"));
		return game.GetComponent<GameDirector>();
	}

	// Saves, reloads the prefs from the save folder as a new launch does, and starts again.
	public static GameDirector Relaunch(GameDirector director)
	{
		director.UserSettings.Save();
		Player.Reset();
		return StartDirector();
	}
}
