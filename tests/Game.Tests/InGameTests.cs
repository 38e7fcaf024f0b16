using System.IO;
using UnityEngine;
using Xunit;

public class InGameTests
{
	// Boots the game from its start and lets the intro begin.
	static Game BootGame()
	{
		TestSetup.ResetPlayer();
		Boot.Start();
		Boot.Command("wait 12", new StringWriter());
		return GameDirector.Instance.Game;
	}

	// J4: the menu music plays and the settings toggle mutes it; a looping sound pauses with the
	// game and goes on after it.
	[Fact]
	public void MusicFollowsTheToggleAndLoopsPauseWithTheGame()
	{
		Game game = BootGame();
		Assert.True(game.MusicPlayer.IsPlaying);
		Assert.Same(game.Music.menu, game.MusicPlayer.CurrentClip);

		AudioSource loop = game.Director.Sounds.powerupRocketLoop.Play();
		Assert.True(loop.isPlaying);
		game.Paused = true;
		Assert.False(loop.isPlaying);
		game.Paused = false;
		Assert.True(loop.isPlaying);

		game.Director.UserSettings.Settings.SoundsEnabled = false;
		Assert.Null(game.Director.Sounds.coin.Play());
	}

	// J4: a sound with a cooldown is not played again inside its window.
	[Fact]
	public void CooldownBlocksASecondPlay()
	{
		Game game = BootGame();
		SoundDefinition sound = game.Director.Sounds.coin;
		sound.cooldownTime = 0.5f;
		Assert.NotNull(sound.Play());
		Assert.Null(sound.Play());
		Player.Run(0.6f);
		Assert.NotNull(sound.Play());
	}

	// J6: any key skips the intro logo.
	[Fact]
	public void AnyKeySkipsTheIntro()
	{
		TestSetup.ResetPlayer();
		Boot.Start();
		Boot.Command("wait 8", new StringWriter());
		Game game = GameDirector.Instance.Game;
		Assert.Equal(Game.State.Intro, game.CurrentState);
		IntroUI intro = game.GameMenu.GetView<IntroUI>();
		Assert.False(intro.Finished);

		Player.Key(KeyCode.Escape);
		Player.Run(0.5f);
		Assert.True(intro.Finished);
	}

	// J9: coins earned show a "+N" toast, one after the other.
	[Fact]
	public void EarnedCoinsShowAToast()
	{
		Game game = BootGame();
		game.Director.UserSettings.Currency.Coins += 25;
		game.Director.UserSettings.Currency.Diamonds += 2;
		Player.Frame();

		NotificationView view = game.GameMenu.GetView<NotificationView>();
		Assert.Equal("+25", view.titleLabel.text);
		Player.Run(2.5f);
		Assert.Equal("+2", view.titleLabel.text);
		Player.Run(3f);
		Assert.True(view.Finished);
	}

	// J14: a watched video revives; otherwise the countdown ends the offer, and game over goes
	// back to the menu.
	[Fact]
	public void ContinueByVideoAndGameOverBackToMenu()
	{
		Game game = BootGame();
		ContinueView view = game.GameMenu.OverlayViews.PushView<ContinueView>();
		view.Begin();
		Player.Frame();
		view.VideoClicked(new UIEvent());
		Player.Run(1f);
		Assert.True(view.Finished);
		Assert.True(view.Continued);

		view.Begin();
		Player.Run(view.duration + 0.5f);
		Assert.True(view.Finished);
		Assert.False(view.Continued);

		game.CurrentState = Game.State.GameOver;
		Player.Frame();
		game.GameMenu.GetView<GameOverView>().NextClicked(new UIEvent());
		Assert.Equal(Game.State.MainMenu, game.CurrentState);
	}

	// J15: a new player gets the tutorial start view; a tap starts the run.
	[Fact]
	public void TutorialStartViewStartsTheRun()
	{
		Game game = BootGame();
		Assert.True(game.Director.UserSettings.TutorialActive);
		Boot.Command("tap Skip", new StringWriter());
		Boot.Command("wait 4", new StringWriter());
		Assert.Equal(Game.State.MainMenu, game.CurrentState);

		Boot.Command("tap Start", new StringWriter());
		Player.Frame();
		Assert.Equal(Game.State.Playing, game.CurrentState);
	}
}
