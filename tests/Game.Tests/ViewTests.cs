using System.IO;
using UnityEngine;
using Xunit;
using static TestSetup;

// The view stack of the game's menu: its overlays on the ViewManager's layers and cameras, the
// notification layer above them, Escape and the modal answer of a message box.
public class ViewTests
{
	static void Key(string name)
	{
		Boot.Command("key " + name, new StringWriter());
		Player.Run(1f);
	}

	// J3: the settings and the credits over them each take their own layer and a camera above the
	// one below; Escape takes the credits away and the settings are on top again; a "+N" toast
	// shows on the notification layer, above the overlays, until it ends and goes back under the
	// menu; with the settings closed the main camera is on top.
	[Fact]
	public void OverlaysStackOnTheirOwnLayersAndEscapeTakesTheTopOneAway()
	{
		Game game = BootToMainMenu();
		ViewManager manager = game.GameMenu.GetComponent<ViewManager>();
		Tap("SettingsButton");
		Tap("Credits");
		Player.Run(1f);
		SettingsView settings = game.GameMenu.GetView<SettingsView>();
		CreditsView credits = game.GameMenu.GetView<CreditsView>();
		Assert.Equal(2, manager.ViewCount);
		Assert.Same(credits, manager.TopView);
		Assert.Equal(21, settings.gameObject.layer);
		Assert.Equal(22, credits.gameObject.layer);
		Assert.Equal(11f, manager.TopCamera.depth);
		Assert.Equal(1 << 22, manager.TopCamera.cullingMask);

		Key("Escape");
		Assert.Equal(1, manager.ViewCount);
		Assert.Same(settings, manager.TopView);
		Assert.False(credits.gameObject.activeSelf);
		Assert.Same(game.GameMenu.transform, credits.transform.parent);

		game.Director.UserSettings.Currency.Coins += 25;
		Player.Run(0.5f);
		NotificationView note = game.GameMenu.GetView<NotificationView>();
		Assert.True(note.gameObject.activeInHierarchy);
		Assert.Equal(29, note.gameObject.layer);
		Assert.Equal(18f, note.transform.parent.GetComponent<Camera>().depth);
		Assert.Same(settings, manager.TopView);
		Player.Run(3f);
		Assert.False(note.gameObject.activeSelf);
		Assert.Same(game.GameMenu.transform, note.transform.parent);

		Tap("SettingsClose");
		Player.Run(1f);
		Assert.False(manager.HasOverlay());
		Assert.Same(Camera.main, manager.TopCamera);
	}

	// J3, J16: Escape in the main menu asks before quitting, and the box's answer is read when it
	// ends: Quit ends the game.
	[Fact]
	public void TheQuitBoxsAnswerQuitEndsTheGame()
	{
		Game game = BootToMainMenu();
		Key("Escape");
		MessageBoxView box = game.GameMenu.GetView<MessageBoxView>();
		Assert.Same(box, game.GameMenu.OverlayViews.ActiveView);
		Assert.False(Boot.QuitRequested);

		Tap("Button0");
		Player.Run(1f);
		Assert.Equal(0, box.ExitCode);
		Assert.True(Boot.QuitRequested);
		Assert.Null(game.GameMenu.OverlayViews.ActiveView);
	}

	// J3: Escape in a run pauses it under the pause menu, and Escape again resumes it; on the
	// continue offer it does nothing.
	[Fact]
	public void EscapeInARunPausesAndEscapeResumes()
	{
		Game game = BootToMainMenu();
		Tap("Play");
		Player.Run(2f);
		Tap("Skip");
		Key("Escape");
		Assert.True(game.Paused);
		Assert.True(game.GameMenu.GetView<PauseMenuView>().gameObject.activeInHierarchy);

		Key("Escape");
		Assert.False(game.Paused);
		Assert.Equal(Game.State.Playing, game.CurrentState);

		// Not while the run waits on its continue.
		game.Player.Hit(GameSession.GameDeathType.Collision);
		Player.Run(0.5f);
		Key("Escape");
		Assert.False(game.Paused);
	}
}
