using System;
using System.IO;
using UnityEngine;
using Xunit;
using static TestSetup;

public class InGameTests
{
	// Boots the game from its start and runs frames until the state is reached (at most 20 s).
	static Game BootTo(Game.State state)
	{
		GameDirector last = GameDirector.Instance;
		TestSetup.ResetPlayer();
		Boot.Start();
		RunUntil(delegate { return GameDirector.Instance != null && !ReferenceEquals(GameDirector.Instance, last) && GameDirector.Instance.Game.CurrentState == state; }, 20f);
		// The state's view comes on in the frames after.
		Player.Run(0.5f);
		return GameDirector.Instance.Game;
	}

	static void RunUntil(Func<bool> done, float seconds)
	{
		for (int frame = 0; frame < seconds * 30f && !done(); frame++)
			Player.Frame();
		Assert.True(done());
	}

	// J4: the menu music plays and the settings toggle mutes it; a looping sound pauses with the
	// game and goes on after it.
	[Fact]
	public void MusicFollowsTheToggleAndLoopsPauseWithTheGame()
	{
		Game game = BootTo(Game.State.MainMenu);
		Assert.True(game.MusicPlayer.IsPlaying);
		Assert.Same(game.Music.menu, game.MusicPlayer.CurrentClip);

		AudioSource loop = game.Director.Sounds.powerupRocketLoop.Play();
		Assert.True(loop.isPlaying);
		game.Paused = true;
		Assert.False(loop.isPlaying);
		game.Paused = false;
		Assert.True(loop.isPlaying);

		game.Director.UserSettings.Settings.MusicEnabled = false;
		Player.Frame();
		Assert.True(game.MusicPlayer.GetComponent<AudioSource>().mute);
		game.Director.UserSettings.Settings.SoundsEnabled = false;
		Assert.Null(game.Director.Sounds.coin.Play());
	}

	// J4: a sound with a cooldown is not played again inside its window, a window of more than a
	// second too.
	[Fact]
	public void CooldownBlocksASecondPlay()
	{
		Game game = BootTo(Game.State.MainMenu);
		SoundDefinition sound = game.Director.Sounds.coin;
		sound.cooldownTime = 0.5f;
		Assert.NotNull(sound.Play());
		Assert.Null(sound.Play());
		Player.Run(0.6f);
		Assert.NotNull(sound.Play());

		Player.Run(0.6f);
		sound.cooldownTime = 2f;
		Assert.NotNull(sound.Play());
		Assert.Null(sound.Play());
	}

	// J4, J6: the menu music plays through the intro (past the loader's moment of hiding the
	// game); any key skips the intro logo, and the camera goes on to the menu.
	[Fact]
	public void AnyKeySkipsTheIntro()
	{
		Game game = BootTo(Game.State.Intro);
		IntroUI intro = game.GameMenu.GetView<IntroUI>();
		RunUntil(delegate { return intro.gameObject.activeInHierarchy; }, 2f);
		Player.Run(0.5f);
		Assert.False(intro.Finished);
		Assert.True(game.MusicPlayer.IsPlaying);

		Player.Key(KeyCode.Escape);
		Player.Run(0.5f);
		Assert.True(intro.Finished);
		Player.Run(0.5f);
		Assert.Equal(Game.State.MainMenu, game.CurrentState);
	}

	// J9: coins earned show a "+N" toast, one after the other.
	[Fact]
	public void EarnedCoinsShowAToast()
	{
		Game game = BootTo(Game.State.MainMenu);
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

	// J9: the run's HUD counts up to the session's score.
	[Fact]
	public void TheHudShowsTheScoreOfTheRun()
	{
		Game game = BootTo(Game.State.MainMenu);
		Tap("Start");
		Player.Run(5f);
		InGameUI hud = game.GameMenu.GetView<InGameUI>();
		Assert.True(game.Session.ScoreDisplayValue > 0);
		Assert.Equal(game.Session.ScoreDisplayValue.ToString(), hud.scoreLabel.text);
	}

	// J9: a mission completed in a run slides in its notification with the mission's title; the
	// run's end takes it away.
	[Fact]
	public void AMissionCompletedInTheRunIsNotified()
	{
		Game game = BootTo(Game.State.MainMenu);
		Tap("Start");
		Mission mission = game.Director.UserSettings.Missions.ActiveMissions[0];
		mission.Complete(false);
		Player.Run(1f);

		InGameMissionNotification notification = game.GameMenu.GetView<InGameUI>().missionNotification;
		Assert.Equal(mission.Definition.FormattedTitle(game), notification.title.text);
		Assert.Equal(notification.shownPosition.position, notification.pivot.position);

		// A run that ends while it shows puts it away at once.
		game.Player.Hit(GameSession.GameDeathType.Collision);
		Player.Frame();
		game.GameMenu.GetView<ContinueView>().SkipClicked(new UIEvent());
		RunUntil(delegate { return game.CurrentState == Game.State.GameOver; }, 1f);
		Assert.Equal(notification.hiddenPosition.position, notification.pivot.position);
	}

	// J14: after a crash a watched video revives; the next time the countdown runs out, game over
	// shows the run and Next goes back to the menu.
	[Fact]
	public void ContinueByVideoAndGameOverBackToMenu()
	{
		Game game = BootTo(Game.State.MainMenu);
		Tap("Start");
		Player.Run(1f);

		game.Player.Hit(GameSession.GameDeathType.Collision);
		Player.Run(0.5f);
		ContinueView view = game.GameMenu.GetView<ContinueView>();
		Assert.True(view.gameObject.activeInHierarchy);
		Tap("Video");
		RunUntil(delegate { return game.CurrentState == Game.State.Playing && !game.Player.IsDead; }, 2f);
		Assert.True(view.Continued);

		game.Player.Hit(GameSession.GameDeathType.Collision);
		RunUntil(delegate { return game.CurrentState == Game.State.GameOver; }, view.duration + 1f);
		Assert.False(view.Continued);
		GameOverView gameOver = game.GameMenu.GetView<GameOverView>();
		Assert.Equal(game.Session.SkateDistanceDisplayValue.ToString(), gameOver.distanceLabel.text);

		Tap("Next");
		Assert.Equal(Game.State.MainMenu, game.CurrentState);
	}

	// J15: a new player gets the tutorial start view; a tap starts the run, a jump and a double
	// jump complete the steps, and then the tutorial is done for good.
	[Fact]
	public void TutorialStartViewStartsTheRun()
	{
		Game game = BootTo(Game.State.MainMenu);
		Assert.True(game.Director.UserSettings.TutorialActive);
		Assert.True(game.GameMenu.GetView<StartTutorialView>().gameObject.activeInHierarchy);
		Assert.Equal("Tap to start", game.GameMenu.GetView<StartTutorialView>().GetComponentInChildren<UILabel>().text);

		Tap("Start");
		Assert.Equal(Game.State.Playing, game.CurrentState);
		InGameUI hud = game.GameMenu.GetView<InGameUI>();
		Assert.Equal(0, hud.tutorial.CurrentStep);
		Assert.False(hud.distancePivot.activeInHierarchy);

		// Only the player's own tap completes the first step.
		Player.Run(5f);
		Assert.Equal(0, hud.tutorial.CurrentStep);
		Jump();
		Assert.Equal(1, hud.tutorial.CurrentStep);
		Assert.True(game.Director.UserSettings.TutorialActive);

		Player.Run(1.5f);
		Jump();
		Player.Run(0.1f);
		Jump();
		Assert.False(game.Director.UserSettings.TutorialActive);
		Assert.True(hud.distancePivot.activeInHierarchy);
	}

	static void Jump()
	{
		Boot.Command("press", new StringWriter());
		Boot.Command("release", new StringWriter());
	}

	// J11: a returning player's run offers the boosts, and the offer goes once he has run past
	// the start, chosen or not.
	[Fact]
	public void TheBoostOfferGoesOnceTheRunIsUnderWay()
	{
		Game game = BootToMainMenu();
		Tap("Play");
		Player.Run(0.5f);
		BoostView boosts = game.GameMenu.GetView<BoostView>();
		Assert.True(boosts.gameObject.activeInHierarchy);
		Assert.Equal("Rebound", boosts.reboundButton.GetComponentInChildren<UILabel>().text);

		Player.Run(3f);
		Assert.Equal(Game.State.Playing, game.CurrentState);
		Assert.False(game.InBoostSelectionMode);
		Assert.False(boosts.gameObject.activeInHierarchy);
	}
}
