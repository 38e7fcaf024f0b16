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

	// A booted game in the main menu, for a player past the tutorial (saved through the game's own
	// settings before the start).
	public static Game BootToMainMenu()
	{
		ResetPlayer();
		UserSettingsManager saved = new UserSettingsManager();
		saved.TutorialActive = false;
		saved.Save();
		Boot.Start();
		Boot.Command("wait 8", new StringWriter());
		Boot.Command("tap Skip", new StringWriter());
		Boot.Command("wait 4", new StringWriter());
		Game game = GameDirector.Instance.Game;
		Assert.Equal(Game.State.MainMenu, game.CurrentState);
		return game;
	}

	// A player's tap on the named object of the screen.
	public static void Tap(string name)
	{
		StringWriter output = new StringWriter();
		Assert.True(Boot.Command("tap " + name, output), output.ToString());
	}
}
